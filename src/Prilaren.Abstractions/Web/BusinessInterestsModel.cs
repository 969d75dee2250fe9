/*
 * Protobuf-serialisable description of one business interest: identity, address, activity,
 * operating dates, turnover and trustee-company details, numbered 1 to 11 on the wire.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class BusinessInterestsModel
{
    [ProtoMember(1)]
    public string? Name { get; set; }
    [ProtoMember(2)]
    public string? Description { get; set; }
    [ProtoMember(3)]
    public string? ABN { get; set; }
    [ProtoMember(4)]
    public PropertyModel Address { get; set; } = new();
    [ProtoMember(5)]
    public string? Activity { get; set; }
    [ProtoMember(6)]
    public DateTime? DateStartedOperating { get; set; }
    /// <summary>
    /// Nullable so an unanswered question stays apart from an explicit false; nothing here ties
    /// DateCeasedOperating to this flag.
    /// </summary>
    [ProtoMember(7)]
    public bool? HasCeasedOperating { get; set; }
    [ProtoMember(8)]
    public DateTime? DateCeasedOperating { get; set; }
    [ProtoMember(9)]
    public double? AnnualTurnover { get; set; }
    [ProtoMember(10)]
    public bool? IsTrusteeCompany { get; set; }
    [ProtoMember(11)]
    public string? TrusteeCompanyName { get; set; }
}
