/*
 * Protobuf-serialisable expense line with a rule set that checks it. Its frequency can be given
 * either as the enum or as the older text field RepaymentFrequency, and the enum setter falls back
 * to the text when handed None.
 */
using ProtoBuf;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class ExpenseModel : IRepeatingPayment
{
    [ProtoMember(1)]
    public string? ClnFldExpHdrLstId { get; set; }

    [ProtoMember(2)]
    public string? Description { get; set; }

    [ProtoMember(3)]
    public double? Amount { get; set; }

    [ProtoMember(5)]
    public string RepaymentFrequency { get; set; } = "Weekly";

    [ProtoMember(7)]
    public string? PrilarenDescription { get; set; }

    [ProtoMember(8)]
    public bool IsExtraordinaryExpense { get; set; }

    /// <summary>
    /// Assigning None does not store None: it parses RepaymentFrequency with ToFrequency instead,
    /// so that text must already be set when this is assigned, or the "Weekly" default is used.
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
    /// Not a ProtoMember, so it is lost on a protobuf round trip.
    /// </summary>
    public bool Switch { get; set; }
    private Frequency _frequency = Frequency.None;
}

/// <summary>
/// Checks only extraordinary expenses: one with no Amount fails, and any other expense passes
/// untouched.
/// </summary>
public class AbnormalExpensesValidator : AbstractValidator<ExpenseModel>
{
    public AbnormalExpensesValidator()
    {
        When(x => x.IsExtraordinaryExpense, () =>
        {
            RuleFor(x => x.Amount).NotEmpty();
        });
    }
}
