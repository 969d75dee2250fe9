/*
 * Renders a verification tick for an application form and cycles its compliance status when the
 * current user holds the "cst" or "dwa" role. The displayed status comes from the tick itself, or
 * from the ticks its compliance item depends on, read from the cascaded application's shared
 * VerificationTicks list. On a change, the new status is validated against the form, sent to the
 * compliance client, and then mirrored into that shared list along with an added note. Every
 * successful path ends by asking the application to re-render.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.Linq.Expressions;

namespace Prilaren.Client.Portal.Components.Verification
{
    public partial class VerificationTick : MudComponentBase
    {
        #region Injected Properties

        /// <summary>
        /// Supplies the current user, the compliance client, script navigation and message display
        /// used by the update paths.
        /// </summary>
        [Inject]
        private AllServices Services { get; set; } = null!;

        #endregion

        #region Cascading Params

        /// <summary>
        /// Shared state for all ticks on the form: the tick list that is read and mutated, and the
        /// form data passed to IsRequired.
        /// </summary>
        [CascadingParameter]
        private Application ApplicationFormSource { get; set; } = null!;

        [CascadingParameter]
        private EditContext EditContext { get; set; } = null!;

        #endregion

        #region Parameters

        [Parameter]
        public IComplianceVerification? Value { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// When true, the tick acts as a header: its status is aggregated from dependent ticks and
        /// a click updates the whole group.
        /// </summary>
        [Parameter]
        public bool Parent { get; set; }

        [Parameter]
        public bool MenuItem { get; set; }

        /// <summary>
        /// When set, this takes priority over Value and Parent in CurrentStatus, aggregating
        /// dependents of every listed item across all linked entities.
        /// </summary>
        [Parameter]
        public List<ComplianceItem>? VerificationTickGrouping { get; set; }

        /// <summary>
        /// Field expression whose validators run before a single tick is moved off Pending.
        /// </summary>
        [Parameter]
        [Category("Validation")]
        public Expression<Func<object>>? For { get; set; }

        #endregion

        /// <summary>
        /// Three modes: grouping aggregates over dependents of all listed items, a parent Value
        /// aggregates over its own dependents limited to its LinkedEntityId, and a plain Value
        /// returns its own status. With nothing set the tick shows Pending.
        /// </summary>
        private VerificationStatus CurrentStatus()
        {
            if (VerificationTickGrouping != null)
            {
                // Create a list of all Verification Ticks that are part of the same group
                var dependentComplianceItems = VerificationTickGrouping.SelectMany(GetDependentComplianceItems);

                // Only ticks that IsRequired reports as required for the current form data take
                // part in the aggregate.
                return ApplicationFormSource.VerificationTicks
                    .Where(x => dependentComplianceItems.Contains(x.ItemName) && x.IsRequired(ApplicationFormSource.FormData))
                    .GetHighestVerificationStatus();
            }

            if (Value != null)
            {
                if (Parent)
                {
                    var dependentComplianceItems = GetDependentComplianceItems(Value.ItemName);

                    // Matching LinkedEntityId keeps ticks of the same item belonging to other
                    // linked entities out of this header's result.
                    return ApplicationFormSource.VerificationTicks
                        .Where(x => dependentComplianceItems.Contains(x.ItemName) && x.LinkedEntityId == Value.LinkedEntityId && x.IsRequired(ApplicationFormSource.FormData))
                        .GetHighestVerificationStatus();
                }

                return Value.Status;
            }

            return VerificationStatus.Pending;
        }

        /// <summary>
        /// Collects the header's dependencies into a set so the Contains checks in CurrentStatus
        /// match by item name.
        /// </summary>
        private static HashSet<ComplianceItem> GetDependentComplianceItems(ComplianceItem verificationGroup)
        {
            var dependentComplianceItems = new HashSet<ComplianceItem>();

            foreach (var item in verificationGroup.GetVerificationTickHeaderDependencies())
                dependentComplianceItems.Add(item);

            return dependentComplianceItems;
        }

        /// <summary>
        /// Does nothing when the tick is Disabled or has no Value; a parent tick routes to the
        /// group update, any other tick to the single update.
        /// </summary>
        private Task TriggerUpdate()
        {
            if (Disabled)
                return Task.CompletedTask;

            var user = Services.JwtStore.GetCurrentUser();

            if (Value != null)
            {
                if (Parent)
                {
                    return UpdateVerificationTickStatuses(Value, user);
                }

                return UpdateVerificationTickStatus(Value, user);
            }

            return Task.CompletedTask;
        }

        private async Task UpdateVerificationTickStatus(IComplianceVerification verificationTick, System.Security.Claims.ClaimsPrincipal? user)
        {
            try
            {
                // For a tick with no grouping this equals verificationTick.Status, so a user
                // without either role, whose status comes back unchanged, returns early and sends
                // nothing.
                var currentStatus = CurrentStatus();
                var updateStatus = UpdateVerificationStatus(verificationTick.Status, user);

                if (currentStatus == updateStatus) return;

                // Only a move to Verified or Approved needs the field to be valid; returning to
                // Pending is always allowed.
                if (updateStatus != VerificationStatus.Pending)
                {
                    var isValuesValid = ValidateAssociatedField();

                    if (isValuesValid == false)
                    {
                        // Yields briefly after validation before the script navigation to the
                        // error runs.
                        await Task.Delay(10);
                        await Services.Javascript.ErrorNavigation();
                        return;
                    }
                }

                var request = new ComplianceVerificationDto
                {
                    ItemName = verificationTick.ItemName,
                    LinkedEntityId = verificationTick.LinkedEntityId,
                    Status = updateStatus
                };

                // The local status changes only after this call completes; if it throws, the catch
                // shows a message and the tick keeps its old status.
                _ = await Services.ComplianceClient.SetVerificationStatus(request);
                verificationTick.Status = updateStatus;
                // Resetting to Pending adds no note.
                if (updateStatus == VerificationStatus.Pending)
                {
                    ApplicationFormSource.NotifyStateHasChanged();
                    return;
                }

                // Updating database notes and updating local notes
                var response = await Services.ComplianceClient.AddVerificationComplianceNotesAsync(request);
                // With no note targets returned, the view is still refreshed because the status
                // already changed locally.
                if (response?.Items == null || response.Items.Count == 0)
                {
                    ApplicationFormSource.NotifyStateHasChanged();
                    return;
                }

                AddComplianceNotesLocally(response.Items, verificationTick.LinkedEntityId, updateStatus, user);
                ApplicationFormSource.NotifyStateHasChanged();
            }
            catch (Grpc.Core.RpcException e)
            {
                // The error detail is matched as text: invalid-operation and not-authorized
                // failures are shown to the user as warnings, and any other RPC failure gets the
                // generic error.
                if (e.Status.Detail.Contains(nameof(InvalidOperationException)) || e.Status.Detail.Contains("NotAuthorizedException"))
                {
                    await Services.App.DisplayMessage(e, null, OkayLevel.Warning);
                }
                else
                {
                    await Services.App.DisplayMessage("Unexpected error, please notify the development team.", OkayLevel.Error);
                }
            }
            catch (Exception)
            {
                await Services.App.DisplayMessage("Unexpected error, please notify the development team.", OkayLevel.Error);
            }
        }

        private async Task UpdateVerificationTickStatuses(IComplianceVerification verificationGroup, System.Security.Claims.ClaimsPrincipal? user)
        {
            try
            {
                var currentStatus = CurrentStatus();
                // The next status is derived from the aggregate, not from the header's own status.
                // For example, if dependents aggregate to Verified and a "dwa" user clicks, the
                // whole group is set to Approved.
                var updateStatus = UpdateVerificationStatus(currentStatus, user);

                if (currentStatus == updateStatus) return;

                if (updateStatus != VerificationStatus.Pending)
                {
                    var isValuesValid = ValidateAssociatedSection();

                    if (isValuesValid == false)
                    {
                        await Task.Delay(10);
                        await Services.Javascript.ErrorNavigation();
                        return;
                    }
                }

                var request = new ComplianceVerificationDto
                {
                    ItemName = verificationGroup.ItemName,
                    LinkedEntityId = verificationGroup.LinkedEntityId,
                    Status = updateStatus
                };

                // Updating database ticks and updating local ticks - as ticks can update asynchronously with notes
                var verificationResponse = await Services.ComplianceClient.SetVerificationStatuses(request);
                // An empty result means the server updated no ticks, which this code reports as an
                // unsaved form.
                if (verificationResponse?.Items == null || verificationResponse.Items.Count == 0)
                {
                    await Services.App.DisplayMessage("Cannot set all compliance checks until the application form is saved. (To save data click \"Next Step\")", OkayLevel.Warning);
                    return;
                }

                UpdateVerificationTicksLocally(verificationResponse.Items, verificationGroup.LinkedEntityId, updateStatus);

                // Recomputing after the local update catches a partial update: if any required
                // dependent was not among the returned items, the aggregate differs from the
                // target and the same warning is shown, but notes are still added.
                var postLocalStatus = CurrentStatus();
                if (postLocalStatus != updateStatus)
                {
                    await Services.App.DisplayMessage("Cannot set all compliance checks until the application form is saved. (To save data click \"Next Step\")", OkayLevel.Warning);
                }

                if (updateStatus == VerificationStatus.Pending)
                {
                    ApplicationFormSource.NotifyStateHasChanged();
                    return;
                }

                // Updating database notes and updating local notes
                var response = await Services.ComplianceClient.AddVerificationGroupComplianceNotesAsync(request);
                if (response?.Items == null || response.Items.Count == 0)
                {
                    ApplicationFormSource.NotifyStateHasChanged();
                    return;
                }

                AddComplianceNotesLocally(response.Items, verificationGroup.LinkedEntityId, updateStatus, user);
                ApplicationFormSource.NotifyStateHasChanged();
            }
            catch (Grpc.Core.RpcException e)
            {
                if (e.Status.Detail.Contains(nameof(InvalidOperationException)) || e.Status.Detail.Contains("NotAuthorizedException"))
                {
                    await Services.App.DisplayMessage(e, null, OkayLevel.Warning);
                }
                else
                {
                    await Services.App.DisplayMessage("Unexpected error, please notify the development team.", OkayLevel.Error);
                }
            }
            catch (Exception)
            {
                await Services.App.DisplayMessage("Unexpected error, please notify the development team.", OkayLevel.Error);
            }
        }

        /// <summary>
        /// Only ticks whose name is in the returned set and whose LinkedEntityId equals id change.
        /// A null id matches only ticks with a null id.
        /// </summary>
        private void UpdateVerificationTicksLocally(HashSet<ComplianceItem> complianceTicksToUpdate, Guid? id, VerificationStatus status)
        {
            foreach (var tick in ApplicationFormSource.VerificationTicks)
            {
                if (complianceTicksToUpdate.Contains(tick.ItemName) && tick.LinkedEntityId == id)
                {
                    tick.Status = status;
                }
            }
        }

        private void AddComplianceNotesLocally(HashSet<ComplianceItem> complianceNotesToAdd, Guid? id, VerificationStatus status, System.Security.Claims.ClaimsPrincipal? user)
        {
            // Notes made by a user with no identity name are attributed to the fixed fallback.
            string adminName = user?.Identity?.Name ?? "Unknown Admin";

            foreach (var tick in ApplicationFormSource.VerificationTicks)
            {
                if (complianceNotesToAdd.Contains(tick.ItemName) && tick.LinkedEntityId == id)
                {
                    // Adds one note per matching tick, with empty text and the current UTC time,
                    // mirroring what the server recorded.
                    tick.Notes.Add(new ComplianceNoteDto
                    {
                        MadeBy = adminName,
                        Status = status,
                        Text = string.Empty,
                        DateTimeUtc = DateTime.UtcNow
                    });
                }
            }
        }

        /// <summary>
        /// A null user, or one with neither role, gets the status back unchanged. A user with "dwa"
        /// is treated as "dwa" even if they also hold "cst". For "cst", Pending and Verified toggle
        /// and Approved stays. For "dwa", Pending and Verified go to Approved and Approved goes
        /// back to Pending.
        /// </summary>
        private static VerificationStatus UpdateVerificationStatus(VerificationStatus status, System.Security.Claims.ClaimsPrincipal? user)
        {
            if (user == null || !user.IsInRole("cst") && !user.IsInRole("dwa"))
            {
                return status;
            }

            var isDWA = user.IsInRole("dwa");
            var updatedStatus = status switch
            {
                VerificationStatus.Pending => isDWA ? VerificationStatus.Approved : VerificationStatus.Verified,
                VerificationStatus.Verified => isDWA ? VerificationStatus.Approved : VerificationStatus.Pending,
                VerificationStatus.Approved => isDWA ? VerificationStatus.Pending : VerificationStatus.Approved,
            };

            return updatedStatus;
        }

        /// <summary>
        /// Verified and Approved share the check icon and differ only in CSS class; any other value
        /// falls back to the Pending look.
        /// </summary>
        private string GetIconClass()
        {
            var icon = CurrentStatus() switch
            {
                VerificationStatus.Pending => "fa-solid fa-circle-xmark unconfirmed",
                VerificationStatus.Verified => "fa-solid fa-circle-check confirmed",
                VerificationStatus.Approved => "fa-solid fa-circle-check verified",
                _ => "fa-solid fa-circle-xmark unconfirmed",
            };

            return icon;
        }

        /// <summary>
        /// Validates the whole cascaded EditContext, used before a group update; with no
        /// EditContext it passes.
        /// </summary>
        private bool ValidateAssociatedSection()
        {
            return EditContext?.Validate() ?? true;
        }

        private bool ValidateAssociatedField()
        {
            // Notifies a change to this field so its validators run, then reads the validation
            // messages recorded for it. With no field or no EditContext it passes.
            if (For == null || EditContext == null)
                return true;

            // FieldIdentifier.Create resolves the model and property that the For expression
            // points at.
            EditContext.NotifyFieldChanged(FieldIdentifier.Create(For));
            return EditContext.IsValid(For);
        }
    }
}
