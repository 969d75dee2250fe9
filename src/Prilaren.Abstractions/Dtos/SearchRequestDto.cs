/*
 * Protobuf search request holding a search term that defaults to empty.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
	public class SearchRequestDto
	{
		[ProtoMember(2)]
		public string SearchTerm { get; set; } = string.Empty;
	}
}
