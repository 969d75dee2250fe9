/*
 * Settings object read from configuration and shareable as a protobuf message; JwtSigningKey is
 * left out of both protobuf and System.Text.Json output, while the two endpoint Guids are hidden
 * from JSON but still travel over protobuf.
 */
using ProtoBuf;
using System.Text.Json.Serialization;

namespace Prilaren.Abstractions;

[ProtoContract]
public class ReviveConfig
{
    [ProtoMember(1)]
    public string FrontendUrl { get; set; } = null!;
    
    [ProtoMember(2)]
    public string BackendUrl { get; init; } = null!;
    
    [JsonIgnore]
    [ProtoIgnore]
    public string JwtSigningKey { get; init; }
    
    [JsonIgnore]
    [ProtoMember(3)]
    public Guid? HangfireEndpoint { get; init; }
    
    [JsonIgnore]
    [ProtoMember(4)]
    public Guid? SwaggerEndpoint { get; init; }
    
    [ProtoMember(5)]
    public string BuildId { get; set; } = null!;
    
    [ProtoMember(6)]
    public string BuildHash { get; set; } = null!;
    
    [ProtoMember(1000)]
    public string EnvironmentName { get; set; } = "Development";
}
