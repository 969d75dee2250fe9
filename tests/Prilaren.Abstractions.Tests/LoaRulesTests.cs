/*
 * Tests the letter of authority helpers. Extension methods change the LoaSent and LoaStatus of
 * unsecured debts. Statuses render as HTML badges. LoaField maps table headers to fields and reads
 * values from a LoaDto. Two validators guard the reject and confirm actions.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Validators.Loa;

namespace Prilaren.Abstractions.Tests;

/// <summary>The letter of authority rules the three jobs rest on: status changes, their display, the table's fields and the two validators.</summary>
public class LoaRulesTests
{
    [Fact]
    public void Sending_marks_a_letter_sent_and_pending_and_answers_keep_it_sent()
    {
        var debts = new[] { new UnsecuredDebtsModel { LoaStatus = LoaStatus.Rejected }, new UnsecuredDebtsModel() };
        // Sending resets every debt, even one already Rejected, to sent and Pending.
        debts.SendAllLoa();
        Assert.All(debts, d => Assert.Equal((true, LoaStatus.Pending), (d.LoaSent, d.LoaStatus)));

        // Confirming and rejecting change only the status; LoaSent stays true.
        debts[0].ConfirmLoa();
        debts[1].RejectLoa();
        Assert.Equal((true, LoaStatus.Confirmed), (debts[0].LoaSent, debts[0].LoaStatus));
        Assert.Equal((true, LoaStatus.Rejected), (debts[1].LoaSent, debts[1].LoaStatus));
        // Revoking applies to every debt whatever its current status.
        debts.RevokeAllLoa();
        Assert.All(debts, d => Assert.Equal(LoaStatus.Revoked, d.LoaStatus));
    }

    [Theory]
    [InlineData(LoaStatus.None, "Not Sent")]
    [InlineData(LoaStatus.Pending, "pending")]
    [InlineData(LoaStatus.Confirmed, "confirmed")]
    [InlineData(LoaStatus.IncorrectCreditor, "Incorrect Creditor")]
    public void Status_shows_as_its_badge(LoaStatus status, string shown) => Assert.Contains(shown, status.GetLoaStatusHtml());

    [Fact]
    public void Table_headers_map_back_to_their_fields_and_the_confirmation_column_shows_the_status()
    {
        foreach (var field in new[] { LoaField.FullName, LoaField.AccountNumber, LoaField.StartDate, LoaField.Status, LoaField.Voting, LoaField.Duration, LoaField.ConfirmationDate })
        {
            // Each field's Description must parse back to the same field, so header text and
            // parsing must stay in step.
            Assert.Equal(field, field.Description()!.GetLoaFieldByDescription());
        }
        var loa = new LoaDto { Status = LoaStatus.Rejected, StartDate = DateTime.Today.AddDays(-3) };
        // Duration counts whole days from StartDate to today: a start three days back reads "3
        // days".
        Assert.Equal("3 days", LoaField.Duration.GetFieldValue(loa));
        // This rejected letter has no confirmation date, and the column shows the status badge.
        Assert.Equal(LoaStatus.Rejected.GetLoaStatusHtml(), LoaField.ConfirmationDate.GetFieldValue(loa));
        // Without a StartDate there is no duration, and the value is null.
        Assert.Null(LoaField.Duration.GetFieldValue(new LoaDto()));
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData("   ", false)]
    [InlineData("Not our customer.", true)]
    public void A_rejection_needs_a_reason(string? reason, bool valid) =>
        Assert.Equal(valid, new LoaRejectValidator().Validate(new LoaDto { RejectMessage = reason! }).IsValid);

    /// <summary>
    /// Fills every field the confirm rules read. IsSecurityGuarantor is true, so security or a
    /// guarantor must also be given.
    /// </summary>
    private static LoaDto Confirmed(string? security, string? guarantor) => new()
    {
        AccountNumber = "4564123412345678", AmountOwing = 9000, RepaymentAmount = 120, IsJoint = true, IsHardship = true,
        IsSecurityGuarantor = true, Arrears = 300, OpenDate = new DateTime(2020, 2, 1), Security = security!, Guarantor = guarantor!
    };

    [Fact]
    public void A_confirmation_needs_every_detail_and_security_or_a_guarantor_when_either_is_held()
    {
        Assert.True(new LoaConfirmValidator().Validate(Confirmed("Car", null)).IsValid);
        Assert.True(new LoaConfirmValidator().Validate(Confirmed(null, "Alex")).IsValid);
        var neither = new LoaConfirmValidator().Validate(Confirmed(null, null));
        // Leaving out both gives the same message twice, one for each of the two rules.
        Assert.Equal(["Security / Guarantor is not specified", "Security / Guarantor is not specified"], neither.Errors.Select(e => e.ErrorMessage));
        var empty = new LoaConfirmValidator().Validate(new LoaDto());
        Assert.Contains("Open Date is not specified", empty.Errors.Select(e => e.ErrorMessage));
        // A default LoaDto breaks eight rules, the missing open date among them.
        Assert.Equal(8, empty.Errors.Count);
    }
}
