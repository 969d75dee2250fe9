/*
 * Unit tests for CreditorExtensions, which map each CreditorField to its column header text and
 * its cell value from a CreditorsDebtorDto row; no backend is involved. Row builds one fixed
 * debtor row with an optional calculated summary and an optional informal creditor.
 */
using Jacko1394.Extensions;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Portal.Extensions;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The cell values and sort headers of the creditor accounts table (CreditorExtensions).</summary>
public class CreditorTableRulesTests
{
    /// <summary>
    /// informal may be null; the null-forgiving operator only lets null be assigned to
    /// InformalCreditor.
    /// </summary>
    private static CreditorsDebtorDto Row(SummaryDto? summary = null, InformalCreditorDto? informal = null) => new()
    {
        FirstName = "Sam", LastName = "Customer", CreditorName = "Harbour Bank Credit Card", AccountNumber = "4564123412345678",
        SummaryCalculated = summary, InformalCreditor = informal!
    };

    [Theory]
    [InlineData(ReviveSuggestion.NoSolutionSelected)]
    [InlineData(ReviveSuggestion.InformalAgreement)]
    public void Every_column_header_sorts_by_its_own_field(ReviveSuggestion solution)
    {
        // This is a round trip over every CreditorField. Header text looked up for the given
        // solution must map back to the same field.
        foreach (var field in Enum.GetValues<CreditorField>())
        {
            string header;
            try { header = field.GetDescription(solution); }
            catch (ReviveException) { continue; }
            Assert.Equal(field, header.GetFieldByDescription());
        }
    }

    [Fact]
    public void An_unknown_header_is_refused() => Assert.Throws<ReviveException>(() => "Nickname".GetFieldByDescription());

    [Fact]
    public void Payments_due_adds_the_arrears_to_the_payments_made()
    {
        var row = Row(new SummaryDto { PaymentsMade = 1200m, ArrearsAmount = 300m });
        // The cell is 1200 paid plus 300 in arrears, so 1500, formatted with ToStringMoney.
        Assert.Equal(1500m.ToStringMoney(), CreditorField.CustomerPaymentsDue.GetFieldValue(row));
    }

    [Fact]
    public void Partner_is_the_informal_creditors_name_when_there_is_one()
    {
        Assert.Equal("Harbour Bank Credit Card", CreditorField.CreditorName.GetFieldValue(Row()));
        Assert.Equal("Harbour Bank Hardship Team", CreditorField.CreditorName.GetFieldValue(Row(informal: new InformalCreditorDto { CreditorName = "Harbour Bank Hardship Team" })));
    }

    [Fact]
    public void Columns_the_rows_carry_no_value_for_are_empty_and_other_fields_are_refused()
    {
        // A known column the row has no value for gives null; a field outside the table, such as
        // ConsultantName, throws ReviveException.
        Assert.Null(CreditorField.ContactDate.GetFieldValue(Row()));
        Assert.Throws<ReviveException>(() => CreditorField.ConsultantName.GetFieldValue(Row()));
    }
}
