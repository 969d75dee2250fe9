/*
 * Extension methods that turn application form answers into annual and per-period money figures,
 * and that reset form fields made irrelevant by other answers. Surplus methods subtract expenses
 * and secured debt repayments from income for the whole household, the applicant alone or the
 * spouse alone; the per-frequency variants divide those annual figures by the integer value of a
 * Frequency. The DMP affordable payment methods compare the stated affordable payment against the
 * applicant's surplus. The clearing methods null or reset employment, business and budget inputs
 * so stale answers from hidden questions do not persist.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using System;
using System.Collections.Generic;
using System.Linq;
using Prilaren.Abstractions.Web;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants.ApplicationForm;

namespace Prilaren.Abstractions.Extensions.ApplicationForm
{
    public static class ApplicationFormCalcExtensions
    {
        /// <summary>
        /// Returns 5 in every case except a non-homeowner with a DebtAgreement suggestion, who gets
        /// 3.
        /// </summary>
        public static int GetAgreementTerm(this AppFormDataModel formData, ReviveSuggestion solution)
        {
            return formData.IsHomeOwner || solution != ReviveSuggestion.DebtAgreement ? 5 : 3;
        }

        /// <summary>
        /// Multiplies the term by the frequency's integer value and subtracts one; with a frequency
        /// whose value is 12, a 3 year term gives 35. An explicit frequency overrides the user's
        /// own.
        /// </summary>
        public static int GetAgreementNoPayments(this AppFormDataModel formData, ReviveSuggestion solution, Frequency? frequency = null)
        {
            return formData.GetAgreementTerm(solution) * (int)(frequency ?? formData.UserFrequency) - 1;
        }

        public static double TotalByFrequency(this double total, Frequency frequency) => total / (int)frequency;

        /// <summary>
        /// A null total stays null, because lifted division propagates null.
        /// </summary>
        public static double? TotalByFrequency(this double? total, Frequency frequency) => total / (int)frequency;

        public static double TotalByFrequency<T>(this IEnumerable<T> items, Func<T, double> selector, Frequency frequency) =>
            items.Sum(selector).TotalByFrequency(frequency);

        /// <summary>
        /// Property assets take their value from the nested Property, which must then be non-null;
        /// all other asset types use their own Value.
        /// </summary>
        public static double? GetAssetValue(this AssetsOwnedModel assetOwned) =>
            assetOwned.AssetType == AssetType.Property ? assetOwned.Property!.AssetValue : assetOwned.Value;

        /// <summary>
        /// Assets with no value count as 0, so an empty sequence sums to 0.
        /// </summary>
        public static double GetTotalAssetValue(this IEnumerable<AssetsOwnedModel> assetsOwned) =>
            assetsOwned.Sum(x => x.GetAssetValue().GetValueOrDefault());

        /// <summary>
        /// The current residence is read only for owners and buyers, and it must be set for them.
        /// The previous residence counts only when it was owned and is known not to be sold. A null
        /// answer to either of those excludes it.
        /// </summary>
        public static double GetTotalPropertiesValue(this AppFormDataModel formData)
        {
            double result = 0;

            // The null-forgiving operator relies on CurrentResidence being filled in whenever
            // Residency is Own or Buying.
            if (formData.Residency is Residency.Own or Residency.Buying)
            {
                result += formData.CurrentResidence!.AssetValue.GetValueOrDefault();
            }

            if (formData.OwnedPreviousProperty is true && formData.SoldPreviousProperty is false)
            {
                result += formData.PreviousResidence!.AssetValue.GetValueOrDefault();
            }

            // Only assets with a Property attached are considered, and of those only ones whose
            // IsStillOwn is explicitly true; a null IsStillOwn excludes the asset.
            foreach (var item in formData.AssetsOwned.Where(x => x.Property != null))
            {
                if (item.IsStillOwn is true)
                {
                    result += item.Property!.AssetValue.GetValueOrDefault();
                }
            }

            return result;
        }

        /// <summary>
        /// Passes when the funds exceed a third of the payment; funds of 900 against a payment of
        /// 3000 fail, because 900 is not greater than 1000.
        /// </summary>
        public static bool AffordablePaymentCheck(this double availableFunds, double affordablePayment)
        {
            int numMonthsAfford = 3;
            return availableFunds > affordablePayment / numMonthsAfford;
        }

        /// <summary>
        /// The result can be negative when expenses and repayments exceed income.
        /// </summary>
        public static double CalculateSurplus(double totalIncome, double totalExpenses, double totalSecuredDebtRepayments)
        {
            return totalIncome - totalExpenses - totalSecuredDebtRepayments;
        }

        public static double AnnualAffordablePaymentDMP(this AppFormDataModel formData, ReviveSuggestion solution)
        {
            // AffordablePayment is scaled by 52 to an annual figure.
            double potentialAffordablePayment = formData.AffordablePayment * 52;
            double dmpAvailableFunds = formData.AnnualTotalSurplusPersonalDMP();

            // The smaller surplus replaces the requested payment only when the solution is not
            // InformalAgreement, the surplus falls short of the payment, and it still covers more
            // than a third of it. With AffordablePayment 100 the potential is 5200; a surplus of
            // 3000 is returned, while a surplus of 1000 fails the one-third check and 5200 is
            // returned.
            if (solution != ReviveSuggestion.InformalAgreement && dmpAvailableFunds < potentialAffordablePayment
                && dmpAvailableFunds.AffordablePaymentCheck(potentialAffordablePayment))
            {
                return dmpAvailableFunds;
            }

            return potentialAffordablePayment;
        }

        public static double AmountPerFrequencyAffordablePaymentDMP(this AppFormDataModel formData,
            ReviveSuggestion solution, Frequency? frequency = null)
        {
            // Works from the annual DMP figure, so the per-period amount follows whichever of
            // surplus or requested payment was chosen.
            double dmpAffordablePayment = formData.AnnualAffordablePaymentDMP(solution);
            return dmpAffordablePayment / (int)(frequency ?? formData.UserFrequency);
        }
        
        /// <summary>
        /// Uses whole-household income and expenses, not the personal totals.
        /// </summary>
        public static double AnnualTotalSurplusPersonalDMP(this AppFormDataModel formData)
        {
            return CalculateSurplus(formData.AnnualTotalIncome(),
                formData.Expenses.AnnualTotal(), 
                formData.SecuredDebts.AnnualDebtRepayment());
        }

        public static double AmountPerFrequencySurplusPersonalDMP(this AppFormDataModel formData,
            Frequency? selectedFrequency = null)
        {
            double annualDmpSurplus = formData.AnnualTotalSurplusPersonalDMP();
            return annualDmpSurplus / (int)(selectedFrequency ?? formData.UserFrequency);
        }

        public static double AnnualTotalSurplus(this AppFormDataModel formData)
        {
            return CalculateSurplus(formData.AnnualTotalIncome(),
                formData.Expenses.AnnualTotal(),
                formData.SecuredDebts.AnnualDebtRepayment());
        }

        /// <summary>
        /// Income and expenses are the applicant's own shares, but all secured debt repayments are
        /// charged here.
        /// </summary>
        public static double AnnualTotalSurplusPersonal(this AppFormDataModel formData)
        {
            return CalculateSurplus(formData.AnnualTotalIncomePersonal(),
                formData.Expenses.AnnualTotalPersonal(formData),
                formData.SecuredDebts.AnnualDebtRepayment());
        }

        /// <summary>
        /// Differs from AnnualTotalSurplusPersonal only in taking expenses from
        /// AnnualTotalLivingExpensesZALVOROPersonal.
        /// </summary>
        public static double AnnualTotalSurplusPersonalZALVORO(this AppFormDataModel formData)
        {
            return CalculateSurplus(formData.AnnualTotalIncomePersonal(),
                formData.AnnualTotalLivingExpensesZALVOROPersonal(),
                formData.SecuredDebts.AnnualDebtRepayment());
        }

        public static double AmountPerFrequencySurplusPersonal(this AppFormDataModel formData,
            Frequency? selectedFrequency = null)
        {
            double annualPersonalSurplus = formData.AnnualTotalSurplusPersonal();
            return annualPersonalSurplus / (int)(selectedFrequency ?? formData.UserFrequency);
        }

        public static double AmountPerFrequencySurplusPersonalZALVORO(this AppFormDataModel formData,
            Frequency? selectedFrequency = null)
        {
            double annualPersonalSurplus = formData.AnnualTotalSurplusPersonalZALVORO();
            return annualPersonalSurplus / (int)(selectedFrequency ?? formData.UserFrequency);
        }

        public static double AnnualTotalSurplusSpouse(this AppFormDataModel formData)
        {
            // Secured debt is passed as 0 because the personal surplus already deducts all of it.
            return CalculateSurplus(formData.AnnualTotalIncomeSpouse(),
                formData.Expenses.AnnualTotalSpouse(formData), 0);
        }

        public static double AmountPerFrequencySurplusSpouse(this AppFormDataModel formData,
            Frequency? selectedFrequency = null)
        {
            double annualSpouseSurplus = formData.AnnualTotalSurplusSpouse();
            return annualSpouseSurplus / (int)(selectedFrequency ?? formData.UserFrequency);
        }

        /// <summary>
        /// The frequency is required here, with no fallback to the user's frequency.
        /// </summary>
        public static double AmountPerFrequencyExpenseReviveSuggested(this AppFormDataModel formData,
            string expenseType, Frequency frequency)
        {
            var annualExpenseReviveSuggested = expenseType.AnnualTotalExpenseReviveSuggested(formData);
            return annualExpenseReviveSuggested / (int)frequency;
        }

        /// <summary>
        /// Maps an expense type code to a fixed annual amount; codes not listed give 0. Some
        /// amounts depend on home ownership and others scale with the number of dependants, where a
        /// null count counts as zero.
        /// </summary>
        public static double AnnualTotalExpenseReviveSuggested(this string expenseType, AppFormDataModel formData)
        {
            return expenseType switch
            {
                "5" => formData.IsHomeOwner ? 2000 : 0,
                "292" => formData.IsHomeOwner
                    ? 1000
                    : 0,
                "4" => 10400 + formData.NoOfDependants.GetValueOrDefault() * 2600,
                "6" => 1820,
                "7" => 2340,
                "8" => 2600,
                "293" => 1040,
                "11" => 10400,
                "295" => formData.NoOfDependants.GetValueOrDefault() * 1560,
                "296" => formData.NoOfDependants.GetValueOrDefault() * 1560,
                "15" => 2080,
                "297" => 1300,
                _ => 0
            };
        }
    }

    public static class ApplicationFormClearUnnecessaryData
    {
        /// <summary>
        /// The order matters: ClearBusinessDetails sets all four business flags to false first, so
        /// for anyone not self-employed every later business clearing step also runs.
        /// </summary>
        public static void ClearUnnecessaryEmploymentDetails(this AppFormDataModel formData)
        {
            // Employed details survive only for FullTime, Casual and PartTime.
            if (formData.EmploymentStatus is not (EmploymentStatus.FullTime or EmploymentStatus.Casual or
                EmploymentStatus.PartTime))
            {
                formData.ClearEmployedDetails();
            }

            // Unemployment duration is kept only when HasNoJob is true.
            if (!formData.HasNoJob)
            {
                formData.ClearNotEmployedDetails();
            }

            if (formData.EmploymentStatus != EmploymentStatus.SelfEmployed)
            {
                formData.ClearBusinessDetails();
            }

            if (!formData.IsSoleTrader)
            {
                formData.ClearSoleTraderDetails();
            }

            if (!formData.IsPartnership)
            {
                formData.ClearPartnershipDetails();
            }

            if (!formData.IsCompanyDirector)
            {
                formData.ClearCompanyDirectorDetails();
            }

            if (!formData.IsTrust)
            {
                formData.ClearTrustDetails();
            }
        }

        /// <summary>
        /// Addresses are replaced with a new empty PropertyModel instead of null, so later code
        /// reading the address's members does not meet a null reference.
        /// </summary>
        private static void ClearEmployedDetails(this AppFormDataModel formData)
        {
            formData.Industry = Industry.None;
            formData.OccupationCode = null;
            formData.JobTitle = null;
            formData.LengthOfEmployment = null;
            formData.NetPay = null;
            formData.PayPeriod = Frequency.None;
            formData.WeeklyWorkHours = null;
            formData.EmployerName = null;
            formData.EmployerAddress = new PropertyModel();
        }

        private static void ClearNotEmployedDetails(this AppFormDataModel formData)
        {
            formData.YearsUnemployed = null;
            formData.MonthsUnemployed = null;
        }

        private static void ClearBusinessDetails(this AppFormDataModel formData)
        {
            formData.IsSoleTrader = false;
            formData.IsPartnership = false;
            formData.IsCompanyDirector = false;
            formData.IsTrust = false;
        }

        /// <summary>
        /// Business name, ABN and the other shared fields are used by both sole traders and
        /// partnerships, so they are cleared only when the applicant is neither.
        /// </summary>
        private static void ClearSoleTraderDetails(this AppFormDataModel formData)
        {
            if (!formData.IsPartnership)
            {
                formData.ClearPersonalBusinessDetails();
            }
        }

        /// <summary>
        /// The partner name is always cleared here; the shared business fields stay while the
        /// applicant is still a sole trader. When both flags are false the shared fields are
        /// cleared by both this method and ClearSoleTraderDetails.
        /// </summary>
        private static void ClearPartnershipDetails(this AppFormDataModel formData)
        {
            formData.BusinessPartnerName = null;
            if (!formData.IsSoleTrader)
            {
                formData.ClearPersonalBusinessDetails();
            }
        }

        private static void ClearPersonalBusinessDetails(this AppFormDataModel formData)
        {
            formData.BusinessName = null;
            formData.ABN = null;
            formData.BusinessIndustry = null;
            formData.BusinessAddress = new PropertyModel();
            formData.BusinessStartDate = null;
        }

        /// <summary>
        /// CeasedTrading is reset to its None value rather than null.
        /// </summary>
        private static void ClearCompanyDirectorDetails(this AppFormDataModel formData)
        {
            formData.CompanyName = null;
            formData.ACN = null;
            formData.CompanyIndustry = null;
            formData.CompanyAddress = new PropertyModel();
            formData.TradingName = null;
            formData.CeasedTrading = CeasedTrading.None;
        }

        private static void ClearTrustDetails(this AppFormDataModel formData)
        {
            formData.TrustName = null;
            formData.TrusteeNames = null;
            formData.TrusteeAddress = new PropertyModel();
            formData.TrustDetails = null;
            formData.IsTransferredAssets = null;
            formData.TransferDetails = null;
            formData.IsTrustMadeIncome = null;
            formData.TrustIncomeDetails = null;
            formData.IsReceivingDistribution = null;
        }

        /// <summary>
        /// Hidden inputs get a null amount and their frequency set back to W, so they contribute
        /// nothing to totals.
        /// </summary>
        public static void ClearUnnecessaryBudgetInputs(this AppFormDataModel formData)
        {
            foreach (var income in formData.Incomes.Where(x => !x.IsVisibleIncome(formData)))
            {
                income.Amount = null;
                income.Frequency = Frequency.W;
            }

            // Spouse incomes are kept only when the applicant is in a couple and the income is
            // visible; when not a couple, every spouse income is reset regardless of visibility.
            foreach (var income in formData.SpouseIncomes)
            {
                if (formData.IsCouple && income.IsVisibleIncome(formData))
                {
                    continue;
                }

                income.Amount = null;
                income.Frequency = Frequency.W;
            }

            // Visibility is judged against the whole form, so an expense hidden by another answer
            // is reset here even if an amount had been entered.
            foreach (var expense in formData.Expenses.Where(x => !x.IsVisibleExpense(formData)))
            {
                expense.Amount = null;
                expense.Frequency = Frequency.W;
            }
        }
    }
}
