/*
 * Shapes one log entry for both protobuf and System.Text.Json. The JSON names differ from the
 * property names: Request maps to "logger" and Data maps to "callsite". Timestamp is left out of
 * JSON but kept in protobuf.
 */
namespace Prilaren.Abstractions.Dtos
{
    [ProtoContract]
    public class LogDto
    {
        [JsonIgnore]
        [ProtoMember(1)]
        public DateTime Timestamp { get; init; }
        [ProtoMember(2)]
        [JsonPropertyName("logLevel")]
        public LogLevel Loglevel { get; init; }
        [ProtoMember(3)]
        [JsonPropertyName("logger")]
        public string Request { get; init; } = default!;
        [ProtoMember(4)]
        [JsonPropertyName("callsite")]
        public string Data { get; set; } = default!;
        [ProtoMember(5)]
        [JsonPropertyName("message")]
        public string Message { get; set; } = default!;
    }
}
