using Prilaren.Abstractions.Web;
using ProtoBuf;

namespace Prilaren.Abstractions.AppFormModels;

/// <summary>
/// Protobuf contract for a property owned besides the residences. Never renumber or reuse a field.
/// </summary>
[ProtoContract]
public class OtherPropertyModel
{
    [ProtoMember(1)] public PropertyModel Property { get; set; } = new PropertyModel();
    [ProtoMember(2)] public bool? IsStillOwn { get; set; }
    [ProtoMember(3)] public bool? IsPropertyForSale { get; set; }
    [ProtoMember(4)] public DateTime? DateSold { get; set; }
}
