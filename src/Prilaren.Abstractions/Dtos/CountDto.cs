/*
 * Wraps a single required count that prints as its number and converts implicitly to a string, so
 * 5 becomes "5".
 */
using ProtoBuf;
using System.Text.Json.Serialization;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class CountDto
	{
		[ProtoMember(1), JsonPropertyName("count")]
		public required int Count { get; init; }

		public override string ToString() => Count.ToString();

		public static implicit operator string(CountDto count)
		{
			return count.ToString();
		}
	}
}
