/*
 * Validates a creditor's reply to a hardship plan proposal through three validators. Each Validate
 * call returns a result whose Errors carry a PropertyName and an ErrorMessage. Acceptances need a
 * payment method, the payment account rules depend on that method, and rejections need a reason.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;

namespace Prilaren.Abstractions.Tests;

/// <summary>What a creditor's answer to a hardship plan proposal must carry before it is sent.</summary>
public class HardshipProposalRulesTests
{
    [Fact]
    public void An_acceptance_without_a_payment_method_is_refused()
    {
        var result = new AcceptedProposalValidator().Validate(new ProposalExpandedDto());
        // A default DTO produces exactly this one message and no others.
        Assert.Equal(["Field empty. Please select an option."], result.Errors.Select(e => e.ErrorMessage));
    }

    [Fact]
    public void A_bank_account_needs_all_four_fields_and_a_bpay_its_two()
    {
        var bank = new PaymentAccountValidator().Validate(new PaymentAccountDto { PaymentMethod = AccountType.Bank, AccountName = "Harbour Bank" });
        // Only AccountName is filled, so the three remaining bank fields fail, reported in this
        // order.
        Assert.Equal(["BankName", "BSB", "AccountNumber"], bank.Errors.Select(e => e.PropertyName));

        var bpay = new PaymentAccountValidator().Validate(new PaymentAccountDto { PaymentMethod = AccountType.BPay, BillerCode = 75556, CrnReferenceNumber = "4564555500002222" });
        // BPay needs just the biller code and CRN; the empty bank fields raise nothing.
        Assert.True(bpay.IsValid);
    }

    [Fact]
    public void A_rejection_needs_a_reason()
    {
        // Both an unset reason and a filled one are checked, so the rule is presence of text.
        Assert.False(new RejectedProposalValidator().Validate(new ProposalExpandedDto()).IsValid);
        Assert.True(new RejectedProposalValidator().Validate(new ProposalExpandedDto { RejectedReason = "Minimum payments must continue." }).IsValid);
    }
}
