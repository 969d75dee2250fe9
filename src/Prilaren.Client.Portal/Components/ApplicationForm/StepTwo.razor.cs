/*
 * Handles the ticks for living costs, lost employment, income reduction and lost second job on the
 * second application step. It also holds helpers that the handlers of both StepTwo parts call.
 * Each of the four Update handlers, when unticking, first asks HasOneOrLessCircumstancesSelected
 * whether this is the last tick left. It then lists the ticked sections that link back to it, asks
 * once through a BaseRemoveMessage prompt, and on agreement replaces the section's model, clears
 * every back link and passes the affected forms to ManualProgressUpdate. The Expand methods and
 * UpdateSacrificingLivingCosts only ever set ticks to true, and all of this reads and writes the
 * shared FormData.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Client.Portal.Layouts;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class StepTwo : BaseApplicationFormPages
{
    public bool DateFinalisedInfo { get; set; }
    public bool DateDischargedInfo { get; set; }
    public bool DateOfLastPayInfo { get; set; }

    /// <summary>
    /// When the sacrificing answer is true, this ticks increased living costs as well. A false or
    /// null answer leaves the living costs tick alone, and this method never unticks it.
    /// UpdateIsLivingCostsIncreased clears the sacrificing answer when living costs is removed, so
    /// the two stay paired. This method completes at once and does not notify
    /// ApplicationFormSource.
    /// </summary>
    public Task UpdateSacrificingLivingCosts()
    {
        if (FormData.IsSacrificedLivingCosts == true)
        {
            FormData.IsLivingCostsIncreased = true;
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Stores the year only when it differs from the current one, so entering the same year again,
    /// or null over null, does not mark the circumstances form in the progress tracker. A null
    /// value is stored like any other and clears the year.
    /// </summary>
    private void UpdateYearBankruptcyFinalised(int? value)
    {
        if (FormData.YearBankruptcyFinalised != value)
        {
            FormData.YearBankruptcyFinalised = value;
            ApplicationFormSource.UpdateFormProgressUpdateTracker(ProgressAppForm.YourCircumstances);
        }
    }

    /// <summary>
    /// Each Expand method sets its tick to true only when called with false. A true argument does
    /// nothing. They skip the last-circumstance check and the reference prompt because they only
    /// add a tick and never clear one.
    /// </summary>
    public void ExpandLivingCostsIncreased(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsLivingCostsIncreased = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandLostEmployment(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsLostEmployment = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandIncomeReduction(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsIncomeReduction = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandLostSecondJob(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsLostSecondJob = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandPartnerLostEmployment(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsPartnerLostEmployment = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandOvercommitment(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsOverCommitment = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandUnexpectedExpenses(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsUnexpectedExpenses = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandMedicalCircumstances(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsMedicalCircumstances = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandBirthOfChild(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsBirthOfChild = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandLostFamilyMember(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsLostFamilyMember = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandRelationshipBreakdown(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsRelationshipBreakdown = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandBusinessChallenges(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsBusinessChallenges = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandNaturalDisaster(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsNaturalDisaster = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandAddiction(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsAddiction = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    public void ExpandIncarceration(bool expand)
    {
        if (expand is not true)
        {
            FormData.IsIncarceration = true;
            ApplicationFormSource.NotifyStateHasChanged();
        }
    }

    /// <summary>
    /// Builds the yes/no prompt naming the section being removed and the sections that point back
    /// to it. With three references A, B and C the list reads "A, B and C". With one reference the
    /// else branch prints it alone. Every caller shown calls this only after finding at least one
    /// reference. An empty list would fall into the else branch and leave the list part empty.
    /// </summary>
    public static string BaseRemoveMessage(string sectionName, List<string> sectionReferences)
    {
        if (sectionReferences.Count > 1)
        {
            // GetRange takes the first Count - 1 items, at least one here because Count is above
            // 1, and Last supplies the final item, so each reference appears exactly once.
            return $"{sectionName} is a selected selected reason for {string.Join(", ", sectionReferences.GetRange(0, sectionReferences.Count - 1))} and {sectionReferences.Last()}. Do you wish to continue and remove these references?";
        }
        else
        {
            return $"{sectionName} is a selected selected reason for {string.Join(", ", sectionReferences)}. Do you wish to continue and remove these references?";
        }
    }

    /// <summary>
    /// Counts the ticked circumstances across sixteen flags, IsInsolventOther included. Each
    /// unticking handler calls this before clearing its own flag, so that flag is still counted.
    /// With living costs and addictions ticked the count is 2 and the removal goes ahead. With
    /// living costs alone it is 1 and the removal is refused. A count of 0 also returns true.
    /// </summary>
    public bool HasOneOrLessCircumstancesSelected()
    {
        return new[]
        {
            FormData.IsLivingCostsIncreased, FormData.IsLostEmployment, FormData.IsIncomeReduction,
            FormData.IsLostSecondJob, FormData.IsPartnerLostEmployment, FormData.IsOverCommitment,
            FormData.IsUnexpectedExpenses, FormData.IsMedicalCircumstances, FormData.IsBirthOfChild,
            FormData.IsLostFamilyMember, FormData.IsRelationshipBreakdown, FormData.IsBusinessChallenges,
            FormData.IsNaturalDisaster, FormData.IsAddiction, FormData.IsIncarceration, FormData.IsInsolventOther
        }.Count(c => c) <= 1;
    }

    /// <summary>
    /// Unticking blocks the last circumstance, lists the ticked sections that point back to living
    /// costs, asks once, then on agreement clears living costs, the sacrificing answer and every
    /// back link. Ticking only sets the flag.
    /// </summary>
    public async Task UpdateIsLivingCostsIncreased(bool value)
    {
        if (value is not true)
        {
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.OK);
                // Returning here skips the notification at the end, so FormData is left as it was.
                return;
            }
            else
            {
                // The lambdas read FormData only when the loop calls them, which is before
                // anything is cleared. The first check pairs the sacrificing answer with the
                // living costs tick, which is still true at this point, so in effect the
                // sacrificing answer alone decides whether the circumstances form is listed. The
                // relationship breakdown entry compares IsHigherLivingCost with true, so a null
                // answer there does not count as a link.
                var dictionary = new Dictionary<Func<bool>, ProgressAppForm>
                {
                    { () => FormData.IsSacrificedLivingCosts == true && FormData.IsLivingCostsIncreased, ProgressAppForm.YourCircumstances },
                    { () => FormData.IsOverCommitment && FormData.Overcommitment.IsLivingCostsIncreased, ProgressAppForm.Overcommitment },
                    { () => FormData.IsMedicalCircumstances && FormData.MedicalCircumstances.IsLivingCostsIncreased, ProgressAppForm.MedicalCircumstances },
                    { () => FormData.IsBirthOfChild && FormData.BirthOfChild.IsLivingCostsIncreased, ProgressAppForm.BirthOfChild },
                    { () => FormData.IsLostFamilyMember && FormData.LostFamilyMember.IsLivingCostsIncreased, ProgressAppForm.LostFamilyMember },
                    { () => FormData.IsRelationshipBreakdown && FormData.RelationshipBreakdown.IsHigherLivingCost == true, ProgressAppForm.RelationshipBreakdown },
                    { () => FormData.IsBusinessChallenges && FormData.BusinessChallenges.IsLivingCostsIncreased, ProgressAppForm.BusinessChallenges },
                    { () => FormData.IsNaturalDisaster && FormData.NaturalDisaster.IsLivingCostsIncreased, ProgressAppForm.NaturalDisaster }
                };

                var references = new List<ProgressAppForm>();
                // Only passing checks add their form, so the list can hold anything from none to
                // all eight forms.
                foreach (var kv in dictionary)
                {
                    if (kv.Key())
                    {
                        references.Add(kv.Value);
                    }
                }

                // With no references there is nothing to ask, so delete stays true and the section
                // is removed without a prompt. A no answer leaves FormData untouched, but the
                // notification at the end still runs.
                bool delete = true;
                if (references.Count > 0)
                {
                    List<string> valueDescriptions = references.Select(x => x.GetDescription()).ToList(); 
                    // The section name here is a literal rather than a ProgressAppForm
                    // description.
                    delete = await Services.App.AskYesNoQuestion(BaseRemoveMessage("Increased Living Costs", valueDescriptions), "Yes", "No");
                }
                if (delete)
                {
                    // Replacing the model also drops the living costs section's own relationship
                    // breakdown link, which UpdateIsRelationshipBreakdown looks for when that tick
                    // is removed.
                    FormData.LivingCostsIncreased = new LivingCostIncreasedModel();
                    FormData.IsLivingCostsIncreased = false;
                    // UpdateSacrificingLivingCosts ticks living costs whenever the sacrificing
                    // answer is true, so the two are cleared together.
                    FormData.IsSacrificedLivingCosts = false;
                    FormData.Overcommitment.IsLivingCostsIncreased = false;
                    FormData.MedicalCircumstances.IsLivingCostsIncreased = false;
                    FormData.BirthOfChild.IsLivingCostsIncreased = false;
                    FormData.LostFamilyMember.IsLivingCostsIncreased = false;
                    // Relationship breakdown names its living costs link IsHigherLivingCost.
                    // Setting it to false also makes the == true check above fail next time.
                    FormData.RelationshipBreakdown.IsHigherLivingCost = false;
                    FormData.BusinessChallenges.IsLivingCostsIncreased = false;
                    FormData.NaturalDisaster.IsLivingCostsIncreased = false;
                    
                    // The living costs form comes first, followed by the matches. With the
                    // sacrificing answer and overcommitment both matched, three forms are passed:
                    // living costs, circumstances and overcommitment.
                    IEnumerable<ProgressAppForm> array = new List<ProgressAppForm>
                    {
                        ProgressAppForm.LivingCostsIncreased
                    }.Concat(references);
            
                    ManualProgressUpdate(array);
                }
            }
        }
        else
        {
            // Ticking never prompts and leaves the sacrificing answer as it is.
            FormData.IsLivingCostsIncreased = true;
        }
        ApplicationFormSource.NotifyStateHasChanged();
    }

    /// <summary>
    /// Follows the same order as living costs. Nine sections can point back to lost employment,
    /// income reduction among them, so removing it can also reset income reduction progress.
    /// </summary>
    public async Task UpdateIsLostEmployment(bool value)
    {
        if (value is not true)
        {
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.OK);
                return;
            }
            else
            {
                var dictionary = new Dictionary<Func<bool>, ProgressAppForm>
                {
                    { () => FormData.IsIncomeReduction && FormData.IncomeReduction.IsLostEmployment, ProgressAppForm.IncomeReduction },
                    { () => FormData.IsOverCommitment && FormData.Overcommitment.IsLostEmployment, ProgressAppForm.Overcommitment },
                    { () => FormData.IsMedicalCircumstances && FormData.MedicalCircumstances.IsLostEmployment, ProgressAppForm.MedicalCircumstances },
                    { () => FormData.IsBirthOfChild && FormData.BirthOfChild.IsLostEmployment, ProgressAppForm.BirthOfChild },
                    { () => FormData.IsLostFamilyMember && FormData.LostFamilyMember.IsLostEmployment, ProgressAppForm.LostFamilyMember },
                    { () => FormData.IsRelationshipBreakdown && FormData.RelationshipBreakdown.IsLostEmployment, ProgressAppForm.RelationshipBreakdown },
                    { () => FormData.IsNaturalDisaster && FormData.NaturalDisaster.IsLostEmployment, ProgressAppForm.NaturalDisaster },
                    { () => FormData.IsAddiction && FormData.Addiction.IsLostEmployment, ProgressAppForm.Addiction },
                    { () => FormData.IsIncarceration && FormData.Incarceration.IsLostEmployment, ProgressAppForm.Incarceration }
                };

                var references = new List<ProgressAppForm>();
                foreach (var kv in dictionary)
                {
                    if (kv.Key())
                    {
                        references.Add(kv.Value);
                    }
                }

                // As above, a missing reference means no prompt. A declined prompt changes nothing
                // but still re-notifies.
                bool delete = true;
                if (references.Count > 0)
                {
                    List<string> valueDescriptions = references.Select(x => x.GetDescription()).ToList(); 
                    delete = await Services.App.AskYesNoQuestion(BaseRemoveMessage("Lost Employment", valueDescriptions), "Yes", "No");
                }
                if (delete)
                {
                    // These links are cleared one for one against the nine checks. A link is
                    // cleared even when its section was not listed because that section's own tick
                    // is off.
                    FormData.LostEmployment = new LostEmploymentModel();
                    FormData.IsLostEmployment = false;
                    FormData.IncomeReduction.IsLostEmployment =  false;
                    FormData.Overcommitment.IsLostEmployment = false;
                    FormData.MedicalCircumstances.IsLostEmployment = false;
                    FormData.BirthOfChild.IsLostEmployment = false;
                    FormData.LostFamilyMember.IsLostEmployment = false;
                    FormData.RelationshipBreakdown.IsLostEmployment = false;
                    FormData.NaturalDisaster.IsLostEmployment = false;
                    FormData.Addiction.IsLostEmployment = false;
                    FormData.Incarceration.IsLostEmployment = false;
                    
                    // With medical circumstances and addictions both ticked and linked, three
                    // forms are passed: lost employment and those two. With no links, only the
                    // lost employment form is passed.
                    IEnumerable<ProgressAppForm> array = new List<ProgressAppForm>
                    {
                        ProgressAppForm.LostEmployment
                    }.Concat(references);
            
                    ManualProgressUpdate(array);
                }
            }
        }
        else
        {
            FormData.IsLostEmployment = true;
        }
        
        ApplicationFormSource.NotifyStateHasChanged();
    }

    /// <summary>
    /// Follows the same order. Eight sections can point back to income reduction.
    /// </summary>
    public async Task UpdateIsIncomeReduction(bool value)
    {
        if (value is not true)
        {
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.OK);
                return;
            }
            else
            {
                var dictionary = new Dictionary<Func<bool>, ProgressAppForm>
                {
                    { () => FormData.IsOverCommitment && FormData.Overcommitment.IsIncomeReduction, ProgressAppForm.Overcommitment },
                    { () => FormData.IsMedicalCircumstances && FormData.MedicalCircumstances.IsIncomeReduction, ProgressAppForm.MedicalCircumstances },
                    { () => FormData.IsBirthOfChild && FormData.BirthOfChild.IsIncomeReduction, ProgressAppForm.BirthOfChild },
                    { () => FormData.IsLostFamilyMember && FormData.LostFamilyMember.IsIncomeReduction, ProgressAppForm.LostFamilyMember },
                    { () => FormData.IsRelationshipBreakdown && FormData.RelationshipBreakdown.IsIncomeReduction, ProgressAppForm.RelationshipBreakdown },
                    { () => FormData.IsNaturalDisaster && FormData.NaturalDisaster.IsIncomeReduction, ProgressAppForm.NaturalDisaster },
                    { () => FormData.IsAddiction && FormData.Addiction.IsIncomeReduction, ProgressAppForm.Addiction },
                    { () => FormData.IsIncarceration && FormData.Incarceration.IsIncomeReduction, ProgressAppForm.Incarceration }
                };

                var references = new List<ProgressAppForm>();
                foreach (var kv in dictionary)
                {
                    if (kv.Key())
                    {
                        references.Add(kv.Value);
                    }
                }

                bool delete = true;
                if (references.Count > 0)
                {
                    List<string> valueDescriptions = references.Select(x => x.GetDescription()).ToList(); 
                    delete = await Services.App.AskYesNoQuestion(BaseRemoveMessage("Reduction of Income", valueDescriptions), "Yes", "No");
                }
                if (delete)
                {
                    // The new model drops income reduction's own links to lost employment, lost
                    // second job, business challenges, natural disaster, incarceration and both
                    // relationship breakdown flags. After this, the handlers for those ticks no
                    // longer list income reduction.
                    FormData.IncomeReduction = new ReductionOfIncomeModel();
                    FormData.IsIncomeReduction = false;
                    FormData.Overcommitment.IsIncomeReduction =  false;
                    FormData.MedicalCircumstances.IsIncomeReduction = false;
                    FormData.BirthOfChild.IsIncomeReduction = false;
                    FormData.LostFamilyMember.IsIncomeReduction = false;
                    FormData.RelationshipBreakdown.IsIncomeReduction = false;
                    FormData.NaturalDisaster.IsIncomeReduction = false;
                    FormData.Addiction.IsIncomeReduction = false;
                    FormData.Incarceration.IsIncomeReduction = false;
                    
                    // The income reduction form is passed first, then each matching section, up to
                    // eight more.
                    IEnumerable<ProgressAppForm> array = new List<ProgressAppForm>
                    {
                        ProgressAppForm.IncomeReduction
                    }.Concat(references);
            
                    ManualProgressUpdate(array);
                }
            }
        }
        else
        {
            FormData.IsIncomeReduction = true;
        }
        
        ApplicationFormSource.NotifyStateHasChanged();
    }
    
    /// <summary>
    /// Follows the same order. The same nine sections that can link to lost employment can point
    /// back to lost second job, income reduction among them.
    /// </summary>
    public async Task UpdateIsLostSecondJob(bool value)
    {
        if (value is not true)
        {
            if (HasOneOrLessCircumstancesSelected())
            {
                await Services.App.DisplayMessage(RestrictedRemoveMessage, OkayLevel.OK);
                return;
            }
            else
            {
                var dictionary = new Dictionary<Func<bool>, ProgressAppForm>
                {
                    { () => FormData.IsIncomeReduction && FormData.IncomeReduction.IsLostSecondJob, ProgressAppForm.IncomeReduction },
                    { () => FormData.IsOverCommitment && FormData.Overcommitment.IsLostSecondJob, ProgressAppForm.Overcommitment },
                    { () => FormData.IsMedicalCircumstances && FormData.MedicalCircumstances.IsLostSecondJob, ProgressAppForm.MedicalCircumstances },
                    { () => FormData.IsBirthOfChild && FormData.BirthOfChild.IsLostSecondJob, ProgressAppForm.BirthOfChild },
                    { () => FormData.IsLostFamilyMember && FormData.LostFamilyMember.IsLostSecondJob, ProgressAppForm.LostFamilyMember },
                    { () => FormData.IsRelationshipBreakdown && FormData.RelationshipBreakdown.IsLostSecondJob, ProgressAppForm.RelationshipBreakdown },
                    { () => FormData.IsNaturalDisaster && FormData.NaturalDisaster.IsLostSecondJob, ProgressAppForm.NaturalDisaster },
                    { () => FormData.IsAddiction && FormData.Addiction.IsLostSecondJob, ProgressAppForm.Addiction },
                    { () => FormData.IsIncarceration && FormData.Incarceration.IsLostSecondJob, ProgressAppForm.Incarceration }
                };
                
                var references = new List<ProgressAppForm>();
                foreach (var kv in dictionary)
                {
                    if (kv.Key())
                    {
                        references.Add(kv.Value);
                    }
                }

                bool delete = true;
                if (references.Count > 0)
                {
                    List<string> valueDescriptions = references.Select(x => x.GetDescription()).ToList(); 
                    delete = await Services.App.AskYesNoQuestion(BaseRemoveMessage("Lost Second Job", valueDescriptions), "Yes", "No");
                }
                if (delete)
                {
                    // Replacing the model removes this section's relationship breakdown link,
                    // which UpdateIsRelationshipBreakdown checks when that tick is removed.
                    FormData.LostSecondJob = new LostSecondJobModel();
                    FormData.IsLostSecondJob = false;
                    FormData.IncomeReduction.IsLostSecondJob =  false;
                    FormData.Overcommitment.IsLostSecondJob = false;
                    FormData.MedicalCircumstances.IsLostSecondJob = false;
                    FormData.BirthOfChild.IsLostSecondJob = false;
                    FormData.LostFamilyMember.IsLostSecondJob = false;
                    FormData.RelationshipBreakdown.IsLostSecondJob = false;
                    FormData.NaturalDisaster.IsLostSecondJob = false;
                    FormData.Addiction.IsLostSecondJob = false;
                    FormData.Incarceration.IsLostSecondJob = false;
                    
                    // The lost second job form comes first, so it is passed even when no section
                    // matched.
                    IEnumerable<ProgressAppForm> array = new List<ProgressAppForm>
                    {
                        ProgressAppForm.LostSecondJob
                    }.Concat(references);
            
                    ManualProgressUpdate(array);
                }
            }
        }
        else
        {
            FormData.IsLostSecondJob = true;
        }
        
        // This runs after a removal, after a declined prompt and after ticking; only the blocked
        // path returns before it.
        ApplicationFormSource.NotifyStateHasChanged();
    }
}
