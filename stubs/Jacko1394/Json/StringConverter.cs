// Stand-in for the maker's Jacko1394 helper library (no registry serves it): replaces
// Jacko1394.Json.StringConverter, which AppFormDataModel names in a `using static` directive and
// whose members it does not call. Here it is a System.Text.Json converter that also reads
// numbers and booleans into string properties; JsonExtensions uses it.

using System.Text.Json;
using System.Text.Json.Serialization;

namespace Jacko1394.Json
{
    public class StringConverter : JsonConverter<string>
    {
        public override bool HandleNull => false;

        public override string? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.TokenType switch
            {
                JsonTokenType.String => reader.GetString(),
                JsonTokenType.Number => ReadNumberText(ref reader),
                JsonTokenType.True => "true",
                JsonTokenType.False => "false",
                _ => throw new JsonException($"Cannot read {reader.TokenType} as a string.")
            };
        }

        private static string ReadNumberText(ref Utf8JsonReader reader)
        {
            using var document = JsonDocument.ParseValue(ref reader);
            return document.RootElement.GetRawText();
        }

        public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value);
        }
    }
}
