/*
 * Search hit pairing a debtor record with its folder statuses, both initialized to non-null
 * defaults.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
	public class SearchResultDto
	{
		[ProtoMember(1)]
		public ReviveDebtorDto Cnt { get; init; } = new();

		[ProtoMember(2)]
		public List<FolderStatusDto> ClnFlds { get; init; } = new();
	}
}
