/*
 * Creditor email templates. None is 0 and the rest take implicit values 1 to 5 in declaration
 * order, so inserting a member renumbers every member after it.
 */
namespace Prilaren.Abstractions.Enums;

public enum CreditorEmailTemplate
{
    None = 0,
    SendZALVOROCreditorProposalEngagement, // SendZALVOROCreditorProposalEngagement
    SendZALVOROCreditorProposalReminder14, // SendZALVOROCreditorProposalReminder14
    SendZALVOROCreditorProposalReminder20, // SendZALVOROCreditorProposalReminder20
    SendCreditorLoa, // SendCreditorLoa
    SendCreditorLoaRevoked, // SendCreditorLoaRevoked
}
