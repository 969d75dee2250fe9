/*
 * Backs the budget step of the application form. Budget frequency and surplus are worked out from
 * FormData, and DefaultSolution decides which surplus calculation runs. A shared expenses
 * validator is registered against the LivingExpenses progress entry, and on start-up the HEM
 * calculation is refreshed before the base initialisation runs. Static helpers use switches to map
 * income, support and expense entries to reference box names and compliance items. Two expense
 * descriptions have their amount and frequency filled from unsecured debts marked as contingent.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Extensions.Compliance;


using Prilaren.Client.Models;
using Prilaren.Client.Portal.Models;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Abstractions.Web;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.AppFormModels;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Prilaren.Abstractions.Validators.ApplicationForm;
using Prilaren.Abstractions.Extensions;
using MudBlazor;
using Prilaren.Abstractions.Extensions.ZALVORO;
using Prilaren.Client.Portal.Components;
using MudBlazor.Extensions;
using Prilaren.Client.Portal.Components.ReferenceBox;
using Prilaren.Client.Portal.Components.Verification;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class StepFour : BaseApplicationFormPages
{
    /// <summary>
    /// For STHA the budget is always shown at Frequency.M, whatever frequency the user chose; every
    /// other solution uses the user's frequency.
    /// </summary>
    private Frequency BudgetFrequency => FormData.DefaultSolution == ReviveSuggestion.STHA ? Frequency.M : FormData.UserFrequency;
    /// <summary>
    /// Static, so one validator instance is shared by every StepFour instance, and the static
    /// lambda in ValidationMethods can reach it.
    /// </summary>
    public static FluentValidator<ExpensesValidator> ExpensesValidation { get; set; } = new FluentValidator<ExpensesValidator>();
    /// <summary>
    /// Keyed by progress step; if ExpensesValidation is null the lambda returns true, so the
    /// LivingExpenses step passes.
    /// </summary>
    protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = new Dictionary<ProgressAppForm, Func<bool>>
    {
        { ProgressAppForm.LivingExpenses, () => ExpensesValidation?.Validate() ?? true }
    };
    private double AmountPerFrequencySurplusBudget
    {
        get
        {
            // Both branches receive BudgetFrequency, so an STHA surplus is always computed at
            // Frequency.M by the ZALVORO variant.
            return FormData.DefaultSolution != ReviveSuggestion.STHA
                ? FormData.AmountPerFrequencySurplusPersonal(BudgetFrequency)
                : FormData.AmountPerFrequencySurplusPersonalZALVORO(BudgetFrequency);
        }
    }
    protected override async Task OnInitializedAsync()
    {
        try
        {
            // Recalculates only when the stored weekly HEM is zero or negative, and finishes
            // before the base initialisation starts.
            if (FormData.WeeklyLivingCostHEM <= 0) await UpdateHEMCalculation();

            await base.OnInitializedAsync();
        }
        catch (Exception ex)
        {
            // The exception is logged and shown to the user but not rethrown, so initialisation
            // ends without failing the component.
            Services.Logger.LogError(ex, $"Your Budget OnInitializedAsync Error: ");
            await Services.App.DisplayMessage(ex);
        }
    }
    /// <summary>
    /// Each read builds a new yearly CombinedDebtRepayment from the current SecuredDebts; with the
    /// next two properties, every secured debt lands in exactly one group: mortgage, motor vehicle
    /// security, or everything else.
    /// </summary>
    private IRepeatingPayment MortgagePayments => new CombinedDebtRepayment(FormData.SecuredDebts.Where(d => d.NatureOfDebt == NatureOfDebt.HouseMortgage), Frequency.Y);
    private IRepeatingPayment CarPayments => new CombinedDebtRepayment(FormData.SecuredDebts.Where(d => d.NatureOfDebt == NatureOfDebt.MotorVehicleSecurity), Frequency.Y);
    private IRepeatingPayment OtherPaymentsToSecuredCreditors => new CombinedDebtRepayment(FormData.SecuredDebts.Where(d => d.NatureOfDebt != NatureOfDebt.HouseMortgage && d.NatureOfDebt != NatureOfDebt.MotorVehicleSecurity), Frequency.Y);
    /// <summary>
    /// Several income types share a name, such as RegularDistributionIncome and PartTimeJob. Types
    /// with no case, including PayFromWorkLevies, fall to IncomeNotSpecified.
    /// </summary>
    public static ReferenceName SetIncomeReferenceBoxName(IncomeModel income)
    {
        switch (income.IncomeDetailType)
        {
            case IncomeDetailType.FromGovernmentBenefits:
                return ReferenceName.CheckCentrelinkBenefits;
            case IncomeDetailType.ChildSupport:
                return ReferenceName.RequestSupportingDocuments;
            case IncomeDetailType.FromOtherSmallBusinessIncome:
                return ReferenceName.RequestSupportingDocuments;
            case IncomeDetailType.FromEmployment:
                return ReferenceName.VerifyWageOrSalaryAmounts;
            case IncomeDetailType.FromRegularSelfEmploymentIncome:
                return ReferenceName.ConfirmWageSlips;
            case IncomeDetailType.GovernmentBenefit:
                return ReferenceName.ConfirmPersonalIncome;
            case IncomeDetailType.ParentalMaintenance:
                return ReferenceName.ConfirmMaintenancePayments;
            case IncomeDetailType.RegularDistributionIncome:
                return ReferenceName.MostPeopleReceiveIncome;
            case IncomeDetailType.PartTimeJob:
                return ReferenceName.MostPeopleReceiveIncome;
            case IncomeDetailType.ParttimeFlexiSuper:
                return ReferenceName.ConfirmWageSlips;
            case IncomeDetailType.SuperRevert:
                return ReferenceName.AskClientConsequence;
            default:
                return ReferenceName.IncomeNotSpecified;
        }
    }
    /// <summary>
    /// Every branch returns SupportNotSpecified, so the result is the same for any SupportType.
    /// </summary>
    public static ReferenceName SetSupportReferenceBoxName(SupportModel income)
    {
        switch (income.SupportType)
        {
            case SupportType.DomesticSupport:
                return ReferenceName.SupportNotSpecified;
            case SupportType.ChildsSupport:
                return ReferenceName.SupportNotSpecified;
            default:
                return ReferenceName.SupportNotSpecified;
        }
    }
    /// <summary>
    /// Runs parallel to SetIncomeReferenceBoxName but covers a different set of cases:
    /// PayFromWorkLevies gets SetIncomeStep6 here while its name is IncomeNotSpecified. Unlisted
    /// types get SetIncomeStep9.
    /// </summary>
    public static ComplianceItem SetIncomeReferenceBoxItem(IncomeModel income)
    {
        switch (income.IncomeDetailType)
        {
            case IncomeDetailType.FromGovernmentBenefits:
                return ComplianceItem.SetIncomeStep1;
            case IncomeDetailType.ChildSupport:
                return ComplianceItem.SetIncomeStep2;
            case IncomeDetailType.PayFromWorkLevies:
                return ComplianceItem.SetIncomeStep6;
            case IncomeDetailType.FromEmployment:
                return ComplianceItem.SetIncomeStep11;
            case IncomeDetailType.FromRegularSelfEmploymentIncome:
                return ComplianceItem.SetIncomeStep5;
            case IncomeDetailType.GovernmentBenefit:
                return ComplianceItem.SetIncomeStep8;
            case IncomeDetailType.ParentalMaintenance:
                return ComplianceItem.SetIncomeStep10;
            case IncomeDetailType.RegularDistributionIncome:
                return ComplianceItem.SetIncomeStep3;
            case IncomeDetailType.PartTimeJob:
                return ComplianceItem.SetIncomeStep3;
            case IncomeDetailType.ParttimeFlexiSuper:
                return ComplianceItem.SetIncomeStep4;
            case IncomeDetailType.SuperRevert:
                return ComplianceItem.SetIncomeStep7;
            default:
                return ComplianceItem.SetIncomeStep9;
        }
    }
    /// <summary>
    /// DomesticSupport and ChildsSupport reuse the items of the first two income cases (Step1 and
    /// Step2); anything else gets Step9.
    /// </summary>
    public static ComplianceItem SetSupportReferenceBoxItem(SupportModel income)
    {
        switch (income.SupportType)
        {
            case SupportType.DomesticSupport:
                return ComplianceItem.SetIncomeStep1;
            case SupportType.ChildsSupport:
                return ComplianceItem.SetIncomeStep2;
            default:
                return ComplianceItem.SetIncomeStep9;
        }
    }
    /// <summary>
    /// Same case-to-step pattern as SetIncomeReferenceBoxItem, returning the spouse items instead;
    /// a change to one mapping is not carried to the other.
    /// </summary>
    public static ComplianceItem SetPartnerIncomeReferenceBoxItem(IncomeModel income)
    {
        switch (income.IncomeDetailType)
        {
            case IncomeDetailType.FromGovernmentBenefits:
                return ComplianceItem.SetSpouseIncomeStep1;
            case IncomeDetailType.ChildSupport:
                return ComplianceItem.SetSpouseIncomeStep2;
            case IncomeDetailType.PayFromWorkLevies:
                return ComplianceItem.SetSpouseIncomeStep6;
            case IncomeDetailType.FromEmployment:
                return ComplianceItem.SetSpouseIncomeStep11;
            case IncomeDetailType.FromRegularSelfEmploymentIncome:
                return ComplianceItem.SetSpouseIncomeStep5;
            case IncomeDetailType.GovernmentBenefit:
                return ComplianceItem.SetSpouseIncomeStep8;
            case IncomeDetailType.ParentalMaintenance:
                return ComplianceItem.SetSpouseIncomeStep10;
            case IncomeDetailType.RegularDistributionIncome:
                return ComplianceItem.SetSpouseIncomeStep3;
            case IncomeDetailType.PartTimeJob:
                return ComplianceItem.SetSpouseIncomeStep3;
            case IncomeDetailType.ParttimeFlexiSuper:
                return ComplianceItem.SetSpouseIncomeStep4;
            case IncomeDetailType.SuperRevert:
                return ComplianceItem.SetSpouseIncomeStep7;
            default:
                return ComplianceItem.SetSpouseIncomeStep9;
        }
    }
    /// <summary>
    /// Matches the exact text returned by Description(), so any change to that wording sends the
    /// expense to ReferenceName.None.
    /// </summary>
    public static ReferenceName SetExpenseReferenceBoxName(ExpenseModel expense)
    {
        switch (expense.Description())
        {
            case "Rates & Body Corporate":
                return ReferenceName.ConfirmNominatedRates;
            case "Child Support and Maintenance Payments":
                return ReferenceName.ConfirmExpenseChildSupport;
            case "Household Rental Goods":
                return ReferenceName.ConfirmContractRentalGoods;
            case "Car Payments to Secured Creditors":
                return ReferenceName.ConfirmRolloverControlloutcomes;
            case "Payments to secured creditors":
                return ReferenceName.ConfirmSecuredCreditorPayments;
            default:
                return ReferenceName.None;
        }
    }
    /// <summary>
    /// Only two descriptions are auto-filled. Every other expense comes back untouched; for the two
    /// filled ones, the same object is changed in place and returned.
    /// </summary>
    public static IRepeatingPayment AutoFillContingentExpense(ExpenseModel expense, AppFormDataModel formData)
    {
        switch (expense.Description())
        {
            case "Household Rental Goods":
                // Only unsecured debts flagged as contingent and of the listed natures count; the
                // fines case below also accepts StateDebtsPlan and StudyFee.
                return SetContingentDebtAmounts(expense, formData.UnsecuredDebts.Where(x => x.IsContingentDebt == true && x.NatureOfDebt == NatureOfDebt.RentalGoods).ToList());
            case "Payments to creditors not receiving dividend (including Fines/State Debts)":
                return SetContingentDebtAmounts(expense, formData.UnsecuredDebts.Where(x => x.IsContingentDebt == true && (x.NatureOfDebt == NatureOfDebt.Fines || x.NatureOfDebt == NatureOfDebt.StateDebtsPlan || x.NatureOfDebt == NatureOfDebt.StudyFee)).ToList());
            default:
                return expense;
        }
    }
    public static IRepeatingPayment SetContingentDebtAmounts(ExpenseModel expense, List<UnsecuredDebtsModel> contingentDebts)
    {
        // With no matching debts the amount is set to 0 and the expense's frequency is left as it
        // was.
        if (contingentDebts.Count > 0)
        {
            // The debt with the largest AmountOwing sets the frequency, and all matching debts are
            // totalled at it. For example, debts owing 500 and 2000 are summed at the 2000 debt's
            // RepaymentFrequency.
            var singleContingentDebt = contingentDebts.OrderByDescending(x => x.AmountOwing).FirstOrDefault();
            // Falls back to Frequency.Y when no repayment frequency is available.
            Frequency frequency = singleContingentDebt?.RepaymentFrequency ?? Frequency.Y;
            var amount = contingentDebts.RepaymentTotalByFrequency(frequency);
            expense.Amount = amount;
            expense.Frequency = frequency;

            return expense;
        }

        // Clears any earlier auto-filled amount so a stale figure is not kept once the contingent
        // debts are gone.
        expense.Amount = 0;

        return expense;
    }
}
