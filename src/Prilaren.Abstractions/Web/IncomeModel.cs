/*
 * Protobuf-serialisable income line. Frequency and income type each have a fallback: a None
 * frequency is parsed from the RepaymentFrequency text, and an Unknown type is derived from the
 * obsolete ClnFldIncLstId when that is present.
 */
using ProtoBuf;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class IncomeModel : IRepeatingPayment
{
    /// <summary>
    /// Use the IncomeDetailType property instead.
    /// </summary>
    [ProtoMember(1)]
    [Obsolete("Use the IncomeDetailType property instead. Can't remove as DB holds old records serialized with this property")]
    public string? ClnFldIncLstId { get; set; }

    [ProtoMember(3)]
    public double? Amount { get; set; }

    [ProtoMember(5)]
    public string? PrilarenDescription { get; set; }

    [ProtoMember(4)]
    public string RepaymentFrequency { get; set; } = "Weekly";

    /// <summary>
    /// Assigning None parses RepaymentFrequency instead, so that text must already hold the
    /// intended value; otherwise "Weekly" is used.
    /// </summary>
    [ProtoMember(10)]
    public Frequency Frequency
    {
        get => _frequency;
        set
        {
            if (value == Frequency.None)
            {
                _frequency = RepaymentFrequency.ToFrequency();
                return;
            }

            _frequency = value;
        }
    }

    /// <summary>
    /// Reads of an Unknown value are derived again on each access and never written back, so the
    /// stored value stays Unknown and setting Unknown turns the fallback back on.
    /// </summary>
    [ProtoMember(11)]
    public IncomeDetailType IncomeDetailType
    {
        get
        {
            if (_incomeDetailType == IncomeDetailType.Unknown && ClnFldIncLstId is not null)
            {
                return this.GetIncomeDetailTypeFromObsoleteIdMapping();
            }

            return _incomeDetailType;
        }
        set => _incomeDetailType = value;
    }

    /// <summary>
    /// Not a ProtoMember, so it does not survive serialisation.
    /// </summary>
    public bool Switch { get; set; }
    private Frequency _frequency = Frequency.None;
    private IncomeDetailType _incomeDetailType = IncomeDetailType.Unknown;
}
