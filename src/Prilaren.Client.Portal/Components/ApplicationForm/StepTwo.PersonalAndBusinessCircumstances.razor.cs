/*
 * Handles the Yes/No toggles for five step-two circumstances, where other circumstance sections
 * can name a circumstance as a contributing factor. Selecting only sets the flag. Deselecting is
 * refused with a warning when HasOneOrLessCircumstancesSelected returns true. Otherwise the
 * handler finds the selected sections that reference the circumstance and asks for confirmation
 * only if there are any. It then resets the circumstance's model, clears its flag and every
 * cross-reference flag, and passes the circumstance plus the referencing forms to
 * ManualProgressUpdate. Each path except the refused one ends with
 * ApplicationFormSource.NotifyStateHasChanged so the rest of the form re-renders.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Portal.Layouts;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class StepTwo : BaseApplicationFormPages
{
    #region Relationship Breakdown

    /// <summary>
    /// Relationship breakdown has the widest reach of the five handlers: nine other sections can
    /// reference it.
    /// </summary>
    public async Task UpdateIsRelationshipBreakdown(bool value)
    {
        // Only deselection needs guarding; the else branch just records the selection.
        if (!value)
        {
            // Check Restricted
            if (HasOneOrLessCircumstancesSelected())
            {
                // Returning here skips NotifyStateHasChanged, so FormData.IsRelationshipBreakdown
                // keeps its current value.
                await Services.App.DisplayMessage(RestrictedRemoveMessage, Prilaren.Client.Models.OkayLevel.Warning);
                return;
            }

            // Get Values to Check
            var referenceList = new Dictionary<Func<bool>, ProgressAppForm>()
            {
                { () => FormData.IsLivingCostsIncreased && FormData.LivingCostsIncreased.IsRelationshipBreakdown, ProgressAppForm.LivingCostsIncreased },
                { () => FormData.IsIncomeReduction && (FormData.IncomeReduction.IsRelationshipBreakdown || FormData.IncomeReduction.IsRelationshipBreakdownReason), ProgressAppForm.IncomeReduction },
                { () => FormData.IsLostSecondJob && FormData.LostSecondJob.IsRelationshipBreakdown, ProgressAppForm.LostSecondJob },
                { () => FormData.IsOverCommitment && FormData.Overcommitment.IsRelationshipBreakdown, ProgressAppForm.Overcommitment },
                { () => FormData.IsUnexpectedExpenses && FormData.UnexpectedExpenses.IsRelationshipBreakdown, ProgressAppForm.UnexpectedExpenses },
                { () => FormData.IsLostFamilyMember && FormData.LostFamilyMember.IsRelationshipBreakdown, ProgressAppForm.LostFamilyMember },
                { () => FormData.IsBusinessChallenges && FormData.BusinessChallenges.IsRelationshipBreakdown, ProgressAppForm.BusinessChallenges },
                { () => FormData.IsAddiction && FormData.Addiction.IsRelationshipBreakdown, ProgressAppForm.Addiction },
                { () => FormData.IsIncarceration && FormData.Incarceration.IsRelationshipBreakdown, ProgressAppForm.Incarceration }
            };

            // Check for Matches
            var references = new List<ProgressAppForm>();
            // Each lambda reads FormData at this moment. A section is reported only if it is
            // itself selected and carries the link, so links left in deselected sections do not
            // show up in the prompt.
            foreach (var entry in referenceList)
            {
                // IncomeReduction matches on either of its two flags. For example,
                // IsIncomeReduction true, IsRelationshipBreakdown false and
                // IsRelationshipBreakdownReason true still adds IncomeReduction.
                if (entry.Key())
                    references.Add(entry.Value);
            }

            // Prompt User with how to remove selection
            var proceed = true;
            // With no references, proceed stays true and the removal happens without any prompt.
            if (references.Count > 0)
            {
                // The question lists the description of each referencing form, taken from the enum
                // through GetDescription.
                var messageReferences = references.Select(x => x.GetDescription()).ToList();
                // A "No" answer leaves all data and flags as they were, but state is still
                // notified below.
                proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.RelationshipBreakdown.GetDescription(), messageReferences), "Yes", "No");
            }

            // If true, remove all selected items in list above
            if (proceed)
            {
                // A new model instance discards every answer entered in the relationship breakdown
                // section.
                FormData.RelationshipBreakdown = new RelationshipBreakdownModel();
                FormData.IsRelationshipBreakdown = false;
                // These links are cleared in all nine sections, including unselected ones that
                // were not in references, so no section keeps a pointer to the removed
                // circumstance.
                FormData.LivingCostsIncreased.IsRelationshipBreakdown = false;
                FormData.IncomeReduction.IsRelationshipBreakdown = false;
                // IncomeReduction has a second flag that was also counted as a reference above, so
                // both must be cleared.
                FormData.IncomeReduction.IsRelationshipBreakdownReason = false;
                FormData.LostSecondJob.IsRelationshipBreakdown = false;
                FormData.Overcommitment.IsRelationshipBreakdown = false;
                FormData.UnexpectedExpenses.IsRelationshipBreakdown = false;
                FormData.LostFamilyMember.IsRelationshipBreakdown = false;
                FormData.BusinessChallenges.IsRelationshipBreakdown = false;
                FormData.Addiction.IsRelationshipBreakdown = false;
                FormData.Incarceration.IsRelationshipBreakdown = false;

                // FormType Reset for Relationship Breakdown contributing factor
                var resetForms = new List<ProgressAppForm> { ProgressAppForm.RelationshipBreakdown };
                // Concat is lazy and is only enumerated inside ManualProgressUpdate. For example,
                // if IncomeReduction and Addiction referenced this circumstance, the sequence is
                // RelationshipBreakdown, IncomeReduction, Addiction.
                var formsToReset = resetForms.Concat(references);

                // Update Progress
                ManualProgressUpdate(formsToReset);
            }
        }
        else
        {
            // Only reached when value is true; no reference check is needed because selecting adds
            // nothing to clean up.
            FormData.IsRelationshipBreakdown = value;
        }

        // Update State
        ApplicationFormSource.NotifyStateHasChanged();
    }
    #endregion

    #region Business Challenges

    /// <summary>
    /// Follows the same guard, prompt and clear sequence as relationship breakdown. Here only
    /// income reduction, over-commitment and unexpected expenses can reference business challenges.
    /// </summary>
    public async Task UpdateIsBusinessChallenges(bool value)
    {
        // Deselection path; selection is handled by the else branch.
        if (!value)
        {
            // Check Restricted
            if (HasOneOrLessCircumstancesSelected())
            {
                // Leaving early without notifying keeps the toggle selected in the UI.
                await Services.App.DisplayMessage(RestrictedRemoveMessage, Prilaren.Client.Models.OkayLevel.Warning);
                return;
            }

            // Get Values to Check
            var referenceList = new Dictionary<Func<bool>, ProgressAppForm>()
            {
                { () => FormData.IsIncomeReduction && FormData.IncomeReduction.IsBusinessChallenges, ProgressAppForm.IncomeReduction },
                { () => FormData.IsOverCommitment && FormData.Overcommitment.IsBusinessChallenges, ProgressAppForm.Overcommitment },
                { () => FormData.IsUnexpectedExpenses && FormData.UnexpectedExpenses.IsBusinessChallenges, ProgressAppForm.UnexpectedExpenses }
            };

            // Check for Matches
            var references = new List<ProgressAppForm>();
            // A section is listed only when both its own selection flag and its
            // business-challenges link are true.
            foreach (var entry in referenceList)
            {
                if (entry.Key())
                    references.Add(entry.Value);
            }

            // Prompt User with how to remove selection
            var proceed = true;
            // The user is prompted only when at least one other section would lose its link.
            if (references.Count > 0)
            {
                var messageReferences = references.Select(x => x.GetDescription()).ToList();
                // Declining keeps the business challenges selection and all of its links intact.
                proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.BusinessChallenges.GetDescription(), messageReferences), "Yes", "No");
            }

            // If true, remove all selected items in list above
            if (proceed)
            {
                // The section's data is held in a BusinessFailureModel, so resetting uses that
                // type.
                FormData.BusinessChallenges = new BusinessFailureModel();
                FormData.IsBusinessChallenges = false;
                // The links are cleared whether or not the referencing sections are currently
                // selected.
                FormData.IncomeReduction.IsBusinessChallenges = false;
                FormData.Overcommitment.IsBusinessChallenges = false;
                FormData.UnexpectedExpenses.IsBusinessChallenges = false;

                // FormType Reset for Business Challenges contributing factor
                var resetForms = new List<ProgressAppForm> { ProgressAppForm.BusinessChallenges };
                // The business challenges form always comes first, followed by the referencing
                // forms in the order they matched.
                var formsToReset = resetForms.Concat(references);

                // Update Progress
                ManualProgressUpdate(formsToReset);
            }
        }
        else
        {
            // value is always true here.
            FormData.IsBusinessChallenges = value;
        }

        // Update State
        ApplicationFormSource.NotifyStateHasChanged();
    }

    #endregion

    #region Natural Disaster

    /// <summary>
    /// Four sections can reference a natural disaster, including business challenges, which itself
    /// can be removed by its own handler.
    /// </summary>
    public async Task UpdateIsNaturalDisaster(bool value)
    {
        // Deselection path; selection is handled by the else branch.
        if (!value)
        {
            // Check Restricted
            if (HasOneOrLessCircumstancesSelected())
            {
                // The early return leaves both the flag and the NaturalDisaster model untouched.
                await Services.App.DisplayMessage(RestrictedRemoveMessage, Prilaren.Client.Models.OkayLevel.Warning);
                return;
            }

            // Get Values to Check
            var referenceList = new Dictionary<Func<bool>, ProgressAppForm>()
            {
                { () => FormData.IsIncomeReduction && FormData.IncomeReduction.IsNaturalDisaster, ProgressAppForm.IncomeReduction },
                { () => FormData.IsOverCommitment && FormData.Overcommitment.IsNaturalDisaster, ProgressAppForm.Overcommitment },
                { () => FormData.IsUnexpectedExpenses && FormData.UnexpectedExpenses.IsNaturalDisaster, ProgressAppForm.UnexpectedExpenses },
                { () => FormData.IsBusinessChallenges && FormData.BusinessChallenges.IsNaturalDisaster, ProgressAppForm.BusinessChallenges }
            };

            // Check for Matches
            var references = new List<ProgressAppForm>();
            // Business challenges counts as a reference only while IsBusinessChallenges is true,
            // even if its IsNaturalDisaster flag is set.
            foreach (var entry in referenceList)
            {
                if (entry.Key())
                    references.Add(entry.Value);
            }

            // Prompt User with how to remove selection
            var proceed = true;
            // With an empty reference list the natural disaster data is cleared without
            // confirmation.
            if (references.Count > 0)
            {
                var messageReferences = references.Select(x => x.GetDescription()).ToList();
                // The prompt names natural disaster as the item being removed and lists each
                // referencing form.
                proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.NaturalDisaster.GetDescription(), messageReferences), "Yes", "No");
            }

            // If true, remove all selected items in list above
            if (proceed)
            {
                // Replacing the model drops any natural disaster answers already entered.
                FormData.NaturalDisaster = new NaturalDisasterModel();
                FormData.IsNaturalDisaster = false;
                FormData.IncomeReduction.IsNaturalDisaster = false;
                FormData.Overcommitment.IsNaturalDisaster = false;
                FormData.UnexpectedExpenses.IsNaturalDisaster = false;
                // This clears the link in business challenges even when that section is not
                // selected.
                FormData.BusinessChallenges.IsNaturalDisaster = false;

                // FormType Reset for Natural Disaster contributing factor
                var resetForms = new List<ProgressAppForm> { ProgressAppForm.NaturalDisaster };
                // Only forms that were reported to the user are reset, besides natural disaster
                // itself.
                var formsToReset = resetForms.Concat(references);

                // Update Progress
                ManualProgressUpdate(formsToReset);
            }
        }
        else
        {
            // value is always true here.
            FormData.IsNaturalDisaster = value;
        }

        // Update State
        ApplicationFormSource.NotifyStateHasChanged();
    }

    #endregion

    #region Addiction

    /// <summary>
    /// Addiction has the smallest reference set here: only over-commitment and business challenges
    /// can link to it.
    /// </summary>
    public async Task UpdateIsAddiction(bool value)
    {
        // Deselection path; selection is handled by the else branch.
        if (!value)
        {
            // Check Restricted
            if (HasOneOrLessCircumstancesSelected())
            {
                // When removal is refused, the user sees the shared restricted-removal warning.
                await Services.App.DisplayMessage(RestrictedRemoveMessage, Prilaren.Client.Models.OkayLevel.Warning);
                return;
            }

            // Get Values to Check
            var referenceList = new Dictionary<Func<bool>, ProgressAppForm>()
            {
                { () => FormData.IsOverCommitment && FormData.Overcommitment.IsAddiction, ProgressAppForm.Overcommitment },
                { () => FormData.IsBusinessChallenges && FormData.BusinessChallenges.IsAddiction, ProgressAppForm.BusinessChallenges }
            };

            // Check for Matches
            var references = new List<ProgressAppForm>();
            // At most two forms can be collected here, one for each dictionary entry.
            foreach (var entry in referenceList)
            {
                if (entry.Key())
                    references.Add(entry.Value);
            }

            // Prompt User with how to remove selection
            var proceed = true;
            // The user is asked to confirm only when one or both of these sections are selected
            // and linked.
            if (references.Count > 0)
            {
                var messageReferences = references.Select(x => x.GetDescription()).ToList();
                // A "No" answer skips all resets, and the handler falls through to the state
                // notification.
                proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.Addiction.GetDescription(), messageReferences), "Yes", "No");
            }

            // If true, remove all selected items in list above
            if (proceed)
            {
                // The section's data is held in an AddictionsModel, so resetting uses that type.
                FormData.Addiction = new AddictionsModel();
                FormData.IsAddiction = false;
                FormData.Overcommitment.IsAddiction = false;
                // The links in both sections are cleared unconditionally, matching the pattern of
                // the other handlers.
                FormData.BusinessChallenges.IsAddiction = false;

                // FormType Reset for Addiction contributing factor
                var resetForms = new List<ProgressAppForm> { ProgressAppForm.Addiction };
                // The sequence holds Addiction plus up to two referencing forms.
                var formsToReset = resetForms.Concat(references);

                // Update Progress
                ManualProgressUpdate(formsToReset);
            }
        }
        else
        {
            // value is always true here.
            FormData.IsAddiction = value;
        }

        // Update State
        ApplicationFormSource.NotifyStateHasChanged();
    }
    #endregion

    #region Incarcerated

    /// <summary>
    /// Income reduction, over-commitment and business challenges are the three sections that can
    /// reference incarceration.
    /// </summary>
    public async Task UpdateIsIncarceration(bool value)
    {
        // Deselection path; selection is handled by the else branch.
        if (!value)
        {
            // Check Restricted
            if (HasOneOrLessCircumstancesSelected())
            {
                // The return happens before any data changes, so refusing removal is side-effect
                // free apart from the message.
                await Services.App.DisplayMessage(RestrictedRemoveMessage, Prilaren.Client.Models.OkayLevel.Warning);
                return;
            }

            // Get Values to Check
            var referenceList = new Dictionary<Func<bool>, ProgressAppForm>()
            {
                { () => FormData.IsIncomeReduction && FormData.IncomeReduction.IsIncarceration, ProgressAppForm.IncomeReduction },
                { () => FormData.IsOverCommitment && FormData.Overcommitment.IsIncarceration, ProgressAppForm.Overcommitment },
                { () => FormData.IsBusinessChallenges && FormData.BusinessChallenges.IsIncarceration, ProgressAppForm.BusinessChallenges }
            };

            // Check for Matches
            var references = new List<ProgressAppForm>();
            // Each referencing form is added at most once, because each dictionary entry maps to a
            // different form.
            foreach (var entry in referenceList)
            {
                if (entry.Key())
                    references.Add(entry.Value);
            }

            // Prompt User with how to remove selection
            var proceed = true;
            // A prompt appears only when at least one form matched.
            if (references.Count > 0)
            {
                var messageReferences = references.Select(x => x.GetDescription()).ToList();
                // The prompt text is built from the incarceration description and the matched form
                // descriptions.
                proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.Incarceration.GetDescription(), messageReferences), "Yes", "No");
            }

            // If true, remove all selected items in list above
            if (proceed)
            {
                // The section's data is held in an IncarceratedModel, so resetting uses that type.
                FormData.Incarceration = new IncarceratedModel();
                FormData.IsIncarceration = false;
                FormData.IncomeReduction.IsIncarceration = false;
                FormData.Overcommitment.IsIncarceration = false;
                // All three incarceration links are cleared, even in sections that did not match
                // above.
                FormData.BusinessChallenges.IsIncarceration = false;

                // FormType Reset for Incarceration contributing factor
                var resetForms = new List<ProgressAppForm> { ProgressAppForm.Incarceration };
                // Incarceration is reset along with whichever of the three forms matched.
                var formsToReset = resetForms.Concat(references);

                // Update Progress
                ManualProgressUpdate(formsToReset);
            }
        }
        else
        {
            // value is always true here.
            FormData.IsIncarceration = value;
        }

        // Update State
        ApplicationFormSource.NotifyStateHasChanged();
    }

    #endregion

}
