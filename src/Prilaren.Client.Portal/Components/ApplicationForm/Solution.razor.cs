/*
 * Code-behind for the solution step of the application form. On initialisation it works out total
 * repayments and savings for ReviveSuggestion.DebtAgreement and
 * ReviveSuggestion.InformalAgreement. Each saving is measured against a simulated 15% interest
 * payoff of the total unsecured debt. When a solution is chosen, Submit validates the form and may
 * send the user back to an earlier section through AdjustSolution. Otherwise it records the
 * choice, saves progress and form data, loads next-step data, updates folder statuses and
 * navigates to the progress page. The cascading StepFive supplies an overlay that is opened during
 * submission and closed in the finally block.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Layouts;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class Solution
{
    /// <summary>
    /// Starts empty, so no validators are registered in this file.
    /// </summary>
    protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = new();

    [CascadingParameter]
    public StepFive StepFive { get; set; }

    private Frequency? BaseAffordableFrequency { get; set; }
    /// <summary>
    /// Falls back to the user's own frequency until ChangeAffordableFrequency sets
    /// BaseAffordableFrequency.
    /// </summary>
    private Frequency AffordableFrequency => BaseAffordableFrequency ?? FormData.UserFrequency;
    private bool ShowComparison { get; set; } = false;
    private double DATotalRepayments { get; set; }
    private double DATotalSavings { get; set; }
    private double IATotalRepayments { get; set; }
    private double IATotalSavings { get; set; }
    private bool IsActive
    {
        get
        {
            // True only when the default is STHA and at least one stored envelope has
            // IsQueenStreet set; a null envelope list gives false.
            if (FormData.DefaultSolution.Equals(ReviveSuggestion.STHA))
                return Store.AnnatureEnvelopes?.Any(x => x.IsQueenStreet) ?? false;

            return false;
        }
    }

    protected override void OnInitialized()
    {
        // Both calculations run once, so the DA and IA totals are not recomputed if form data
        // changes after the component initialises.
        DACalculations();
        IACalculations();

        Console.WriteLine("[Calcs] Weekly Affordable Payment: " + Store.FormData.AffordablePayment
            + "\n[Calcs] Weekly Surplus: " + Store.FormData.AmountPerFrequencySurplusPersonalDMP(Frequency.W)
            + "\nWeekly HEM Expenses: " + FormData.AmountPerFrequencyEstimatedExpensesPersonal(Frequency.W)
            + "\nWeekly Actual Expenses: " + FormData.Expenses.AmountPerFrequencyPersonal(FormData, Frequency.W));
    }

    private async Task Submit(ReviveSuggestion solution)
    {
        // Set before the try so the finally block always clears it, whichever path returns.
        IsBusy = true;
        try
        {
            // Read-only forms skip validation and go straight to the solution checks.
            if (CanEdit)
            {
                if (!await ApplicationFormSource.ValidateAllComponents())
                {
                    await Task.Delay(10);
                    await Services.Javascript.ErrorNavigation();
                    return;
                }
            }

            // Moving away from an STHA default does not submit; the user is sent back to the
            // Solutions section to fill in more details.
            if (solution != ReviveSuggestion.STHA && Store.FormData.DefaultSolution == ReviveSuggestion.STHA)
            {
                await AdjustSolution(solution, ProgressAppForm.Solutions);
                return;
            }

            if (solution == ReviveSuggestion.STHA)
            {
                // STHA needs an account number on every unsecured debt other than the one
                // ExcludeReviveCreditor removes; one missing number sends the user to
                // UnsecuredDebts.
                if (FormData.UnsecuredDebts.ExcludeReviveCreditor().Any(x => String.IsNullOrEmpty(x.AccountNumber)))
                {
                    await AdjustSolution(solution, ProgressAppForm.UnsecuredDebts);
                    return;
                }
            }

            FormData.SelectedSolution = solution;
            FormLayout.NotifyStateHasChanged();

            // Any exception from here on is shown through DisplayMessage and skips the later
            // steps, so navigation to "progress" happens only if every step succeeds.
            await StepFive.ToggleOverlay();

            UpdateFormProgress(ProgressAppForm.Solutions);
            await SetApplicationFormPageNo(ProgressAppForm.Solutions);

            await UpdateApplicationFormDataAsync();
            await PrepareNextStep();
            UpdateFolderStatuses();

            await Services.Users.UpdateStoreToLocalStorage();
            await Services.App.NavigateToPageAsync("progress");
        }
        catch (Exception ex)
        {
            await Services.App.DisplayMessage(ex);
        }
        finally
        {
            IsBusy = false;

            // Checking ShowOverlay keeps early returns, where the overlay was never opened, from
            // toggling it open.
            if(StepFive.ShowOverlay)
                await StepFive.ToggleOverlay();
        }
    }

    /// <summary>
    /// Cancelling the question leaves everything unchanged; confirming scrolls to the section and
    /// then changes the selected solution and creditors before anything is saved.
    /// </summary>
    private async Task AdjustSolution(ReviveSuggestion solution, ProgressAppForm navigateTo)
    {
        var messageStr = "To match this debt solution to your unique needs,"
            + " we just need a few more details from you."
            + " We will take you back to fill in the missing information in the Application form.";

        if (!await Services.App.AskYesNoQuestion("Additional Information", messageStr, "Okay!", "Cancel"))
            return;

        await ScrollTo(navigateTo);
        UpdateSolution(solution);
    }

    private void UpdateSolution(ReviveSuggestion solution)
    {
        // Rebuilds the unsecured creditors for the chosen solution from both creditor registers
        // held by ApplicationFormSource.
        Abstractions.Constants.ApplicationForm.ApplicationFormExtensions.UpdateUnsecuredCreditorsBasedOnSolution(FormData, solution, ApplicationFormSource.DaCreditorsRegister, ApplicationFormSource.InformalCreditorsRegister);

        FormData.SelectedSolution = solution;
        FormLayout.NotifyStateHasChanged();
    }

    private async Task PrepareNextStep()
    {
        // Branches on the default solution, not on the solution just selected.
        if(FormData.DefaultSolution == ReviveSuggestion.Bankruptcy)
            Store.BankruptcyForm = await Services.AppFormClient.GetBankruptcyForm();
        else
            Store.Files = await Services.AppFormClient.GetUploadDocuments();
    }

    private void UpdateFolderStatuses()
    {
        var folderStatuses = Store.Contact?.FolderStatuses;

        if (folderStatuses is null)
            return;
        
        // If the temporary hardship plan is the default solution, add it to the folder statuses
        if (Store.FormData.DefaultSolution == ReviveSuggestion.STHA)
        {
            // The presence check stops repeated submissions from inserting a second hardship plan
            // entry.
            if(!folderStatuses.Any(x => x.Progress == Progress.TemporaryHardshipPlan))
            {
                StatusDto hardshipPlanStatus = new() { Progress = Progress.TemporaryHardshipPlan, State = Abstractions.Dtos.State.Upcoming };
                // The hardship plan status goes in just before the creditor proposal. If that entry
                // is missing, FindIndex returns -1 and Insert throws.
                var index = folderStatuses.FindIndex(x => x.Progress == Progress.CreditorProposalSubmission);
                folderStatuses.Insert(index, hardshipPlanStatus);
            }
        }
        
        // Update the solution status
        var solutionStatus = folderStatuses.FirstOrDefault(x => x.Progress == Progress.ApplicationInProgress);

        // If the application stage is already complete, it is left alone, along with its timestamp
        // and the upload stage's state, so submitting again does not change them.
        if (solutionStatus is null || solutionStatus.State == Abstractions.Dtos.State.Past)
            return;

        solutionStatus.State = Abstractions.Dtos.State.Past;
        // Local time is recorded, not UTC.
        solutionStatus.When = DateTime.Now;

        // Update Progress state to In Progress
        var progressStatus = folderStatuses.FirstOrDefault(x => x.Progress == Progress.UploadingDocuments);

        // Reached only when the application stage has just moved to Past, so the upload stage is
        // promoted once.
        if (progressStatus is not null)
            progressStatus.State = Abstractions.Dtos.State.Current;
    }

    public void DACalculations()
    {
        var monthlyAffordablePayment = FormData.AmountPerFrequencyAffordablePaymentDMP(ReviveSuggestion.DebtAgreement, Frequency.M);
        var numberOfPayments = FormData.GetAgreementNoPayments(ReviveSuggestion.DebtAgreement, Frequency.M);
        // The payoff baseline uses the InformalAgreement affordable payment, so DA and IA savings
        // are measured against the same figure.
        var estimatedPayment = CalculateTotalExtraPayments(Store.FormData.UnsecuredDebts.TotalAmountOwing(), FormData.AmountPerFrequencyAffordablePaymentDMP(ReviveSuggestion.InformalAgreement, Frequency.M));
        
        // For example, a monthly payment of 400 over 60 payments gives total repayments of 24000.
        DATotalRepayments = monthlyAffordablePayment * numberOfPayments;
        DATotalSavings = estimatedPayment - DATotalRepayments;

        Console.WriteLine("Do Nothing Estimated Payment: " + estimatedPayment);
        Console.WriteLine("DA Monthly Affordable Payment: " + monthlyAffordablePayment);
        Console.WriteLine("DA Monthly Affordable Payment: " + numberOfPayments);
        Console.WriteLine("DA Total Repayments: " + DATotalRepayments);
        Console.WriteLine("DA Total Savings: " + DATotalSavings);
    }
    
    public void IACalculations()
    {
        var monthlyAffordablePayment = FormData.AmountPerFrequencyAffordablePaymentDMP(ReviveSuggestion.InformalAgreement, Frequency.M);
        var numberOfPayments = FormData.GetAgreementNoPayments(ReviveSuggestion.InformalAgreement, Frequency.M);
        var estimatedPayment = CalculateTotalExtraPayments(Store.FormData.UnsecuredDebts.TotalAmountOwing(), monthlyAffordablePayment);
        
        IATotalRepayments = monthlyAffordablePayment * numberOfPayments;
        IATotalSavings = estimatedPayment - IATotalRepayments;

        Console.WriteLine("IA Monthly Affordable Payment: " + monthlyAffordablePayment);
        Console.WriteLine("IA No. Payments: " + numberOfPayments);
        Console.WriteLine("IA Total Repayments: " + IATotalRepayments);
        Console.WriteLine("IA Total Savings: " + IATotalSavings);        
    }

    /// <summary>
    /// Simulates monthly compounding at 15% a year (0.0125 a month), paying monthlyPayment each
    /// month and the remaining balance in the final month. For example, a debt of 1000 and a
    /// payment of 600 give 1012.5, pay 600, then 412.5 plus 5.15625 is paid in full, a total of
    /// 1017.65625. A debt of zero or less returns 0.
    /// </summary>
    private static double CalculateTotalExtraPayments(double currentDebt, double monthlyPayment)
    {
        double annualInterest = 0.15;
        double monthlyInterest = annualInterest / 12;

        double totalExtraPayments = 0;
        int maximumNumberOfLoops = 84;
        int numberOfLoops = 0;

        while (currentDebt > 0)
        {
            var interestAmount = (currentDebt * monthlyInterest);
            currentDebt += interestAmount;

            if (currentDebt <= monthlyPayment)
            {
                totalExtraPayments += currentDebt;
                currentDebt = 0;
            }
            else
            {
                currentDebt -= monthlyPayment;
                totalExtraPayments += monthlyPayment;
            }

            numberOfLoops += 1;

            // Within the first 84 months the loop always continues, even when the payment cannot
            // cover the interest.
            if (numberOfLoops < maximumNumberOfLoops)
                continue;

            // After 84 months it continues only while the payment exceeds that month's interest,
            // which was taken on the balance before interest was added. Otherwise it stops and
            // returns only the payments made so far, so a payment of zero returns 0 after 84
            // loops.
            if (monthlyPayment > interestAmount)
                continue;

            break;
        }

        return totalExtraPayments;
    }

    

    private string GetDARepaymentTime()
    {
        // Homeowners get the longer term.
        if(!FormData.IsHomeOwner)
            return "3 years";

        return "5 years";
    }

    private Task ChangeAffordableFrequency()
    {
        // Cycles F to M to W to F. Any other value leaves BaseAffordableFrequency as it was; if
        // that is null, the fallback stays in place and the button has no effect.
        BaseAffordableFrequency = AffordableFrequency switch
        {
            Frequency.F => Frequency.M,
            Frequency.M => Frequency.W,
            Frequency.W => Frequency.F,
            _ => BaseAffordableFrequency
        };
        return Task.CompletedTask;
    }

    private void ToggleComparison()
    {
        ShowComparison = !ShowComparison;
    }

    private double CalcRepaymentSavings(ReviveSuggestion solution)
    {
        // Annual repayments of the current debts and the solution's annual affordable payment are
        // both converted to the displayed frequency. A positive result means the solution costs
        // less per period.
        var currentRepayments = FormData.UnsecuredDebts.TotalByFrequency(x => x.RepaymentTotalByFrequency(Frequency.Y), AffordableFrequency);
        var solutionRepayments = FormData.AnnualAffordablePaymentDMP(solution).TotalByFrequency(AffordableFrequency);
        return currentRepayments - solutionRepayments;
    }
}
