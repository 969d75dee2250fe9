/*
 * Protobuf-serialisable support payment: a support type with an optional amount and a frequency.
 */
using ProtoBuf;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class SupportModel : IRepeatingPayment
{
    [ProtoMember(1)]
    public SupportType SupportType { get; set; }

    [ProtoMember(2)]
    public double? Amount { get; set; }
    /// <summary>
    /// A plain property defaulting to W, without the None fallback used by the expense and income
    /// models.
    /// </summary>
    [ProtoMember(3)]
    public Frequency Frequency { get; set; } = Frequency.W;
}
