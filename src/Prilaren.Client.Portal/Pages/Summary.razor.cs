/*
 * Account summary page that, on initialization, marks the first scheduled payment as next, builds
 * its due-date text and projects a payoff date from the remaining balance to decide whether to
 * raise an alert banner. It also schedules one-off extra payments: AddPayment prefills the amount
 * and opens the form, and SetupPayment confirms, submits, replaces the store's schedule, saves the
 * store to local storage and refreshes the list. IsDateDisabled limits which dates can be chosen.
 * The cascaded layout's IsBusy flag is set while initialization runs and cleared in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.Components.Page;
using Prilaren.Client.Portal.Layouts;
using Humanizer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using MudBlazor;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.Pages;

[Route("/summary")]
[Layout(typeof(MainLayoutRevised))]
[Authorize(Roles = "debtor,admin,tester")]
public partial class Summary : MainLayoutRevised
{
    [CascadingParameter]
    public MainLayoutRevised MainLayout { get; set; }
    
    public List<ScheduledPaymentDto> Payments { get; } = new();
    public string NextPaymentDisplay { get; private set; } = string.Empty;

    private bool AllowOneTimePayment { get; set; } = true;
    public decimal? AdditionalPaymentAmount { get; set; }
    public DateTime? AdditionalPaymentDate { get; set; }

    public bool ShowAlertBanner { get; private set; }
    public bool ShowAddPayment { get; set; }
    public bool ShowDocumentViewer { get; set; }

    protected override void OnInitialized()
    {
        Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.Summary));

        base.OnInitialized();
    }

    protected override async Task OnInitializedAsync()
    {
        MainLayout.IsBusy = true;

        try
        {
            var summary = Store.Summary;

            // Called before the schedule and summary values are read below.
            Store.DoAllCalculations();

            var scheduledPayments = Store.EziDebitSummary.ScheduledPayments;

            // The null-conditional count is false for a null list, so a missing schedule leaves
            // Payments empty and NextPaymentDisplay blank.
            if (scheduledPayments?.Count > 0)
            {
                // First() relies on the list already being in date order; SetupPayment sorts by
                // date before storing a new schedule.
                var nextPayment = scheduledPayments.First();

                nextPayment.IsNext = true;
                NextPaymentDisplay = $"Your next payment is due {nextPayment.PaymentDate.Humanize()}:\n({nextPayment.PaymentDate.ToLongDateString()})";

                Payments.AddRange(scheduledPayments);
            }

            // Projects the payoff date by stepping from now one installment per period until the
            // balance is gone. Example: balance 1000, installment 300, day frequency 14 gives 700,
            // 400, 100, -200, so four steps and a target 56 days ahead.
            var targetDate = DateTime.UtcNow;
            var redeemableAmount = summary.BalanceRemaining;

            var dayFrequency = summary.PaymentFrequency.GetDayFrequency();

            // With a zero or negative installment the loops below would never end; using the whole
            // balance ends them after one step.
            if (redeemableAmount > 0 && summary.PaymentFrequencyAmount <= 0)
            {
                summary.PaymentFrequencyAmount = redeemableAmount;
            }

            // Monthly schedules step by calendar months rather than a fixed day count.
            if (summary.PaymentFrequency == Frequency.M)
            {
                while (redeemableAmount > 0)
                {
                    redeemableAmount -= summary.PaymentFrequencyAmount;
                    targetDate = targetDate.AddMonths(1);
                }
            }
            else
            {
                while (redeemableAmount > 0)
                {
                    redeemableAmount -= summary.PaymentFrequencyAmount;
                    targetDate = targetDate.AddDays(dayFrequency);
                }
            }

            // The banner is raised only when the projection runs past the planned completion date
            // by six or more months as MonthDiffDelphi counts them; otherwise it stays false.
            if (summary.DateToComplete < targetDate)
            {
                ShowAlertBanner = summary.DateToComplete.MonthDiffDelphi(targetDate) >= 6;
            }

        }
        catch (Exception err)
        {
            Services.Logger.LogError(err, "Summary OnIntializedAsync Error: ");
            await Services.App.DisplayMessage(err);
        }

        finally
        {
            MainLayout.IsBusy = false;
        }
    }

    protected override Task OnAfterRenderAsync(bool firstRender)
    {
        return Task.CompletedTask;
    }

    public async Task AdjustPayment()
    {
        // The analytics event below is sent whether or not the user accepts and is taken to the
        // account page.
        if (await Services.App.AskYesNoQuestion("Do you want to change your payment amount?","If you wish to update your repayment amount, please contact your Customer Success Manager.\nTheir details are on the Account page.", "Go to Account Page", string.Empty, false, false))
        {
            await Services.App.NavigateToPageAsync("account");
        }

        await Services.SendGAEvent(ReviveEvents.RequestPaymentUpdate);
    }

    public Task AddPayment()
    {
        // The extra payment starts at the regular installment amount, and StateHasChanged requests
        // a re-render so the form appears.
        AdditionalPaymentAmount = Store.Summary.PaymentFrequencyAmount;
        ShowAddPayment = true;

        StateHasChanged();

        return Task.CompletedTask;
    }

    public async Task SetupPayment()
    {
        // Re-entry guard: a call made while another is pending returns at once, and the finally
        // resets the flag on every later exit, including exceptions.
        if (!AllowOneTimePayment)
        {
            return;
        }

        AllowOneTimePayment = false;

        try
        {
            // Each pattern both checks for a value and unwraps the nullable; if either is missing
            // the throw is caught below and shown as a message.
            if (AdditionalPaymentAmount is not { } amount || AdditionalPaymentDate is not { } date)
            {
                throw new ReviveException("Please ensure you have entered amount and date");
            }

            // Only the date part is sent, dropping any time of day from the picker value.
            var oneTimePayment = new SingleScheduledPaymentDto
            {
                PaymentAmount = amount,
                PaymentDate = date.Date,
                EziDebitSummary = Store.EziDebitSummary
            };

            bool confirmationDialogActivate = true;

            if (await Services.App.AskYesNoQuestion("Please Confirm", $"Do you want to schedule an additional payment of {oneTimePayment.PaymentAmount.ToStringCurrency()} on the {oneTimePayment.PaymentDate.ToString("dd/MM/yyyy")}?", "Yes", "No", false, false))
            {
                if (!confirmationDialogActivate)
                {
                    return;
                }

                confirmationDialogActivate = false;

                var paymentSummary = await Services.AccountClient.Setup1TimePayment(oneTimePayment, new CallContext());
                await Services.App.DisplayMessage($"Additional payment of {oneTimePayment.PaymentAmount.ToStringCurrency()} was successfully scheduled for {oneTimePayment.PaymentDate:dd/MM/yyyy}", OkayLevel.OK);
                ShowAddPayment = false;

                // The server's schedule replaces the store's, sorted by date and cut to the first
                // twelve, so First() below is the earliest payment.
                Store.EziDebitSummary.ScheduledPayments = paymentSummary.ScheduledPayments.OrderBy(x => x.PaymentDate).Take(12).ToList();

                // Saved after the replacement so the stored copy holds the new schedule.
                await Services.Users.UpdateStoreToLocalStorage();

                // If the refreshed list is empty, Payments and NextPaymentDisplay keep their
                // previous contents.
                if (Store.EziDebitSummary.ScheduledPayments?.Count > 0)
                {
                    var nextPayment = Store.EziDebitSummary.ScheduledPayments.First();

                    nextPayment.IsNext = true;
                    NextPaymentDisplay = $"Your next payment is due {nextPayment.PaymentDate.Humanize()}:\n({nextPayment.PaymentDate.ToLongDateString()})";

                    Payments.Clear();
                    Payments.AddRange(Store.EziDebitSummary.ScheduledPayments);

                    StateHasChanged();
                }
            }
        }
        catch (Exception err)
        {
            await Services.App.DisplayMessage(err);
        }
        finally
        {
            AllowOneTimePayment = true;
        }
    }

    /// <summary>
    /// Returns true for dates to block. Because the test is Hour above 12, today is still allowed
    /// at 12:59 UTC and blocked from 13:00.
    /// </summary>
    public bool IsDateDisabled(DateTime date)
    {
        // 1. No same-day dates after midday (UTC)
        if (DateTime.UtcNow.Hour > 12 && date.Date == DateTime.UtcNow.Date)
        {
            return true;
        }

        // 2. Only 3 months in advance
        if (date > DateTime.UtcNow.AddMonths(3))
        {
            return true;
        }

        // 3. No weekend dates
        if (date.DayOfWeek is System.DayOfWeek.Sunday or System.DayOfWeek.Saturday)
        {
            // The warning is raised each time a weekend date is checked, and its task is not
            // awaited.
            Services.App.DisplayMessage("Date cannot be on the weekend.", OkayLevel.Warning);
            return true;
        }

        return false;
    }
}
