/*
 * Runs the solution checks on an application form. Each Check*AvailableSolution call adds its
 * solution to AvailableSolutions when every check passes. It also marks each failed check in its
 * Failed*Checks array and adds entries to CalculationDescriptions. The calls share one form, so
 * solutions appear in the order the checks run. The figures in the comments trace annual income,
 * expenses and debts through each boundary.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using static Prilaren.Abstractions.Extensions.ApplicationForm.SolutionCalcExtensions;

namespace Prilaren.Abstractions.Tests;

public class SolutionCalcTests
{
    // Monthly wages and spending, so UserFrequency is monthly.
    static AppFormDataModel Form(double income, params double[] unsecured) => new()
    {
        Residency = Residency.Own,
        IsBankruptDebtagreement = false,
        Incomes = [new IncomeModel { Amount = income, Frequency = Frequency.M, IncomeDetailType = IncomeDetailType.WagesJob1 }],
        Expenses = [new ExpenseModel { Amount = 2000, Frequency = Frequency.M }],
        UnsecuredDebts = unsecured.Select(a => new UnsecuredDebtsModel { AmountOwing = a }).ToList(),
    };

    static void CheckDebtAgreement(AppFormDataModel form, double incomeThreshold = 55000) =>
        // DMP 300 a week; thresholds: assets 200000, debts 120000.
        CheckDebtAgreementAvailableSolution(form, 300, 200000, 120000, incomeThreshold);

    [Fact]
    public void DebtAgreementAndInformalOfferedIgnoringContingentAndOwnCreditorDebts()
    {
        // Unsecured debts of 5000 and 4000, 9000 in all, are the only ones counted below.
        var form = Form(5000, 5000, 4000);
        // Counted, these would fail check 6 (409000 >= 120000).
        form.UnsecuredDebts.Add(new UnsecuredDebtsModel { AmountOwing = 200000, IsContingentDebt = true });
        // A debt with this creditor id is left out of the total in the same way as the contingent
        // one.
        form.UnsecuredDebts.Add(new UnsecuredDebtsModel { AmountOwing = 200000, CreditorCntId = 175 });

        // Check 3 at its boundary: 60000 - 60000 / 12 = 55000 <= 55000.
        CheckDebtAgreement(form);
        CheckInformalAvailableSolution(form, 300);

        // DebtAgreement comes first because its check ran first.
        Assert.Equal([ReviveSuggestion.DebtAgreement, ReviveSuggestion.InformalAgreement], form.AvailableSolutions);
        // Seven debt agreement flags and two informal flags, all false.
        Assert.Equal(new bool[7], form.FailedDebtAgreementChecks);
        Assert.Equal(new bool[2], form.FailedInformalArrangementChecks);
        // Nine descriptions, one for each of the 7 + 2 checks.
        Assert.Equal(9, form.CalculationDescriptions.Count);
    }

    [Theory]
    [InlineData(54999.99, 2, false, 2)]  // check 3: 55000 above the threshold
    [InlineData(55000, 1, false, 3)]     // check 4: a single debt (9000)
    [InlineData(55000, 2, null, 4)]      // check 5: bankruptcy unanswered, no year
    public void DebtAgreementWithheldWithFailedCheckMarked(double incomeThreshold, int debts, bool? bankrupt, int failed)
    {
        // Two debts total 9000; the single-debt form owes 9000 to one creditor.
        var form = debts == 2 ? Form(5000, 5000, 4000) : Form(5000, 9000);
        form.IsBankruptDebtagreement = bankrupt;

        CheckDebtAgreement(form, incomeThreshold);

        Assert.Empty(form.AvailableSolutions);
        // Only the failed check's index is true, and that one failure is enough to leave the list
        // empty.
        Assert.Equal(Enumerable.Range(0, 7).Select(i => i == failed), form.FailedDebtAgreementChecks);
    }

    [Fact]
    public void DebtAgreementThresholdsMustBeSupplied() =>
        Assert.Throws<ReviveException>(() => CheckDebtAgreementAvailableSolution(Form(5000, 9000), 300, 200000, 0, 55000));

    [Theory]
    [InlineData(8000, true)]
    [InlineData(7999.99, false)]
    public void InformalNeedsAtLeast8000Unsecured(double owed, bool offered)
    {
        var form = Form(5000, owed);
        CheckInformalAvailableSolution(form, 300);
        Assert.Equal(offered, form.AvailableSolutions.Contains(ReviveSuggestion.InformalAgreement));
        // Index 1 is the 8000 minimum; index 0 passes in both rows.
        Assert.Equal([false, !offered], form.FailedInformalArrangementChecks);
    }

    [Theory]
    [InlineData(0, true)]      // expenditure = declared 2000: 8000 - 2000 - 1000 = 5000 > ~1199.10
    [InlineData(1500, false)]  // benchmark 1500 * 52 / 12 = 6500 is larger: 8000 - 6500 - 1000 = 500
    public void RefinanceUsesLargerOfDeclaredAndBenchmarkExpenses(double weeklyHem, bool offered)
    {
        // Debts 190000 mortgage + 10000 unsecured = 200000, exactly 80% of the 250000 home.
        var form = Form(8000, 10000);
        form.WeeklyLivingCostHEM = weeklyHem;
        // Setting the property in place assumes the form creates CurrentResidence by default.
        form.CurrentResidence.AssetValue = 250000;
        form.SecuredDebts = [new SecuredDebtsModel
        {
            NatureOfDebt = NatureOfDebt.HouseMortgage, AmountOwing = 190000, RepaymentAmount = 1000, RepaymentFrequency = Frequency.M,
        }];

        CheckRefinanceAvailableSolution(form);

        Assert.Equal(offered, form.AvailableSolutions.Contains(ReviveSuggestion.Refinance));
        // Only index 1, the surplus check, changes; the 80% boundary (200000 / 250000 = 0.8)
        // passes.
        Assert.Equal([false, !offered, false, false], form.FailedRefinanceChecks);
    }

    [Theory]
    [InlineData(true, true)]   // half of the 70000 equity, halved again: 17500 < 20000
    [InlineData(false, false)] // 70000 / 2 = 35000 is not below 20000
    public void BankruptcyHalvesEquityOfAJointHouseMortgage(bool joint, bool offered)
    {
        var form = Form(5000, 20000);
        form.CurrentResidence.AssetValue = 200000;
        // Equity is 200000 − 130000 = 70000.
        form.SecuredDebts = [new SecuredDebtsModel { NatureOfDebt = NatureOfDebt.HouseMortgage, AmountOwing = 130000, IsJoint = joint }];

        CheckBankruptcyAvailableSolution(form, 200, 100, 5000);

        Assert.Equal(offered, form.AvailableSolutions.Contains(ReviveSuggestion.Bankruptcy));
        // Only index 1, the equity check, depends on IsJoint.
        Assert.Equal([false, !offered], form.FailedBankruptcyChecks);
    }

    [Theory]
    [InlineData(ReviveSuggestion.STHA, NatureOfDebt.CreditCard, true)]
    [InlineData(ReviveSuggestion.STHA, NatureOfDebt.TaxDebt, false)]
    [InlineData(ReviveSuggestion.DebtAgreement, NatureOfDebt.CreditCard, false)]
    public void HardshipPlanOfferedForSthaWithoutTaxDebts(ReviveSuggestion suggestion, NatureOfDebt nature, bool offered)
    {
        // STHA is offered only when it was the selected suggestion and no debt is a tax debt.
        var form = new AppFormDataModel { SelectedSuggestion = suggestion, UnsecuredDebts = [new() { NatureOfDebt = nature }] };
        ZALVOROAvailableSolution(form);
        Assert.Equal(offered, form.AvailableSolutions.Contains(ReviveSuggestion.STHA));
        // This check writes no calculation descriptions.
        Assert.Empty(form.CalculationDescriptions);
    }

    [Fact]
    public void HardshipPlanSurplusCountsOnlyTheTickedAdditionalExpenses()
    {
        // A benchmark of 100 a week (5,200 a year) and a ticked 60 a month (720); the unticked 500 a month is left out.
        var form = new AppFormDataModel { WeeklyLivingCostHEM = 100, AbnormalExpenses =
            [new ExpenseModel { Amount = 60, Frequency = Frequency.M, IsExtraordinaryExpense = true }, new ExpenseModel { Amount = 500, Frequency = Frequency.M }] };
        // With no income the surplus is −(5200 + 720) = −5920, compared to 6 decimal places.
        Assert.Equal(-5920, form.AnnualTotalSurplusPersonalZALVORO(), 6);
    }
}
