/*
 * Base class for the pages inside the application form. It forwards the busy flag, the call dialog
 * and progress updates to the enclosing ApplicationFormLayout, which it receives as a cascading
 * parameter. It saves form data and progress to the server, then resets the progress list and
 * persists the store locally. It also requests solution calculations, which replace the form data.
 * It decides compliance from folder status, role and the default solution.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Models;
using Prilaren.Client.Services;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;

namespace Prilaren.Client.Portal.Layouts
{
    public abstract class BaseApplicationForm : BaseApplicationFormLayout
    {
        /// <summary>
        /// Must be cascaded by ApplicationFormLayout; the delegating members below dereference it
        /// directly.
        /// </summary>
        [CascadingParameter]
        public ApplicationFormLayout FormLayout { get; set; }

        public override bool IsBusy
        {
            get => FormLayout.IsBusy;
            set => FormLayout.IsBusy = value;
        }

        public override Task OpenCallDialog()
        {
            return FormLayout.OpenCallDialog();
        }

        /// <summary>
        /// Default has no flags set; derived pages override this to report their own.
        /// </summary>
        public virtual bool CheckFlag(ProgressAppForm flagId)
        {
            return false;
        }

        public virtual void UpdateApplicationFormData()
        {
            // Starts the save without awaiting it; any exception goes only to the log.
            MvvmHelpers.Utils.SafeFireAndForget(UpdateApplicationFormDataAsync(), ex =>
            {
                Services.Logger.LogError(ex, "Update Application Form Background.");
            });
        }

        public virtual async Task UpdateApplicationFormDataAsync()
        {
            var apiResponse = await Services.AppFormClient.UpdateApplicationFormOFE(new UpdateApplicationFormDto
            {
                ApplicationFormData = FormData,
                ProgressTracker = FormProgress
            });
            // Server messages are shown to admins only; other users get no feedback here.
            if (apiResponse.Message is not null && IsAdmin)
            {
                await Services.App.DisplayMessage(apiResponse.Message);
            }
            // Progress is rebuilt before the store is persisted, so local storage receives the
            // reset list.
            ClearFormProgressIsUpdated();
            await Services.Users.UpdateStoreToLocalStorage();
        }

        /// <summary>
        /// Builds the progress list anew from ApplicationFormExtensions.ApplicationFormProgress,
        /// copying over only completion flags that are true. Any other per-section state reverts to
        /// the values in that source list. For example, if YourDetails is complete, the new list
        /// marks it complete and leaves the rest as the source defines them.
        /// </summary>
        public void ClearFormProgressIsUpdated()
        {
            var originalProgress = ApplicationFormExtensions.ApplicationFormProgress;
            foreach (var progress in FormProgress)
            {
                if (progress.IsCompleted)
                {
                    var update = originalProgress.FirstOrDefault(x => x.Id == progress.Id);
                    if (update != null) update.IsCompleted = progress.IsCompleted;
                }
            }
            FormProgress = originalProgress;

            StateHasChanged();
        }

        /// <summary>
        /// True only when three conditions all hold: the folder is in one of the four listed
        /// statuses, the user is an admin, and the default solution is a debt or informal
        /// agreement.
        /// </summary>
        public bool IsCompliance()
        {
            return (Store.CurrentFolderStatus switch
            {
                Progress.UserAccepted => true,
                Progress.AdminLoggedIn => true,
                Progress.OnlineFormComplete => true,
                Progress.OnlineFormSubmit => true,
                _ => false,
            }) && IsAdmin && (FormData.DefaultSolution == ReviveSuggestion.DebtAgreement || FormData.DefaultSolution == ReviveSuggestion.InformalAgreement);
        }

        [SuppressMessage("Resource", "DSP0505:Service disposable objects before losing scope", Justification = "<Pending>")]
        protected async Task TriggerCalc()
        {
            // The server's result replaces FormData entirely.
            var model = await Services.AppFormClient.GetSolutionCalcs(FormData);
            FormData = model;
            var isAdmin = Services.JwtStore.GetCurrentUser().IsInRole("admin");
            if (isAdmin)
            {
                List<ReviveSuggestion> solutionLabels =
                [
                    ReviveSuggestion.DebtAgreement,
                    ReviveSuggestion.InformalAgreement,
                    ReviveSuggestion.DebtAgreement,
                    ReviveSuggestion.Bankruptcy
                ];
                // count indexes solutionLabels, so at most four labels are added.
                var count = 0;
                var stringBuilder = new StringBuilder();
                foreach (var item in Store.FormData.CalculationDescriptions)
                {
                    // A label goes in front of each "Check 1:" line. For example, descriptions
                    // ["Check 1: a", "x", "Check 1: b"] print label 0, "Check 1: a", "x", label 1,
                    // "Check 1: b".
                    if (item.Contains("Check 1:") && count < solutionLabels.Count)
                    {
                        stringBuilder.AppendLine(solutionLabels[count].GetDescription());
                        count++;
                    }
                    stringBuilder.AppendLine(item);
                }
                Console.WriteLine(stringBuilder);
            }


        }

        public override void UpdateFormProgress(ProgressAppForm id)
        {
            FormLayout.UpdateFormProgress(id);
        }
    }
}
