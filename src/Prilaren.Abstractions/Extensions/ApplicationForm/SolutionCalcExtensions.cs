/*
 * Decides which debt solutions an application form qualifies for. Each Check method computes
 * figures from the form and evaluates a fixed list of pass/fail criteria. It appends one readable
 * line per criterion to CalculationDescriptions. It adds a suggestion to AvailableSolutions only
 * when every criterion passes, and stores the inverted results in the matching Failed list. The
 * methods read the form and write only to its result lists, and each call appends its descriptions
 * again. Every unsecured debt total here leaves out the Revive creditor and contingent debts.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Extensions.ZALVORO;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Extensions.ApplicationForm;

public static class SolutionCalcExtensions 
{
    [SuppressMessage("csharpsquid", "S3776", Justification = "Needed to split out each criteria calculation")]
    public static void CheckDebtAgreementAvailableSolution(AppFormDataModel formData, double weeklyDMPPayment,
                                                           double unsecuredAssetsThreshold, double unsecuredDebtsThreshold, 
                                                           double incomeThreshold)
    {
        // These thresholds are validated before any figure is computed or the form is touched. A
        // zero or negative threshold therefore throws and leaves CalculationDescriptions and the
        // result lists unchanged.
        if (unsecuredAssetsThreshold <= 0 || unsecuredDebtsThreshold <= 0 || incomeThreshold <= 0)
        {
            throw new Exceptions.ReviveException("Could not find required thresholds");
        }
        
        // True when any secured debt is a joint house mortgage; a null IsJoint counts as not
        // joint. Equity is then halved in checks 1 and 2, so 300000 of equity becomes 150000.
        bool hasJointHouseMortgage = formData.SecuredDebts.Any(x => x.NatureOfDebt == NatureOfDebt.HouseMortgage && x.IsJoint.GetValueOrDefault());

        double securedDebtAmount = formData.SecuredDebts.RepaymentTotalByFrequency(formData.UserFrequency);
        
        // Converts weekly to monthly as 52 weeks over 12 months, so 300 a week gives 1300 a month.
        double monthlyDMPPayment = weeklyDMPPayment * 52 / 12;

        double personalExpenses = formData.AmountPerFrequencyLivingExpensesPersonal();

        double totalDebts = formData.UnsecuredDebts
                                    .ExcludeReviveCreditor()
                                    .ExcludeContingent()
                                    .TotalAmountOwing();

        double equity = formData.GetTotalPropertiesValue() - formData.GetTotalMortgages();

        // Sums each secured debt's shortfall. Check 6 adds it to the filtered unsecured total, so
        // 20000 of debts plus a 5000 shortfall is compared as 25000.
        double shortfall = formData.SecuredDebts.Sum(x => x.GetShortfall(formData));

        // With no finalised year recorded, the current year is used and gives 0 elapsed years.
        // Check 5 then passes only if the bankrupt-agreement flag is explicitly false, because a
        // null flag fails its first arm.
        int bankruptcyFinaliseYear = formData.YearBankruptcyFinalised ?? DateTime.Now.Year;
        double personalExpectedIncome = formData.AmountPerFrequencyIncomePersonal();
        int numberUnsecured = formData.UnsecuredDebts.ExcludeReviveCreditor().ExcludeContingent().Count();
        bool? isBankruptDebtAgreement = formData.IsBankruptDebtagreement;
        double annualThresholdIncome = formData.AnnualTotalThresholdIncome();
        // The annual figure divided by 12, a monthly amount; check 3 compares annual minus that
        // amount, i.e. eleven twelfths of annual income, e.g. 60000 - 5000 = 55000.
        double monthlyThresholdIncome = annualThresholdIncome/12;

        // Order matters: index i holds check i+1, matching the description lines below and the
        // failed-checks list built from these results. A new criterion must therefore go at the
        // same position in both lists.
        List<bool> results = 
        [
            ((personalExpectedIncome - personalExpenses - securedDebtAmount) > (monthlyDMPPayment / 3)) || ((equity / (hasJointHouseMortgage ? 2 : 1)) > (totalDebts / 3)),
            (equity / (hasJointHouseMortgage ? 2 : 1)) < unsecuredAssetsThreshold,
            (annualThresholdIncome - monthlyThresholdIncome) <= incomeThreshold,
            numberUnsecured > 1,
            isBankruptDebtAgreement is false || DateTime.Now.Year - bankruptcyFinaliseYear > 10,
            totalDebts + shortfall < unsecuredDebtsThreshold,
            totalDebts >= 8000
        ];

        // Appends rather than replaces, so lines from earlier calls on the same form stay ahead of
        // these seven.
        formData.CalculationDescriptions.AddRange([
            $"Check 1: ({personalExpectedIncome:0.00} - {personalExpenses:0.00} - {securedDebtAmount:0.00} > ({monthlyDMPPayment:0.00} / {3:0})) OR ({equity:0.00} / {(hasJointHouseMortgage ? 2 : 1)} > {totalDebts:0.00} / {3:0})",
            $"Check 2: {equity:0.00} / {(hasJointHouseMortgage ? "2" : "1")} < {unsecuredAssetsThreshold:0.00}",
            $"Check 3: {annualThresholdIncome:0.00} - {monthlyThresholdIncome:0.00} <= {incomeThreshold:0.00}",
            $"Check 4: {numberUnsecured} > 1",
            $"Check 5: {isBankruptDebtAgreement.ToYesNo()} == No OR {DateTime.Now.Year - bankruptcyFinaliseYear} years > 10 years",
            $"Check 6: {totalDebts:0.00} + {shortfall:0.00} < {unsecuredDebtsThreshold:0.00}",
            $"Check 7: {totalDebts:0.00} >= 8000"
        ]);

        // The suggestion is added only when all seven checks pass; otherwise AvailableSolutions is
        // left as it is.
        if (results.All(result => result))
        {
            formData.AvailableSolutions.Add(ReviveSuggestion.DebtAgreement);
        }

        // Stored inverted, so true means that check failed; if only check 7 fails, the list holds
        // six false values and then true.
        formData.FailedDebtAgreementChecks = results.Select(result => !result).ToList();
    }

    /// <summary>
    /// Uses the debt agreement's first and seventh criteria without any thresholds. These are
    /// affordability or halved-equity cover of a third of the debts, and at least 8000 of unsecured
    /// debt.
    /// </summary>
    public static void CheckInformalAvailableSolution(AppFormDataModel formData, double weeklyDMPPayment)
    {
        bool hasJointHouseMortgage = formData.SecuredDebts.Any(x => x.NatureOfDebt == NatureOfDebt.HouseMortgage && x.IsJoint.GetValueOrDefault());

        double monthlyDMPPayment = weeklyDMPPayment * 52 / 12;

        double securedDebtAmount = formData.SecuredDebts.RepaymentTotalByFrequency(formData.UserFrequency);
        
        double personalExpenses = formData.AmountPerFrequencyLivingExpensesPersonal();

        double totalDebts = formData.UnsecuredDebts
                                    .ExcludeReviveCreditor()
                                    .ExcludeContingent()
                                    .TotalAmountOwing();

        double equity = formData.GetTotalPropertiesValue() - formData.GetTotalMortgages();

        double personalExpectedIncome = formData.AmountPerFrequencyIncomePersonal();

        List<bool> results = [
            (((personalExpectedIncome - personalExpenses - securedDebtAmount) > (monthlyDMPPayment / 3)) || ((equity / (hasJointHouseMortgage ? 2 : 1)) > (totalDebts / 3))),
            (totalDebts >= 8000)
        ];

        formData.CalculationDescriptions.AddRange([
            $"Check 1: ({monthlyDMPPayment:0.00} / {3:0} < {personalExpectedIncome:0.00} - {personalExpenses:0.00} - {securedDebtAmount:0.00}) OR ({equity:0.00} / ({(hasJointHouseMortgage ? 2 : 1)}) > {totalDebts:0.00} / {3:0})",
            $"Check 2: {totalDebts:0.00} >= 8000"]);

        if (results.All(result => result))
        {
            formData.AvailableSolutions.Add(ReviveSuggestion.InformalAgreement);
        }

        // As in the other methods, true entries mark failed checks, in the order of the
        // descriptions.
        formData.FailedInformalArrangementChecks = results.Select(result => !result).ToList();
    }

    /// <summary>
    /// Tests whether the debts could be carried as one mortgage. Total debts here include mortgages
    /// as well as the filtered unsecured debts.
    /// </summary>
    public static void CheckRefinanceAvailableSolution(AppFormDataModel formData)
    {
        // Annual government income of the applicant and spouse together. Check 3 needs it under
        // half of annualIncome, so 20000 against 50000 passes.
        double pensions = formData.Incomes.Where(x => x.IsGovernmentIncome()).AnnualTotal() + formData.SpouseIncomes.Where(x => x.IsGovernmentIncome()).AnnualTotal();

        // Takes the larger of monthly declared expenses and estimated expenses, so the lower
        // figure never helps check 2 pass.
        double personalExpenditure = Math.Max(formData.Expenses.AmountPerFrequency(Frequency.M), formData.AmountPerFrequencyEstimatedExpenses());

        double personalIncome = formData.AmountPerFrequencyIncome();

        double totalDebts = formData.GetTotalMortgages() + formData.UnsecuredDebts.ExcludeReviveCreditor()
                                                                                    .ExcludeContingent()
                                                                                    .TotalAmountOwing();
        
        double totalRepayments = formData.SecuredDebts.RepaymentTotalByFrequency(formData.UserFrequency);

        double propertyValue = formData.GetTotalPropertiesValue();

        double annualIncome = formData.AnnualTotalIncome();
        
        // Amortised monthly repayment on totalDebts at 0.5% per period over 360 periods; 200000
        // gives about 1199.10.
        double mortgageAmount = totalDebts * .005 * Math.Pow(1.005, 360) / (Math.Pow(1.005, 360) - 1);

        // The propertyValue > 0 test short-circuits, so with no property check 1 fails instead of
        // comparing a ratio divided by zero. Check 1 passes at a ratio up to 0.8, such as 160000
        // against 200000.
        List<bool> results =
        [
            ((propertyValue > 0) && (totalDebts / propertyValue <= .8)),
            (personalIncome - personalExpenditure - totalRepayments > mortgageAmount),
            (pensions < (annualIncome / 2)),
            (totalDebts > 150000)
        ];
        
        formData.CalculationDescriptions.AddRange([
            $"Check 1: {totalDebts:0.00} / {propertyValue:0.00} <= .80",
            $"Check 2: {personalIncome:0.00} - {personalExpenditure:0.00} - {totalRepayments:0.00} > {mortgageAmount:0.00}",
            $"Check 3: {pensions:0.00} < {annualIncome:0.00} / 2",
            $"Check 4: {totalDebts:0.00} > 150000"]);

        if (results.All(result => result))
        {
            formData.AvailableSolutions.Add(ReviveSuggestion.Refinance);
        }

        formData.FailedRefinanceChecks = results.Select(result => !result).ToList();
    }

    [SuppressMessage("csharpsquid", "S3776", Justification = "Needed to split out each criteria calculation")]
    public static void CheckBankruptcyAvailableSolution(AppFormDataModel formData, double weeklyDMPPayment,
                                                        double bankruptcyRepayRequired, double bankruptcyEstimatedPayable)
    {
        bool hasJointHouseMortgage = formData.SecuredDebts.Any(x => x.NatureOfDebt == NatureOfDebt.HouseMortgage && x.IsJoint.GetValueOrDefault());
        
        // Both weekly figures become monthly the same way, so check 1 compares like with like; 200
        // and 300 a week give 866.67 and 1300.
        double monthlyRequired = bankruptcyRepayRequired * 52 / 12;

        double monthlyDMPPayment = weeklyDMPPayment * 52 / 12;

        double personalEquity = formData.GetTotalPropertiesValue() - formData.GetTotalMortgages();
        
        double totalDebts = formData.UnsecuredDebts.ExcludeReviveCreditor()
                                                    .ExcludeContingent()
                                                    .TotalAmountOwing();
        
        // Check 2 needs the estimated payable under half of totalDebts. It also halves equity for
        // a joint mortgage and then halves it again, so 400000 joint becomes 100000, which must
        // stay below totalDebts.
        List<bool> results =
        [
            monthlyRequired < monthlyDMPPayment,
            (bankruptcyEstimatedPayable < totalDebts / 2) && (((personalEquity / (hasJointHouseMortgage ? 2 : 1)) / 2) < totalDebts)
        ];

        formData.CalculationDescriptions.AddRange([
            $"Check 1: {monthlyRequired:0.00} < {monthlyDMPPayment:0.00}",
            $"Check 2: ({bankruptcyEstimatedPayable:0.00} < {totalDebts:0.00} / 2) AND ({personalEquity:0.00} / {(hasJointHouseMortgage ? 2 : 1)}) / 2 < {totalDebts:0.00})"
        ]);

        if (results.All(result => result))
        {
            formData.AvailableSolutions.Add(ReviveSuggestion.Bankruptcy);
        }

        formData.FailedBankruptcyChecks = results.Select(result => !result).ToList();
    }

    /// <summary>
    /// Adds STHA when IsZALVOROAvailable holds; unlike the other methods, it records no
    /// descriptions or failed checks.
    /// </summary>
    public static void ZALVOROAvailableSolution(AppFormDataModel formData)
    {
        if (formData.IsZALVOROAvailable())
        {
            formData.AvailableSolutions.Add(ReviveSuggestion.STHA);
        }
    }
}
