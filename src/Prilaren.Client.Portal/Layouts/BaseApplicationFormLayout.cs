/*
 * Supplies shared state and behaviour for application form layouts. Form data and progress are
 * read from and written to the user store on the injected services, so every derived layout works
 * on the same store objects. A section is visible when it is required and either completed or at
 * most one step past the last completed required section. Progress changes replace the stored list
 * and re-render only when some item is flagged as updated. Navigation either scrolls to a card or
 * falls back to the progress page.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.Services;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using System.Text.Json;

namespace Prilaren.Client.Portal.Layouts;

public abstract class BaseApplicationFormLayout : ComponentBase, IDisposable
{
    [Inject] public AllServices Services { get; set; }
    [Inject] public IWebAssemblyHostEnvironment Environment { get; set; }
    #region Common Properties
    public bool IsAdmin => Services.JwtStore.GetCurrentUser().IsInRole("admin");
    public bool CanEdit
    {
        get
        {
            if (FormData.IsSubmit)
            {
                // After submission only admins can edit, and only while a dairy-farm default
                // solution has no plan commencement date, or while the store is pre-active with no
                // compliance review decision yet (null).
                return IsAdmin && ((FormData.DefaultSolution == Abstractions.ReviveSuggestion.DairyFarm && Store.Plan?.CommencementDate == null) || (Store.IsPreActive && Store.ComplianceReviewApproved == null));
            }
            return true;
        }
    }

    public virtual bool IsBusy { get; set; }

    public ReviveDataStoreDto Store => Services.Users.Store;

    protected bool IsCallPanelOpen { get; set; }

    #endregion

    #region Common Methods

    public static async Task ExecuteWithMinimumDelayAsync(Func<Task> functionToExecute, int minimumDelayInMilliseconds)
    {
        var stopwatch = Stopwatch.StartNew();
        await functionToExecute();
        var elapsedMilliseconds = stopwatch.ElapsedMilliseconds;
        // The delay is whatever remains of the minimum. For example, a 300 ms minimum with a 120
        // ms call waits 180 ms more, while a 500 ms call waits 0.
        await Task.Delay((int)Math.Max(0, minimumDelayInMilliseconds - elapsedMilliseconds));
    }

    public void NotifyStateHasChanged() => StateHasChanged();

    public virtual List<ProgressModel> FormProgress
    {
        // Falls back to the default progress list when the store has none; the getter does not
        // write that fallback back to the store.
        get => Store.AppFormProgress ?? ApplicationFormExtensions.ApplicationFormProgress;
        set
        {
            Store.AppFormProgress = value;
        }
    }

    public virtual AppFormDataModel FormData
    {
        get => Store.FormData;
        set
        {
            Store.FormData = value;
        }
    }

    protected bool CheckIsRequired(ProgressAppForm id)
    {
        var required = id.CheckIsRequired(FormData);
        if (required)
        {
            // A required section stays required only for admins, while editing is allowed, or for
            // the three listed sections; anything else is treated as not required and hidden.
            required = IsAdmin || CanEdit || id switch
            {
                ProgressAppForm.SaveableDebts => true,
                ProgressAppForm.GovernmentDebt => true,
                ProgressAppForm.HomeOwnership => true,
                _ => false
            };
        }
        return required;
    }

    protected bool CheckIsCompleted(ProgressAppForm id) => id.IsCompleted(FormProgress);

    public bool IsVisible(ProgressAppForm id)
    {
        if (!CheckIsRequired(id))
            return false;
        if (CheckIsCompleted(id))
            return true;

        // For example, with required sections A, B, C and D where only B is completed,
        // lastCompleted is 1. C (index 2) then shows and D (index 3) does not. With nothing
        // completed, lastCompleted is -1, so only the first section shows.
        var progress = FormProgress.Where(x => CheckIsRequired(x.Id)).ToList();
        var lastCompleted = progress.FindLastIndex(x => x.IsCompleted);
        var index = progress.FindIndex(x => x.Id == id);

        return index <= lastCompleted + 1;
    }

    public bool IsVisibleProgress(ProgressAppForm progressId, bool? next = null)
        => progressId.IsVisibleProgress(FormProgress, FormData, next) is not null && (!FormData.IsSubmit || IsAdmin);

    public async Task ScrollTo(ProgressAppForm progressId, bool? next = null)
    {
        try
        {
            if (IsVisibleProgress(progressId, next))
            {
                await Task.Delay(10);
                await Services.Javascript.NavigateToCard(progressId.ToString(), next);
            }
            else if (IsVisibleProgress(progressId) && progressId == ProgressAppForm.HomeOwnership && next == true)
            {
                // When moving forward from home ownership has no visible next card, the user is
                // sent to the progress page instead.
                await Services.App.NavigateToPageAsync("progress");
            }
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "Main Layout Error");
            // Logs the error and rethrows it so callers still see the failure, unlike
            // OpenCallDialog, which only logs.
            throw;
        }
    }

    public virtual Task OpenCallDialog()
    {
        try
        {
            IsCallPanelOpen = true;
            StateHasChanged();
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "Application Call Dialogue");
        }
        return Task.CompletedTask;
    }

    public virtual void UpdateFormProgress(ProgressAppForm id)
    {
        try
        {
            var progress = id.UpdateFormProgress(FormProgress, FormData);
            // The store and the view are left untouched unless some item reports a change.
            if (progress.Any(x => x.IsUpdated))
            {
                FormProgress = progress;
                StateHasChanged();
            }
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "Update Form Progress Item Error");
            throw;
        }
    }

    /// <summary>
    /// Empty hook that subclasses override to release their own resources; the public Dispose calls
    /// it with true.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion
}
