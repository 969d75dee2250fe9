/*
 * Turns the checkbox flags of an application form into ordered lists of display labels, and turns
 * such a list into a caption for a multi-select control. Each list method starts from a new empty
 * list, tests its flags in a fixed order and appends one label per true flag, so labels come out
 * in code order, not in the order the user ticked them. The top-level methods read flags on
 * AppFormDataModel itself and accept a null form. Most section methods read one nested model, such
 * as living costs, lost employment or addiction, and return an empty list when that section is
 * null. Any returned list can be passed to MultiSelectText to build the caption.
 */
using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.Constants.ApplicationForm
{
    /// <summary>
    /// Holds no state, and every list method returns a list it has just built, so the caller owns
    /// the result and may change it.
    /// </summary>
    public static class ApplicationFormMultiSelectExtension
    {

        /// <summary>
        /// Builds a caption from the selected labels: 5 labels give "5 options selected", ["Rent",
        /// "Food"] gives "Rent, Food", exactly 3 labels are still joined in full, and an empty list
        /// gives the placeholder prompt. The list must not be null, because Count is read without a
        /// check.
        /// </summary>
        public static string MultiSelectText(this List<string> selectedOptions)
        {
            // Switch arms are tried from top to bottom, so the > 3 arm must stay ahead of > 0; in
            // the other order every non-empty list would be joined and the count caption would
            // never appear.
            return selectedOptions.Count switch
            {
                > 3 => $"{selectedOptions.Count} options selected",
                > 0 => string.Join(", ", selectedOptions),
                _ => "Select an option(s)",
            };
        }

        /// <summary>
        /// Lists the business structures flagged on the form, always in the order Sole Trader,
        /// Partnership, Company, Trust. The Company label comes from IsCompanyDirector.
        /// </summary>
        public static List<string> SelectedBusinessStructures(this AppFormDataModel? formData)
        {
            // The list is created on every call and returned even when nothing matched, so callers
            // get an empty list and never null, including for a null form.
            List<string> selectedStrings = [];

            if (formData != null)
            {
                if (formData.IsSoleTrader)
                    selectedStrings.Add("Sole Trader");

                if (formData.IsPartnership)
                    selectedStrings.Add("Partnership");

                if (formData.IsCompanyDirector)
                    selectedStrings.Add("Company");

                if (formData.IsTrust)
                    selectedStrings.Add("Trust");
            }

            return selectedStrings;
        }

        /// <summary>
        /// Lists the main circumstances ticked on the form, up to 16 labels in a fixed order, with
        /// IsInsolventOther supplying "Other". For example, with IsLostEmployment and IsAddiction
        /// true and every other flag false, the result is ["Loss of Employment", "Addiction"]. Many
        /// of these label strings recur word for word in the section methods further down.
        /// </summary>
        public static List<string> SelectedCircumstancesReasons(this AppFormDataModel? formData)
        {
            List<string> selectedStrings = [];

            if (formData != null)
            {
                if (formData.IsLivingCostsIncreased)
                    selectedStrings.Add("Significant Increase in Living Costs");

                if (formData.IsLostEmployment)
                    selectedStrings.Add("Loss of Employment");

                if (formData.IsIncomeReduction)
                    selectedStrings.Add("Reduction of Income");

                if (formData.IsLostSecondJob)
                    selectedStrings.Add("Loss of Second Job");

                if (formData.IsPartnerLostEmployment)
                    selectedStrings.Add("Partner's Loss of Employment");

                if (formData.IsOverCommitment)
                    selectedStrings.Add("Overcommitment on Credit");

                if (formData.IsUnexpectedExpenses)
                    selectedStrings.Add("Unexpected Expenses");

                if (formData.IsMedicalCircumstances)
                    selectedStrings.Add("Medical Circumstances");

                if (formData.IsBirthOfChild)
                    selectedStrings.Add("Birth of a Child");

                if (formData.IsLostFamilyMember)
                    selectedStrings.Add("Loss of Family Member");

                if (formData.IsRelationshipBreakdown)
                    selectedStrings.Add("Relationship Breakdown");

                if (formData.IsBusinessChallenges)
                    selectedStrings.Add("Business Challenges");

                if (formData.IsNaturalDisaster)
                    selectedStrings.Add("Natural Disaster");

                if (formData.IsAddiction)
                    selectedStrings.Add("Addiction");

                if (formData.IsIncarceration)
                    selectedStrings.Add("Incarceration");

                if (formData.IsInsolventOther)
                    selectedStrings.Add("Other");
            }

            return selectedStrings;
        }

        /// <summary>
        /// Lists the information sources ticked on the form, in the order of the checks below with
        /// "Other" last. A null form gives an empty list.
        /// </summary>
        public static List<string> SelectedGotInfoFrom(this AppFormDataModel? formData)
        {
            List<string> selectedStrings = [];

            if (formData != null)
            {
                if (formData.GotInfoFromSocialMedia)
                    selectedStrings.Add("Social Media");

                if (formData.GotInfoFromWebSite)
                    selectedStrings.Add("Website");

                if (formData.GotInfoFromReferral)
                    selectedStrings.Add("Referral");

                if (formData.GotInfoFromITSAWebsite)
                    selectedStrings.Add("AFSA Website");

                if (formData.GotInfoFromFinancialCounsellor)
                    selectedStrings.Add("Financial Counsellor");

                if (formData.GotInfoFromRegisteredTrustee)
                    selectedStrings.Add("Registered Trustee");

                if (formData.GotInfoFromDAAdministrator)
                    selectedStrings.Add("Northgate Advisory");

                if (formData.GotInfoFromAccountant)
                    selectedStrings.Add("Accountant");

                if (formData.GotInfoFromSolicitor)
                    selectedStrings.Add("Solicitor");

                if (formData.GotInfoFromOther)
                    selectedStrings.Add("Other");
            }

            return selectedStrings;
        }

        /// <summary>
        /// Lists the steps already taken that the form records, from the five Steps flags, with
        /// "Other" last. A null form gives an empty list.
        /// </summary>
        public static List<string> SelectedStepsIsSpokenTo(this AppFormDataModel? formData)
        {
            List<string> selectedStrings = [];

            if (formData != null)
            {
                if (formData.StepsIsContactedMajorCreditor)
                    selectedStrings.Add("Contacted Major Creditors");

                if (formData.StepsIsAppliedForRefinancing)
                    selectedStrings.Add("Applied for Refinancing");

                if (formData.StepsIsSpokenToDAAdministrator)
                    selectedStrings.Add("Contacted Northgate Advisory");

                if (formData.StepsIsSpokenToFinancialCouncellor)
                    selectedStrings.Add("Spoken to Financial Counsellor");

                if (formData.StepsIsOther)
                    selectedStrings.Add("Other");
            }

            return selectedStrings;
        }

        /// <summary>
        /// Lists why living costs rose, read from the nested LivingCostsIncreased section. Unlike
        /// the top-level methods, formData itself is not null-checked, so callers must pass a form.
        /// </summary>
        public static List<string> LivingCostsIncreasedReasons(this AppFormDataModel formData)
        {
            List<string> selectedReasons = [];

            // An is-pattern with a declared variable fails on null and also gives a typed local,
            // so the block runs only when the section is present. With a null section the method
            // returns an empty list. The section methods below use the same guard.
            if (formData.LivingCostsIncreased is AppFormModels.LivingCostIncreasedModel increasedModel)
            {
                if (increasedModel.IsMedicalCircumstances)
                    selectedReasons.Add("Medical Circumstances");

                if (increasedModel.IsBirthOfChild)
                    selectedReasons.Add("Birth of a Child");

                if (increasedModel.IsRelationshipBreakdown)
                    selectedReasons.Add("Relationship Breakdown");

                if (increasedModel.IsHouseholdCompositionChange)
                    selectedReasons.Add("Change of household composition");

                if (increasedModel.IsInflation)
                    selectedReasons.Add("General inflation / price increases");

                if (increasedModel.IsOtherReason)
                    selectedReasons.Add("Other");
            }

            return selectedReasons;
        }

        /// <summary>
        /// Lists which cost categories rose. It reads the same LivingCostsIncreased model as
        /// LivingCostsIncreasedReasons, so one section yields both a reasons list and a categories
        /// list; for example, IsRent and IsFood true give ["Rent", "Food"].
        /// </summary>
        public static List<string> LivingCostsIncreasedOptions(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.LivingCostsIncreased is AppFormModels.LivingCostIncreasedModel increasedModel)
            {
                if (increasedModel.IsRent)
                    selectedOptions.Add("Rent");

                if (increasedModel.IsMortgageRepayments)
                    selectedOptions.Add("Mortgage Repayments");

                if (increasedModel.IsFood)
                    selectedOptions.Add("Food");

                if (increasedModel.IsEssentialService)
                    selectedOptions.Add("Essential Services");

                if (increasedModel.IsTransport)
                    selectedOptions.Add("Transport");

                if (increasedModel.IsChildSupport)
                    selectedOptions.Add("Child support or maintenance");

                if (increasedModel.IsChildCosts)
                    selectedOptions.Add("Child costs");

                if (increasedModel.IsOtherCosts)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists reasons from the LostEmployment section. PartnerLostEmploymentReasons applies the
        /// same four checks and labels to PartnerLostEmployment, which holds the same
        /// LostEmploymentModel type.
        /// </summary>
        public static List<string> LostEmploymentReasons(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.LostEmployment is AppFormModels.LostEmploymentModel employmentModel)
            {
                if (employmentModel.IsGainingSkills)
                    selectedOptions.Add("Retraining / Gaining Skills");

                if (employmentModel.IsUnableToFindEmployment)
                    selectedOptions.Add("Unable to Find Employment");

                if (employmentModel.IsMedicalCircumstances)
                    selectedOptions.Add("Medical Circumstances");

                if (employmentModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists what caused the income reduction, up to 12 labels, from the cause group of flags
        /// on ReductionOfIncomeModel. IncomeReductionReasons reads the other group of flags on the
        /// same model.
        /// </summary>
        public static List<string> IncomeReductionCauses(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.IncomeReduction is AppFormModels.ReductionOfIncomeModel incomeModel)
            {
                if (incomeModel.IsHoursReduced)
                    selectedOptions.Add("Hours Reduced");

                if (incomeModel.IsLostEmployment)
                    selectedOptions.Add("Loss of Employment");

                if (incomeModel.IsLostSecondJob)
                    selectedOptions.Add("Loss of Second Job");

                if (incomeModel.IsPartnerLostEmployment)
                    selectedOptions.Add("Partner's Loss of Employment");

                if (incomeModel.IsMedicalCircumstances)
                    selectedOptions.Add("Medical Circumstances");

                if (incomeModel.IsBirthOfChild)
                    selectedOptions.Add("Birth of a Child");

                if (incomeModel.IsLostFamilyMember)
                    selectedOptions.Add("Loss of Family Member");

                if (incomeModel.IsRelationshipBreakdown)
                    selectedOptions.Add("Relationship Breakdown");

                if (incomeModel.IsBusinessChallenges)
                    selectedOptions.Add("Business Challenges");

                if (incomeModel.IsNaturalDisaster)
                    selectedOptions.Add("Natural Disaster");

                if (incomeModel.IsIncarceration)
                    selectedOptions.Add("Incarceration");

                if (incomeModel.IsOtherCause)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Reads the reason group of ReductionOfIncomeModel, where most flag names end in Reason.
        /// Here "Other" comes from IsOtherReason, while in IncomeReductionCauses it comes from
        /// IsOtherCause. Both methods can also return "Medical Circumstances", each from its own
        /// flag.
        /// </summary>
        public static List<string> IncomeReductionReasons(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.IncomeReduction is AppFormModels.ReductionOfIncomeModel incomeModel)
            {
                if (incomeModel.IsHoursUnavailable)
                    selectedOptions.Add("No hours available");

                if (incomeModel.IsEmployerReasoning)
                    selectedOptions.Add("Employer Reasoning");

                if (incomeModel.IsOtherResponsibilites)
                    selectedOptions.Add("Too many other responsibilities");

                if (incomeModel.IsMedicalCircumstancesReason)
                    selectedOptions.Add("Medical Circumstances");

                if (incomeModel.IsBirthOfChildReason)
                    selectedOptions.Add("Birth of a Child");

                if (incomeModel.IsLostFamilyMemberReason)
                    selectedOptions.Add("Loss of Family Member");

                if (incomeModel.IsRelationshipBreakdownReason)
                    selectedOptions.Add("Relationship Breakdown");

                if (incomeModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists reasons for losing a second job from the LostSecondJob section. The label
        /// "Employer reasoning" is written in lower case here, unlike "Employer Reasoning" in
        /// IncomeReductionReasons, so comparing labels across lists should not assume the same
        /// casing.
        /// </summary>
        public static List<string> LostSecondJobReasons(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.LostSecondJob is AppFormModels.LostSecondJobModel lostJobModel)
            {
                if (lostJobModel.IsEmployerReasoning)
                    selectedOptions.Add("Employer reasoning");

                if (lostJobModel.IsBusinessDownsizing)
                    selectedOptions.Add("Business / Restructuring");

                if (lostJobModel.IsOtherResponsibilities)
                    selectedOptions.Add("Too many other responsibilities");

                if (lostJobModel.IsMedicalCircumstances)
                    selectedOptions.Add("Medical Circumstances");

                if (lostJobModel.IsBirthOfChild)
                    selectedOptions.Add("Birth of a Child");

                if (lostJobModel.IsLostFamilyMember)
                    selectedOptions.Add("Loss of Family Member");

                if (lostJobModel.IsRelationshipBreakdown)
                    selectedOptions.Add("Relationship Breakdown");

                if (lostJobModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Runs the same four checks and labels as LostEmploymentReasons against the partner's
        /// section, and returns an empty list when PartnerLostEmployment is null.
        /// </summary>
        public static List<string> PartnerLostEmploymentReasons(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.PartnerLostEmployment is AppFormModels.LostEmploymentModel lostEmploymentModel)
            {
                if (lostEmploymentModel.IsGainingSkills)
                    selectedOptions.Add("Retraining / Gaining Skills");

                if (lostEmploymentModel.IsUnableToFindEmployment)
                    selectedOptions.Add("Unable to Find Employment");

                if (lostEmploymentModel.IsMedicalCircumstances)
                    selectedOptions.Add("Medical Circumstances");

                if (lostEmploymentModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists what led to overcommitment, up to 16 labels, from the Overcommitment section. Most
        /// labels match SelectedCircumstancesReasons word for word. This list adds "Budgeting
        /// Complications" and has no overcommitment label of its own.
        /// </summary>
        public static List<string> OvercommitmentReasons(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            
            if (formData.Overcommitment is AppFormModels.OvercommitmentModel overcommitModel)
            {
                if (overcommitModel.IsLivingCostsIncreased)
                    selectedOptions.Add("Significant Increase in Living Costs");

                if (overcommitModel.IsLostEmployment)
                    selectedOptions.Add("Loss of Employment");

                if (overcommitModel.IsIncomeReduction)
                    selectedOptions.Add("Reduction of Income");

                if (overcommitModel.IsLostSecondJob)
                    selectedOptions.Add("Loss of Second Job");

                if (overcommitModel.IsPartnerLostEmployment)
                    selectedOptions.Add("Partner's Loss of Employment");

                if (overcommitModel.IsUnexpectedExpenses)
                    selectedOptions.Add("Unexpected Expenses");

                if (overcommitModel.IsMedicalCircumstances)
                    selectedOptions.Add("Medical Circumstances");

                if (overcommitModel.IsBirthOfChild)
                    selectedOptions.Add("Birth of a Child");

                if (overcommitModel.IsLostFamilyMember)
                    selectedOptions.Add("Loss of Family Member");

                if (overcommitModel.IsRelationshipBreakdown)
                    selectedOptions.Add("Relationship Breakdown");

                if (overcommitModel.IsBusinessChallenges)
                    selectedOptions.Add("Business Challenges");

                if (overcommitModel.IsNaturalDisaster)
                    selectedOptions.Add("Natural Disaster");

                if (overcommitModel.IsAddiction)
                    selectedOptions.Add("Addiction");

                if (overcommitModel.IsIncarceration)
                    selectedOptions.Add("Incarceration");

                if (overcommitModel.IsBudgetingComplications)
                    selectedOptions.Add("Budgeting Complications");

                if (overcommitModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists the reasons given for unexpected expenses, up to 7 labels. It returns an empty
        /// list when UnexpectedExpenses is null.
        /// </summary>
        public static List<string> UnexpectedExpensesReasons(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.UnexpectedExpenses is AppFormModels.UnexpectedExpensesModel expensesModel)
            {
                if (expensesModel.IsMedicalCircumstances)
                    selectedOptions.Add("Medical Circumstances");

                if (expensesModel.IsBirthOfChild)
                    selectedOptions.Add("Birth of a Child");

                if (expensesModel.IsLostFamilyMember)
                    selectedOptions.Add("Loss of Family Member");

                if (expensesModel.IsRelationshipBreakdown)
                    selectedOptions.Add("Relationship Breakdown");

                if (expensesModel.IsBusinessChallenges)
                    selectedOptions.Add("Business Challenges");

                if (expensesModel.IsNaturalDisaster)
                    selectedOptions.Add("Natural Disaster");

                if (expensesModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists what the medical circumstances led to, up to 8 labels. "Increased Medical
        /// Expenses" comes first and appears in no other method. MedicalCircumstancesExpenses reads
        /// the expense-type flags of the same model.
        /// </summary>
        public static List<string> MedicalCircumstancesAffects(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.MedicalCircumstances is AppFormModels.MedicalCircumstancesModel medicalModel)
            {
                if (medicalModel.IsIncreasedMedicalExpenses)
                    selectedOptions.Add("Increased Medical Expenses");

                if (medicalModel.IsLivingCostsIncreased)
                    selectedOptions.Add("Significant Increase in Living Costs");

                if (medicalModel.IsLostEmployment)
                    selectedOptions.Add("Loss of Employment");

                if (medicalModel.IsIncomeReduction)
                    selectedOptions.Add("Reduction of Income");

                if (medicalModel.IsLostSecondJob)
                    selectedOptions.Add("Loss of Second Job");

                if (medicalModel.IsPartnerLostEmployment)
                    selectedOptions.Add("Partner's Loss of Employment");

                if (medicalModel.IsOvercommitment)
                    selectedOptions.Add("Overcommitment on Credit");

                if (medicalModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists the kinds of medical expense ticked: one-off, ongoing and other. Like
        /// MedicalCircumstancesAffects, it returns an empty list when MedicalCircumstances is null.
        /// </summary>
        public static List<string> MedicalCircumstancesExpenses(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.MedicalCircumstances is AppFormModels.MedicalCircumstancesModel medicalModel)
            {
                if (medicalModel.IsOneOffExpenses)
                    selectedOptions.Add("Significant one-off Expenses");

                if (medicalModel.IsOnGoingExpenses)
                    selectedOptions.Add("Increased ongoing Expenses");

                if (medicalModel.IsOtherExpenses)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists the effects recorded in the BirthOfChild section, up to 9 labels. The value must
        /// be an AdditionToTheFamilyModel for any label to be listed; otherwise the result is
        /// empty.
        /// </summary>
        public static List<string> BirthOfChildAffects(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.BirthOfChild is AppFormModels.AdditionToTheFamilyModel childModel)
            {
                if (childModel.IsLivingCostsIncreased)
                    selectedOptions.Add("Significant Increase in Living Costs");

                if (childModel.IsLostEmployment)
                    selectedOptions.Add("Loss of Employment");

                if (childModel.IsIncomeReduction)
                    selectedOptions.Add("Reduction of Income");

                if (childModel.IsLostSecondJob)
                    selectedOptions.Add("Loss of Second Job");

                if (childModel.IsPartnerLostEmployment)
                    selectedOptions.Add("Partner's Loss of Employment");

                if (childModel.IsOvercommitment)
                    selectedOptions.Add("Overcommitment on Credit");

                if (childModel.IsUnexpectedExpenses)
                    selectedOptions.Add("Unexpected Expenses");

                if (childModel.IsMedicalCircumstances)
                    selectedOptions.Add("Medical Circumstances");

                if (childModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists the effects of losing a family member, up to 10 labels in fixed order. It returns
        /// an empty list when LostFamilyMember is null.
        /// </summary>
        public static List<string> LostFamilyMemberAffects(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.LostFamilyMember is AppFormModels.LostFamilyMemberModel lostMemberModel)
            {
                if (lostMemberModel.IsLivingCostsIncreased)
                    selectedOptions.Add("Significant Increase in Living Costs");

                if (lostMemberModel.IsLostEmployment)
                    selectedOptions.Add("Loss of Employment");

                if (lostMemberModel.IsIncomeReduction)
                    selectedOptions.Add("Reduction of Income");

                if (lostMemberModel.IsLostSecondJob)
                    selectedOptions.Add("Loss of Second Job");

                if (lostMemberModel.IsPartnerLostEmployment)
                    selectedOptions.Add("Partner's Loss of Employment");

                if (lostMemberModel.IsOvercommitment)
                    selectedOptions.Add("Overcommitment on Credit");

                if (lostMemberModel.IsUnexpectedExpenses)
                    selectedOptions.Add("Unexpected Expenses");

                if (lostMemberModel.IsMedicalCircumstances)
                    selectedOptions.Add("Medical Circumstances");

                if (lostMemberModel.IsRelationshipBreakdown)
                    selectedOptions.Add("Relationship Breakdown");

                if (lostMemberModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists only three employment and income effects of a relationship breakdown. Unlike most
        /// section methods, it produces no "Other" label.
        /// </summary>
        public static List<string> RelationshipBreakdownAffects(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.RelationshipBreakdown is AppFormModels.RelationshipBreakdownModel breakdownModel)
            {
                if (breakdownModel.IsLostEmployment)
                    selectedOptions.Add("Loss of Employment");

                if (breakdownModel.IsIncomeReduction)
                    selectedOptions.Add("Reduction of Income");

                if (breakdownModel.IsLostSecondJob)
                    selectedOptions.Add("Loss of Second Job");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists business structures from the BusinessChallenges section, with the same four labels
        /// and order as SelectedBusinessStructures, but Company comes from IsCompany on this model
        /// rather than IsCompanyDirector on the form.
        /// </summary>
        public static List<string> BusinessChallengesStructure(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.BusinessChallenges is AppFormModels.BusinessFailureModel businessModel)
            {
                if (businessModel.IsSoleTrader)
                    selectedOptions.Add("Sole Trader");

                if (businessModel.IsPartnership)
                    selectedOptions.Add("Partnership");

                if (businessModel.IsCompany)
                    selectedOptions.Add("Company");

                if (businessModel.IsTrust)
                    selectedOptions.Add("Trust");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Unlike the other section methods, this one reads BusinessChallenges directly with no
        /// type pattern, after a null check, so a null form or a null BusinessChallenges section
        /// returns empty. No "Other" label is produced.
        /// </summary>
        public static List<string> BusinessChallengesReasons(this AppFormDataModel? formData)
        {
            List<string> selectedStrings = [];

            // The null-conditional lets a null form and a null section both skip the block. Inside
            // it, flow analysis treats formData and its section as non-null, so the reads below
            // need no further checks.
            if (formData?.BusinessChallenges != null)
            {
                if (formData.BusinessChallenges.IsEconomicConditions)
                    selectedStrings.Add("Economic Conditions");

                if (formData.BusinessChallenges.IsPoorBusinessDecisions)
                    selectedStrings.Add("Poor Business Decisions");

                if (formData.BusinessChallenges.IsExcessiveInterestRepayment)
                    selectedStrings.Add("Excessive Interest & Repayments on Business Loans");

                if (formData.BusinessChallenges.IsExcessiveDrawings)
                    selectedStrings.Add("Excessive Drawings");

                if (formData.BusinessChallenges.IsUnpaid)
                    selectedStrings.Add("Non-Payment for Services Performed");

                if (formData.BusinessChallenges.IsFailureToKeepBooks)
                    selectedStrings.Add("Failure to Keep Proper Books");

                if (formData.BusinessChallenges.IsLackingSufficientCapital)
                    selectedStrings.Add("Lack of Sufficient Working Capital");

                if (formData.BusinessChallenges.IsSeasonalConditions)
                    selectedStrings.Add("Seasonal Conditions");

                if (formData.BusinessChallenges.IsNaturalDisaster)
                    selectedStrings.Add("Natural Disaster");

                if (formData.BusinessChallenges.IsAddiction)
                    selectedStrings.Add("Addiction");

                if (formData.BusinessChallenges.IsIncarceration)
                    selectedStrings.Add("Incarceration");
            }

            return selectedStrings;
        }

        /// <summary>
        /// Lists the effects of the business challenges. It reads the same BusinessFailureModel as
        /// BusinessChallengesStructure and BusinessChallengesReasons, so one section feeds three
        /// lists: structures, reasons and effects.
        /// </summary>
        public static List<string> BusinessChallengesAffects(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.BusinessChallenges is AppFormModels.BusinessFailureModel businessModel)
            {
                if (businessModel.IsLivingCostsIncreased)
                    selectedOptions.Add("Significant Increase in Living Costs");

                if (businessModel.IsOvercommitment)
                    selectedOptions.Add("Overcommitment on Credit");

                if (businessModel.IsUnexpectedExpenses)
                    selectedOptions.Add("Unexpected Expenses");

                if (businessModel.IsRelationshipBreakdown)
                    selectedOptions.Add("Relationship Breakdown");

                if (businessModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists the effects of a natural disaster, up to 8 labels. It returns an empty list when
        /// NaturalDisaster is null.
        /// </summary>
        public static List<string> NaturalDisasterAffects(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.NaturalDisaster is AppFormModels.NaturalDisasterModel disasterModel)
            {
                if (disasterModel.IsLivingCostsIncreased)
                    selectedOptions.Add("Significant Increase in Living Costs");

                if (disasterModel.IsLostEmployment)
                    selectedOptions.Add("Loss of Employment");

                if (disasterModel.IsIncomeReduction)
                    selectedOptions.Add("Reduction of Income");

                if (disasterModel.IsLostSecondJob)
                    selectedOptions.Add("Loss of Second Job");

                if (disasterModel.IsPartnerLostEmployment)
                    selectedOptions.Add("Partner's Loss of Employment");

                if (disasterModel.IsOvercommitment)
                    selectedOptions.Add("Overcommitment on Credit");

                if (disasterModel.IsUnexpectedExpenses)
                    selectedOptions.Add("Unexpected Expenses");

                if (disasterModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists the addiction types ticked in the Addiction section, always in the order Gambling,
        /// Alcohol, Drug, Other.
        /// </summary>
        public static List<string> AddictionStruggledWith(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.Addiction is AppFormModels.AddictionsModel addictionModel)
            {
                if (addictionModel.IsGambling)
                    selectedOptions.Add("Gambling");

                if (addictionModel.IsAlcohol)
                    selectedOptions.Add("Alcohol");

                if (addictionModel.IsDrug)
                    selectedOptions.Add("Drug");

                if (addictionModel.IsOtherAddiction)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists how the addiction affected the applicant, from the effect flags of the same
        /// AddictionsModel. The nullable answers, the support date and the detail texts are not
        /// read here.
        /// </summary>
        public static List<string> AddictionAffects(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.Addiction is AppFormModels.AddictionsModel addictionModel)
            {
                if (addictionModel.IsLostEmployment)
                    selectedOptions.Add("Loss of Employment");

                if (addictionModel.IsIncomeReduction)
                    selectedOptions.Add("Reduction of Income");

                if (addictionModel.IsLostSecondJob)
                    selectedOptions.Add("Loss of Second Job");

                if (addictionModel.IsOvercommitment)
                    selectedOptions.Add("Overcommitment on Credit");

                if (addictionModel.IsRelationshipBreakdown)
                    selectedOptions.Add("Relationship Breakdown");

                if (addictionModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Lists the effects of incarceration, up to 7 labels. It returns an empty list when
        /// Incarceration is null.
        /// </summary>
        public static List<string> IncarcerationAffects(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            if (formData.Incarceration is AppFormModels.IncarceratedModel incarceratedModel)
            {
                if (incarceratedModel.IsLostEmployment)
                    selectedOptions.Add("Loss of Employment");

                if (incarceratedModel.IsIncomeReduction)
                    selectedOptions.Add("Reduction of Income");

                if (incarceratedModel.IsLostSecondJob)
                    selectedOptions.Add("Loss of Second Job");

                if (incarceratedModel.IsOvercommitment)
                    selectedOptions.Add("Overcommitment on Credit");

                if (incarceratedModel.IsUnexpectedExpenses)
                    selectedOptions.Add("Unexpected Expenses");

                if (incarceratedModel.IsRelationshipBreakdown)
                    selectedOptions.Add("Relationship Breakdown");

                if (incarceratedModel.IsOtherReason)
                    selectedOptions.Add("Other");
            }

            return selectedOptions;
        }

        /// <summary>
        /// Unlike the other methods, this one builds its labels from data rather than fixed
        /// strings. It adds each entry's Description() text for entries whose
        /// IsExtraordinaryExpense is true, in collection order. Duplicate descriptions are kept,
        /// and an empty collection gives an empty list.
        /// </summary>
        public static List<string> OtherExpensesSelected(this AppFormDataModel formData)
        {
            List<string> selectedOptions = [];

            // Neither formData nor AbnormalExpenses is null-checked here, so both must be present
            // before this loop runs.
            foreach (var expense in formData.AbnormalExpenses)
            {
                if (expense.IsExtraordinaryExpense)
                {
                    selectedOptions.Add(expense.Description());
                }
            }

            return selectedOptions;
        }


    }
}
