/*
 * Holds an affiliate client's id and key as read from JSON.
 */
using System.Text.Json.Serialization;

namespace Prilaren.Abstractions.Dtos
{
	public class GetAffiliateClientData
	{
		[JsonPropertyName("id")]
		public string Id { get; init; }

		[JsonPropertyName("key")]
		public string Key { get; init; }
	}
}
