/*
 * Handles ticking and unticking individual hardship circumstances on the second application-form
 * step, and keeps the cross-reference flags between circumstance sections consistent in the shared
 * FormData. Each Update method given false first refuses the removal when
 * HasOneOrLessCircumstancesSelected reports true. Otherwise it collects every other selected
 * section whose own flag points at the circumstance being removed, and asks the user to confirm
 * when any exist. On agreement it resets the removed section's model, clears its selection flag,
 * clears the matching flag on the related sections, and passes the affected sections to
 * ManualProgressUpdate. Given true, a method only sets the selection flag, and every path except
 * the refused removal ends by notifying ApplicationFormSource.
 */
using Microsoft.AspNetCore.Components;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Models;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Extensions;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class StepTwo : BaseApplicationFormPages
{
    #region Methods

    /// <summary>
    /// Bound to the partner-lost-employment toggle; value is the new checkbox state, so false means
    /// the user is trying to remove this circumstance.
    /// </summary>
    public async Task UpdateIsPartnerLostEmployment(bool value)
    {
        if (!value)
        {
            // Removing the last remaining circumstance is blocked, so the step can never be left
            // with none selected.
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.Warning);
                // Returning here skips NotifyStateHasChanged, so FormData is left exactly as it
                // was and the toggle re-renders from the unchanged IsPartnerLostEmployment flag.
                return;
            }
            else
            {
                // Each key is a lambda that reads FormData only when invoked in the loop below, so
                // the check sees current values. Every lambda is a distinct delegate, so Add never
                // sees a duplicate key.
                Dictionary<Func<bool>, ProgressAppForm> dataToCheck = new Dictionary<Func<bool>, ProgressAppForm>();

                // The section's selection flag is tested before its inner flag, so a leftover flag
                // inside a section the user has not selected does not count as a reference.
                dataToCheck.Add(() => FormData.IsIncomeReduction
                    && FormData.IncomeReduction.IsPartnerLostEmployment, ProgressAppForm.IncomeReduction);
                dataToCheck.Add(() => FormData.IsOverCommitment
                    && FormData.Overcommitment.IsPartnerLostEmployment, ProgressAppForm.Overcommitment);
                dataToCheck.Add(() => FormData.IsMedicalCircumstances 
                    && FormData.MedicalCircumstances.IsPartnerLostEmployment, ProgressAppForm.MedicalCircumstances);
                dataToCheck.Add(() => FormData.IsBirthOfChild
                    && FormData.BirthOfChild.IsPartnerLostEmployment, ProgressAppForm.BirthOfChild);
                dataToCheck.Add(() => FormData.IsLostFamilyMember
                    && FormData.LostFamilyMember.IsPartnerLostEmployment, ProgressAppForm.LostFamilyMember);
                dataToCheck.Add(() => FormData.IsNaturalDisaster
                    && FormData.NaturalDisaster.IsPartnerLostEmployment, ProgressAppForm.NaturalDisaster);
                List<ProgressAppForm> references = new List<ProgressAppForm>();

                // Builds the list of sections that currently point at this circumstance; it stays
                // empty when none do.
                foreach (var item in dataToCheck)
                {
                    if (item.Key())
                    {
                        references.Add(item.Value);
                    }
                }

                // Defaults to true so that, with no referencing sections, the removal goes ahead
                // without a confirmation prompt.
                bool proceed = true;

                if (references.Count > 0)
                {
                    List<string> referenceNames = references.Select(x => x.GetDescription()).ToList();

                    // The prompt names the circumstance being removed and the referencing
                    // sections; if the answer is not accepted, proceed is false and FormData is
                    // left untouched, though the form is still notified below.
                    proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.PartnerLostEmployment.GetDescription(), referenceNames), "Yes", "No");
                }

                if (proceed)
                {
                    // Replacing the model with a new instance discards everything entered for this
                    // circumstance, so re-ticking it later starts from an empty model.
                    FormData.PartnerLostEmployment = new Abstractions.AppFormModels.LostEmploymentModel();
                    FormData.IsPartnerLostEmployment = false;

                    // These flags are cleared on every listed section, selected or not, so no
                    // section keeps pointing at the circumstance that no longer exists.
                    FormData.IncomeReduction.IsPartnerLostEmployment = false;
                    FormData.Overcommitment.IsPartnerLostEmployment = false;
                    FormData.MedicalCircumstances.IsPartnerLostEmployment = false;
                    FormData.BirthOfChild.IsPartnerLostEmployment = false;
                    FormData.LostFamilyMember.IsPartnerLostEmployment = false;
                    FormData.NaturalDisaster.IsPartnerLostEmployment = false;

                    // The progress list leads with ProgressAppForm.LostEmployment, followed by the
                    // referencing sections in the order they were collected.
                    IEnumerable<ProgressAppForm> forms = 
                        new List<ProgressAppForm>() { ProgressAppForm.LostEmployment }.Concat(references);
                    ManualProgressUpdate(forms);
                }
            }
        }
        else
        {
            // Ticking needs no checks and leaves the existing model in place.
            FormData.IsPartnerLostEmployment = true;
        }

        // Runs on both the tick path and the completed or declined removal path so the rest of the
        // form reflects the updated FormData.
        ApplicationFormSource.NotifyStateHasChanged();
    }

    /// <summary>
    /// Same flow as the partner toggle, for overcommitment, checking the seven sections that can
    /// carry an IsOvercommitment flag.
    /// </summary>
    public async Task UpdateIsOvercommitment(bool value)
    {
        if (!value)
        {
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.Warning);
                return;
            }
            else
            {
                // Example: with MedicalCircumstances and BirthOfChild both selected and both
                // holding IsOvercommitment true, references becomes those two, the user is asked
                // once, and on agreement forms becomes Overcommitment followed by those two.
                Dictionary<Func<bool>, ProgressAppForm> dataToCheck = new Dictionary<Func<bool>, ProgressAppForm>();

                dataToCheck.Add(() => FormData.IsMedicalCircumstances
                    && FormData.MedicalCircumstances.IsOvercommitment, ProgressAppForm.MedicalCircumstances);
                dataToCheck.Add(() => FormData.IsBirthOfChild
                    && FormData.BirthOfChild.IsOvercommitment, ProgressAppForm.BirthOfChild);
                dataToCheck.Add(() => FormData.IsLostFamilyMember
                    && FormData.LostFamilyMember.IsOvercommitment, ProgressAppForm.LostFamilyMember);
                dataToCheck.Add(() => FormData.IsBusinessChallenges
                    && FormData.BusinessChallenges.IsOvercommitment, ProgressAppForm.BusinessChallenges);
                dataToCheck.Add(() => FormData.IsNaturalDisaster
                    && FormData.NaturalDisaster.IsOvercommitment, ProgressAppForm.NaturalDisaster);
                dataToCheck.Add(() => FormData.IsAddiction
                    && FormData.Addiction.IsOvercommitment, ProgressAppForm.Addiction);
                dataToCheck.Add(() => FormData.IsIncarceration
                    && FormData.Incarceration.IsOvercommitment, ProgressAppForm.Incarceration);
                List<ProgressAppForm> references = new List<ProgressAppForm>();

                foreach (var item in dataToCheck)
                {
                    if (item.Key())
                    {
                        references.Add(item.Value);
                    }
                }

                // No referencing section means the removal proceeds silently.
                bool proceed = true;

                if (references.Count > 0)
                {
                    List<string> referenceNames = references.Select(x => x.GetDescription()).ToList();

                    // The confirmation text is built from the Overcommitment description plus the
                    // descriptions of the referencing sections.
                    proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.Overcommitment.GetDescription(), referenceNames), "Yes", "No");
                }

                if (proceed)
                {
                    // A new OvercommitmentModel replaces the old one, discarding any detail
                    // entered for this circumstance.
                    FormData.Overcommitment = new Abstractions.AppFormModels.OvercommitmentModel();
                    FormData.IsOverCommitment = false;

                    // Clears the overcommitment link in each related section, including sections
                    // not currently selected.
                    FormData.MedicalCircumstances.IsOvercommitment = false;
                    FormData.BirthOfChild.IsOvercommitment = false;
                    FormData.LostFamilyMember.IsOvercommitment = false;
                    FormData.BusinessChallenges.IsOvercommitment = false;
                    FormData.NaturalDisaster.IsOvercommitment = false;
                    FormData.Addiction.IsOvercommitment = false;
                    FormData.Incarceration.IsOvercommitment = false;

                    // Unlike the partner toggle, the leading progress entry here is the
                    // circumstance being removed.
                    IEnumerable<ProgressAppForm> forms =
                       new List<ProgressAppForm>() { ProgressAppForm.Overcommitment }.Concat(references);
                    ManualProgressUpdate(forms);
                }
            }
        }
        else
        {
            // Selecting overcommitment only sets the flag; its model is whatever was last
            // assigned.
            FormData.IsOverCommitment = true;
        }

        ApplicationFormSource.NotifyStateHasChanged();
    }

    /// <summary>
    /// Removal handler for unexpected expenses; six sections can point at it through their
    /// IsUnexpectedExpenses flag.
    /// </summary>
    public async Task UpdateIsUnexpectedExpenses(bool value)
    {
        if (!value)
        {
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.Warning);
                return;
            }
            else
            {
                // References are gathered only from sections that are selected and have their
                // IsUnexpectedExpenses flag set.
                Dictionary<Func<bool>, ProgressAppForm> dataToCheck = new Dictionary<Func<bool>, ProgressAppForm>();

                dataToCheck.Add(() => FormData.IsOverCommitment
                    && FormData.Overcommitment.IsUnexpectedExpenses, ProgressAppForm.Overcommitment);
                dataToCheck.Add(() => FormData.IsBirthOfChild
                    && FormData.BirthOfChild.IsUnexpectedExpenses, ProgressAppForm.BirthOfChild);
                dataToCheck.Add(() => FormData.IsLostFamilyMember
                    && FormData.LostFamilyMember.IsUnexpectedExpenses, ProgressAppForm.LostFamilyMember);
                dataToCheck.Add(() => FormData.IsBusinessChallenges
                    && FormData.BusinessChallenges.IsUnexpectedExpenses, ProgressAppForm.BusinessChallenges);
                dataToCheck.Add(() => FormData.IsNaturalDisaster
                    && FormData.NaturalDisaster.IsUnexpectedExpenses, ProgressAppForm.NaturalDisaster);
                dataToCheck.Add(() => FormData.IsIncarceration
                    && FormData.Incarceration.IsUnexpectedExpenses, ProgressAppForm.Incarceration);

                List<ProgressAppForm> references = new List<ProgressAppForm>();

                foreach (var item in dataToCheck)
                {
                    if (item.Key())
                    {
                        references.Add(item.Value);
                    }
                }

                // Stays true when nothing references unexpected expenses, so the removal needs no
                // confirmation.
                bool proceed = true;

                if (references.Count > 0)
                {
                    List<string> referenceNames = references.Select(x => x.GetDescription()).ToList();

                    proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.UnexpectedExpenses.GetDescription(), referenceNames), "Yes", "No");
                }

                if (proceed)
                {
                    // Resets the unexpected-expenses model to a new instance before clearing the
                    // selection flag.
                    FormData.UnexpectedExpenses = new Abstractions.AppFormModels.UnexpectedExpensesModel();
                    FormData.IsUnexpectedExpenses = false;

                    // Clearing these flags keeps related sections from pointing at the removed
                    // circumstance if they are shown again later.
                    FormData.Overcommitment.IsUnexpectedExpenses = false;
                    FormData.BirthOfChild.IsUnexpectedExpenses = false;
                    FormData.LostFamilyMember.IsUnexpectedExpenses = false;
                    FormData.BusinessChallenges.IsUnexpectedExpenses = false;
                    FormData.NaturalDisaster.IsUnexpectedExpenses = false;
                    FormData.Incarceration.IsUnexpectedExpenses = false;

                    // The removed circumstance leads the list, then any sections that referenced
                    // it.
                    IEnumerable<ProgressAppForm> forms =
                       new List<ProgressAppForm>() { ProgressAppForm.UnexpectedExpenses }.Concat(references);
                    ManualProgressUpdate(forms);
                }
            }
        }
        else
        {
            // Ticking sets only the selection flag.
            FormData.IsUnexpectedExpenses = true;
        }

        ApplicationFormSource.NotifyStateHasChanged();
    }

    /// <summary>
    /// Removal handler for medical circumstances, which has the widest set of referencing sections
    /// in this class.
    /// </summary>
    public async Task UpdateIsMedicalCircumstances(bool value)
    {
        if (!value)
        {
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.Warning);
                return;
            }
            else
            {
                Dictionary<Func<bool>, ProgressAppForm> dataToCheck = new Dictionary<Func<bool>, ProgressAppForm>();

                // Each check below pairs a section's selection flag with its medical flag, except
                // the LostEmployment entry.
                dataToCheck.Add(() => FormData.IsLivingCostsIncreased
                    && FormData.LivingCostsIncreased.IsMedicalCircumstances, ProgressAppForm.LivingCostsIncreased);
                // This entry tests only the flag inside LostEmployment, with no selection-flag
                // test, so it counts whenever that inner flag is set.
                dataToCheck.Add(() => FormData.LostEmployment.IsMedicalCircumstances, ProgressAppForm.LostEmployment);
                // IncomeReduction carries two medical flags, and either one being set makes the
                // section count as a reference; both are cleared on removal.
                dataToCheck.Add(() => FormData.IsIncomeReduction
                    && (FormData.IncomeReduction.IsMedicalCircumstances || FormData.IncomeReduction.IsMedicalCircumstancesReason), 
                    ProgressAppForm.IncomeReduction);
                dataToCheck.Add(() => FormData.IsLostSecondJob
                    && FormData.LostSecondJob.IsMedicalCircumstances, ProgressAppForm.LostSecondJob);
                // This entry also maps to ProgressAppForm.LostEmployment, and references is not
                // deduplicated, so LostEmployment can appear twice in the prompt and progress
                // list.
                dataToCheck.Add(() => FormData.IsPartnerLostEmployment
                    && FormData.PartnerLostEmployment.IsMedicalCircumstances, ProgressAppForm.LostEmployment);
                dataToCheck.Add(() => FormData.IsOverCommitment
                    && FormData.Overcommitment.IsMedicalCircumstances, ProgressAppForm.Overcommitment);
                dataToCheck.Add(() => FormData.IsUnexpectedExpenses
                    && FormData.UnexpectedExpenses.IsMedicalCircumstances, ProgressAppForm.UnexpectedExpenses);
                dataToCheck.Add(() => FormData.IsBirthOfChild
                    && FormData.BirthOfChild.IsMedicalCircumstances, ProgressAppForm.BirthOfChild);
                dataToCheck.Add(() => FormData.IsLostFamilyMember
                    && FormData.LostFamilyMember.IsMedicalCircumstances, ProgressAppForm.LostFamilyMember);
                List<ProgressAppForm> references = new List<ProgressAppForm>();

                foreach (var item in dataToCheck)
                {
                    if (item.Key())
                    {
                        references.Add(item.Value);
                    }
                }

                // True unless a confirmation is actually asked and declined.
                bool proceed = true;

                if (references.Count > 0)
                {
                    List<string> referenceNames = references.Select(x => x.GetDescription()).ToList();

                    proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.MedicalCircumstances.GetDescription(), referenceNames), "Yes", "No");
                }

                if (proceed)
                {
                    // A new MedicalCircumstancesModel discards the previously entered medical
                    // detail.
                    FormData.MedicalCircumstances = new Abstractions.AppFormModels.MedicalCircumstancesModel();
                    FormData.IsMedicalCircumstances = false;

                    // Every section that has a medical flag is cleared here, including both
                    // IncomeReduction flags, whether or not the section is selected.
                    FormData.LivingCostsIncreased.IsMedicalCircumstances = false;
                    FormData.LostEmployment.IsMedicalCircumstances = false;
                    FormData.IncomeReduction.IsMedicalCircumstances = false;
                    FormData.IncomeReduction.IsMedicalCircumstancesReason = false;
                    FormData.LostSecondJob.IsMedicalCircumstances = false;
                    FormData.PartnerLostEmployment.IsMedicalCircumstances = false;
                    FormData.Overcommitment.IsMedicalCircumstances = false;
                    FormData.UnexpectedExpenses.IsMedicalCircumstances = false;
                    FormData.BirthOfChild.IsMedicalCircumstances = false;
                    FormData.LostFamilyMember.IsMedicalCircumstances = false;

                    // Medical circumstances first, then the collected references in the order they
                    // were found.
                    IEnumerable<ProgressAppForm> forms =
                       new List<ProgressAppForm>() { ProgressAppForm.MedicalCircumstances }.Concat(references);
                    ManualProgressUpdate(forms);
                }
            }
        }
        else
        {
            // Selecting only sets the flag; nothing else is touched.
            FormData.IsMedicalCircumstances = true;
        }

        ApplicationFormSource.NotifyStateHasChanged();
    }

    /// <summary>
    /// Removal handler for birth of a child; five sections are checked for a link to it.
    /// </summary>
    public async Task UpdateIsBirthOfChild(bool value)
    {
        if (!value)
        {
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.Warning);
                return;
            }
            else
            {
                Dictionary<Func<bool>, ProgressAppForm> dataToCheck = new Dictionary<Func<bool>, ProgressAppForm>();

                // IncomeReduction counts if either IsBirthOfChild or IsBirthOfChildReason is set,
                // matching the two flags cleared below.
                dataToCheck.Add(() => FormData.IsLivingCostsIncreased 
                    && FormData.LivingCostsIncreased.IsBirthOfChild, ProgressAppForm.LivingCostsIncreased);
                dataToCheck.Add(() => FormData.IsIncomeReduction
                    && (FormData.IncomeReduction.IsBirthOfChild || FormData.IncomeReduction.IsBirthOfChildReason), ProgressAppForm.IncomeReduction);
                dataToCheck.Add(() => FormData.IsLostSecondJob
                    && FormData.LostSecondJob.IsBirthOfChild, ProgressAppForm.LostSecondJob);
                dataToCheck.Add(() => FormData.IsOverCommitment
                    && FormData.Overcommitment.IsBirthOfChild, ProgressAppForm.Overcommitment);
                dataToCheck.Add(() => FormData.IsUnexpectedExpenses
                    && FormData.UnexpectedExpenses.IsBirthOfChild, ProgressAppForm.UnexpectedExpenses);

                List<ProgressAppForm> references = new List<ProgressAppForm>();

                foreach (var item in dataToCheck)
                {
                    if (item.Key())
                    {
                        references.Add(item.Value);
                    }
                }

                // Removal proceeds without asking when no section points at birth of a child.
                bool proceed = true;

                if (references.Count > 0)
                {
                    List<string> referenceNames = references.Select(x => x.GetDescription()).ToList();

                    proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.BirthOfChild.GetDescription(), referenceNames), "Yes", "No");
                }

                if (proceed)
                {
                    // The section's model is reset to a new AdditionToTheFamilyModel, so earlier
                    // entries are discarded.
                    FormData.BirthOfChild = new Abstractions.AppFormModels.AdditionToTheFamilyModel();
                    FormData.IsBirthOfChild = false;

                    // Clears the birth-of-child links, including both IncomeReduction flags,
                    // across all five related sections.
                    FormData.LivingCostsIncreased.IsBirthOfChild = false;
                    FormData.IncomeReduction.IsBirthOfChild = false;
                    FormData.IncomeReduction.IsBirthOfChildReason = false;
                    FormData.LostSecondJob.IsBirthOfChild = false;
                    FormData.Overcommitment.IsBirthOfChild = false;
                    FormData.UnexpectedExpenses.IsBirthOfChild = false;

                    // The removed circumstance leads the progress list, followed by the
                    // referencing sections.
                    IEnumerable<ProgressAppForm> forms =
                       new List<ProgressAppForm>() { ProgressAppForm.BirthOfChild }.Concat(references);
                    ManualProgressUpdate(forms);
                }
            }
        }
        else
        {
            // Selecting only sets the selection flag.
            FormData.IsBirthOfChild = true;
        }

        ApplicationFormSource.NotifyStateHasChanged();
    }

    /// <summary>
    /// Removal handler for losing a family member; four sections are checked for a link to it.
    /// </summary>
    public async Task UpdateIsLostFamilyMember(bool value)
    {
        if (!value)
        {
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.Warning);
                return;
            }
            else
            {
                Dictionary<Func<bool>, ProgressAppForm> dataToCheck = new Dictionary<Func<bool>, ProgressAppForm>();
                
                // Either IncomeReduction flag for this circumstance is enough for that section to
                // count as a reference.
                dataToCheck.Add(() => FormData.IsIncomeReduction
                    && (FormData.IncomeReduction.IsLostFamilyMember || FormData.IncomeReduction.IsLostFamilyMemberReason), 
                    ProgressAppForm.IncomeReduction);
                dataToCheck.Add(() => FormData.IsLostSecondJob
                    && FormData.LostSecondJob.IsLostFamilyMember, ProgressAppForm.LostSecondJob);
                dataToCheck.Add(() => FormData.IsOverCommitment
                    && FormData.Overcommitment.IsLostFamilyMember, ProgressAppForm.Overcommitment);
                dataToCheck.Add(() => FormData.IsUnexpectedExpenses 
                    && FormData.UnexpectedExpenses.IsLostFamilyMember, ProgressAppForm.UnexpectedExpenses);

                List<ProgressAppForm> references = new List<ProgressAppForm>();

                foreach (var item in dataToCheck)
                {
                    if (item.Key())
                    {
                        references.Add(item.Value);
                    }
                }

                // Left true when nothing references this circumstance, so no confirmation is
                // shown.
                bool proceed = true;

                if (references.Count > 0)
                {
                    List<string> referenceNames = references.Select(x => x.GetDescription()).ToList();

                    proceed = await Services.App.AskYesNoQuestion(BaseRemoveMessage(ProgressAppForm.LostFamilyMember.GetDescription(), referenceNames), "Yes", "No");
                }

                if (proceed)
                {
                    // Resets the lost-family-member model to a new instance, discarding its
                    // entered detail.
                    FormData.LostFamilyMember = new Abstractions.AppFormModels.LostFamilyMemberModel();
                    FormData.IsLostFamilyMember = false;

                    // Clears both IncomeReduction flags and the flags in the three other related
                    // sections.
                    FormData.IncomeReduction.IsLostFamilyMember = false;
                    FormData.IncomeReduction.IsLostFamilyMemberReason = false;
                    FormData.LostSecondJob.IsLostFamilyMember = false;
                    FormData.Overcommitment.IsLostFamilyMember = false;
                    FormData.UnexpectedExpenses.IsLostFamilyMember = false;

                    // Lost family member first, then the sections that referenced it.
                    IEnumerable<ProgressAppForm> forms =
                       new List<ProgressAppForm>() { ProgressAppForm.LostFamilyMember }.Concat(references);
                    ManualProgressUpdate(forms);
                }
            }
        }
        else
        {
            FormData.IsLostFamilyMember = true;
        }

        // Notifies on every path except the blocked removal, which returned earlier.
        ApplicationFormSource.NotifyStateHasChanged();
    }

    #endregion
}
