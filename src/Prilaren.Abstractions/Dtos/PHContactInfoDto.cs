namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	/// <summary>
	/// The export file from HubSpot is;
	/// Client Contract Ref
	/// Activity Notes
	/// Record ID - Contact
	/// </summary>
	public class PHContactInfoDto
	{
		/// <summary>
		/// CsvHelper maps this by header text, so the export column must be named exactly "Client
		/// Contract Ref".
		/// </summary>
		[Name("Client Contract Ref")]
		public string ClientContractRef { get; init; }

		/// <summary>
		/// Optional lets a file without this column still load, leaving HubSpotVid at zero.
		/// </summary>
		[CsvHelper.Configuration.Attributes.Optional]
		[Name("Record ID - Contact")]
		public long HubSpotVid { get; set; }
	}
}
