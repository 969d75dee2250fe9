/*
 * Holds the unexpected expenses answers for protobuf-net: when the expenses arose, their kind, and
 * which circumstances contributed, as independent flags.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;

namespace Prilaren.Abstractions.AppFormModels;

/// <summary>
/// Protobuf contract for the unexpected expenses section. Never renumber or reuse a field.
/// </summary>
[ProtoContract]
public class UnexpectedExpensesModel
{
    [ProtoMember(1)] public DateTime? DateOfUnexpectedExpenses { get; set; }
    /// <summary>
    /// Starts at None, so a new model has no expense type chosen until one is set.
    /// </summary>
    [ProtoMember(2)] public TypeOfExpense TypeOfExpense { get; set; } = TypeOfExpense.None;
    [ProtoMember(3)] public bool IsMedicalCircumstances { get; set; }
    [ProtoMember(4)] public bool IsBirthOfChild { get; set; }
    [ProtoMember(5)] public bool IsLostFamilyMember { get; set; }
    [ProtoMember(6)] public bool IsRelationshipBreakdown { get; set; }
    [ProtoMember(7)] public bool IsBusinessChallenges { get; set; }
    [ProtoMember(8)] public bool IsNaturalDisaster { get; set; }
    [ProtoMember(9)] public bool IsOtherReason { get; set; }
    /// <summary>
    /// Detail for IsOtherReason, held apart from the flag.
    /// </summary>
    [ProtoMember(10)] public string? OtherReasonDetails { get; set; }
}
