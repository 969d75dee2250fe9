/*
 * Checks the pure rules under the creditor accounts table: how a partner group and a column preset
 * render as text, how a debtor's full name is joined, which header wording a field gets for each
 * solution, and that a field with no header throws. Each test builds its value inline and asserts
 * one result, so no state is shared and the order of tests does not matter.
 */
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions;

namespace Prilaren.Abstractions.Tests;

/// <summary>The rules the creditor accounts table rests on: partner groups, presets, names and column headers.</summary>
public class CreditorRulesTests
{
    /// <summary>
    /// The expected text is the count in brackets, then the name's first word and an ellipsis. An
    /// empty name still gives "(0) ...". Key is 3001 in both cases and does not appear in the
    /// expected text.
    /// </summary>
    [Theory]
    [InlineData("Harbour Bank Credit Card", 2, "(2) Harbour...")]
    [InlineData("", 0, "(0) ...")]
    public void Partner_group_shows_its_count_and_first_word(string name, int count, string shown) =>
        Assert.Equal(shown, new GroupByCountDto { Key = 3001, Name = name, Count = count }.ToString());

    [Fact]
    public void Column_preset_shows_its_name() =>
        Assert.Equal("Short", new ColumnPresetDto { Name = "Short", Fields = [CreditorField.FullName] }.ToString());

    /// <summary>
    /// A null middle name is left out. An empty one is not: it keeps its separating space, so two
    /// spaces fall between the first and last names.
    /// </summary>
    [Theory]
    [InlineData(null, "Sam Customer")]
    [InlineData("Lee", "Sam Lee Customer")]
    [InlineData("", "Sam  Customer")]
    public void Debtor_full_name_takes_the_middle_name_when_there_is_one(string? middle, string full) =>
        Assert.Equal(full, new CreditorsDebtorDto { FirstName = "Sam", MiddleName = middle, LastName = "Customer", CreditorName = "X", AccountNumber = "1" }.FullName());

    /// <summary>
    /// OwedBeforeDA reads "Agreement" for a debt agreement and "Negotiation" for an informal one. A
    /// field with a single wording, such as ContactDate, keeps it even when no solution is
    /// selected.
    /// </summary>
    [Theory]
    [InlineData(CreditorField.OwedBeforeDA, ReviveSuggestion.DebtAgreement, "Owed Before Agreement")]
    [InlineData(CreditorField.OwedBeforeDA, ReviveSuggestion.InformalAgreement, "Owed Before Negotiation")]
    [InlineData(CreditorField.ExpectedCompletionDate, ReviveSuggestion.InformalAgreement, "Final Dividend Date")]
    [InlineData(CreditorField.ContactDate, ReviveSuggestion.NoSolutionSelected, "Contact Date")]
    public void Column_headers_use_the_informal_wording_only_for_informal_agreements(CreditorField field, ReviveSuggestion solution, string header) =>
        Assert.Equal(header, field.GetDescription(solution));

    [Fact]
    public void A_moratorium_is_described_by_its_own_name_and_parsed_back()
    {
        // The two calls make a round trip: the name GetDescription gives is the one
        // ToReviveSuggestion maps back to the same value.
        Assert.Equal("Moratorium", ReviveSuggestion.Moratorium.GetDescription());
        Assert.Equal(ReviveSuggestion.Moratorium, "Moratorium".ToReviveSuggestion());
    }

    /// <summary>
    /// ConsultantName has no header for a debt agreement, so GetDescription throws ReviveException
    /// instead of returning a default.
    /// </summary>
    [Fact]
    public void A_field_with_no_header_is_refused() =>
        Assert.Throws<ReviveException>(() => CreditorField.ConsultantName.GetDescription(ReviveSuggestion.DebtAgreement));
}
