/*
 * Loads fee and threshold constants from the app form client, then derives the repayment figures
 * for a debt agreement and an informal agreement from the form's personal surplus and its
 * non-contingent unsecured debts plus shortfall. Each figure is a computed property that reads
 * FormData every time it is accessed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Client.Portal.Layouts;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepFiveSections;

public partial class CustomerSolutionReview : BaseApplicationFormPages
{
    private const int AgreementTermYearlyIA = 5;

    /// <summary>
    /// No validation methods are registered for this component.
    /// </summary>
    protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = [];

    protected override async Task OnInitializedAsync()
    {
        // The constants are copied before the base initialisation runs, so they are set before
        // that step.
        var c = await Services.AppFormClient.FetchInformalConstants();
        DARealisationCharge = c.DARealisationCharge;
        DAAdminFee = c.DAAdminFee;
        IncomeThreshold = c.IncomeThreshold;
        AssetThreshold = c.AssetThreshold;
        DebtThreshold = c.DebtThreshold;
        DSAdminFee = c.DSAdminFee;
        await base.OnInitializedAsync();
    }

    private IEnumerable<UnsecuredDebtsModel> UnsecuredDebts => FormData.UnsecuredDebts.ExcludeContingent();
    private double UnsecuredAmountOwingWithShortfall => UnsecuredDebts.TotalAmountOwing().AddShortfall(FormData);

    #region DATA
    /// <summary>
    /// A debt agreement commits 80% of the personal surplus per payment period.
    /// </summary>
    private double PaymentDA => FormData.AmountPerFrequencySurplusPersonal() * 0.8;
    private int NoOfPaymentsDA => FormData.GetAgreementNoPayments(ReviveSuggestion.DebtAgreement);
    private double TotalDebtorPaymentsDA => PaymentDA * NoOfPaymentsDA;
    /// <summary>
    /// The result is a fraction, not a percentage; fees are percentages. For example, payments of
    /// 10000 with fees totalling 15 give 8500, and against 17000 owing that is 0.5.
    /// </summary>
    private double DividendPercentageDA => UnsecuredAmountOwingWithShortfall == 0 ? 0 : TotalDebtorPaymentsDA * (1 - (DAAdminFee + DARealisationCharge) / 100) / UnsecuredAmountOwingWithShortfall;
    #endregion

    #region THRESHOLDS
    private double DARealisationCharge { get; set; }
    private double DAAdminFee { get; set; }
    private double IncomeThreshold { get; set; }
    private double AssetThreshold { get; set; }
    private double DebtThreshold { get; set; }
    #endregion


    #region DATA
    private double PaymentIA => FormData.AmountPerFrequencySurplusPersonal();
    /// <summary>
    /// Payments of 100 with a capped total of 4000 give 40 payments; a remainder rounds up to one
    /// extra payment.
    /// </summary>
    private int NoOfPaymentsIA => PaymentIA == 0 ? 0 : (int)Math.Ceiling(TotalDebtorPaymentsIA / PaymentIA);
    /// <summary>
    /// Caps the total at the amount owed, so the debtor never pays beyond what is owed.
    /// </summary>
    private double TotalDebtorPaymentsIA => Math.Min(PaymentIA * FormData.GetAgreementNoPayments(ReviveSuggestion.InformalAgreement), UnsecuredAmountOwingWithShortfall);
    /// <summary>
    /// Besides the percentage fee, 200 is deducted for each non-contingent unsecured debt.
    /// </summary>
    private double DividendPercentageIA => UnsecuredAmountOwingWithShortfall == 0 ? 0 : (TotalDebtorPaymentsIA * (1 - DSAdminFee / 100) - 200 * UnsecuredDebts.Count()) / UnsecuredAmountOwingWithShortfall;
    #endregion
    #region THRESHOLDS
    private double DSAdminFee { get; set; }
    #endregion
}
