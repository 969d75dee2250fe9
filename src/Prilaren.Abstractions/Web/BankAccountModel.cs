/*
 * Carries one bank account's details for protobuf-net serialization, each property bound to a
 * fixed field number.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class BankAccountModel
{
    [ProtoMember(1)]
    public string BankName { get; set; }

    [ProtoMember(2)]
    public string BSB { get; set; }

    [ProtoMember(3)]
    public string AccountNo { get; set; }

    [ProtoMember(4)]
    public string AccountType { get; set; }

    /// <summary>
    /// Nullable, so a missing balance stays distinct from zero.
    /// </summary>
    [ProtoMember(5)]
    public double? Balance { get; set; }

    [ProtoMember(6)]
    public bool? IsJoint { get; set; }

    [ProtoMember(7)]
    public string JointEntity { get; set; }
}
