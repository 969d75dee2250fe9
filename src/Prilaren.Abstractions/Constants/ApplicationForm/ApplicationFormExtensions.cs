/*
 * Holds the shared rules and lookup data for a multi-step application form. Fixed sets of income
 * types, expense ids, support types, solutions and identity document types are kept in static
 * fields. CheckIsRequired decides which steps apply to a given AppFormDataModel.
 * IsVisibleProgress, GetNextRequiredProgress and UpdateFormProgress move through the ordered step
 * list that ApplicationFormProgress builds, and they filter it with CheckIsRequired. The rest are
 * self-contained helpers: visibility and admin flags for incomes and expenses, display labels,
 * creditor re-matching, a field-by-field diff of two form snapshots, and string-code-to-enum
 * converters. None of them keeps state between calls.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prilaren.Abstractions.Constants.ApplicationForm {

    /// <summary>
    /// Every member is static and the class holds no instance state. The readonly fields fix only
    /// the references, so the sets and lists they point to can still be changed by any caller, and
    /// such a change would be seen everywhere in the process.
    /// </summary>
    public static class ApplicationFormExtensions {

        /// <summary>
        /// These are the income rows a form starts with. The set has no fixed order, so code that
        /// needs a display order must impose one itself.
        /// </summary>
        public static readonly HashSet<IncomeDetailType> DefaultIncomeDetailTypes = new HashSet<IncomeDetailType> {
            IncomeDetailType.WagesJob1,
            IncomeDetailType.WagesJob2,
            IncomeDetailType.SoleTrader,
            IncomeDetailType.NonTaxableCentrelink,
            IncomeDetailType.TaxableCentrelink,
            IncomeDetailType.NonTaxableBenefits,
            IncomeDetailType.ChildOrSpouseMaintenance,
            IncomeDetailType.NetRental,
            IncomeDetailType.OtherTaxable
        };

        /// <summary>
        /// Static field initializers run in the order they appear in the text, so this line must
        /// stay below DefaultIncomeDetailTypes. If it ran first, the Select would run on a null set
        /// and the type initializer would throw. The values are whatever ToClnFldIncDtlLstId
        /// returns for each type, and duplicates collapse into one entry.
        /// </summary>
        public static readonly HashSet<int> DefaultIncomeDetailTypesAsPrilarenIds = DefaultIncomeDetailTypes.Select(d => d.ToClnFldIncDtlLstId()).ToHashSet();

        /// <summary>
        /// Expense header ids are kept as strings, so a lookup must use exactly the same text; "5"
        /// matches but "05" or " 5" does not. ExpenseDescriptions gives the label for each id.
        /// </summary>
        public static readonly HashSet<string> ValidExpenseIds = new HashSet<string>() {
                "290", "291",
                "5",
                "292",
                "4",
                "6",
                "7",
                "8",
                "9",
                "293",
                "11",
                "294",
                "12",
                "13", "295",
                    "14", "296",
                "15",
                "297",
                    "298",
                "299",
                "17"
        };

        /// <summary>
        /// This is a List rather than a set, so it keeps its order:
        /// PaymentsFromDependantsTowardSecuredDebts comes first, then Other. These are the same two
        /// types that IsAdminSupport flags.
        /// </summary>
        public static readonly List<SupportType> DefaultSupportTypes = new List<SupportType> { SupportType.PaymentsFromDependantsTowardSecuredDebts, SupportType.Other };

        /// <summary>
        /// IsOtherIncome reads this set. Because it is a HashSet, listing WagesJob2 twice still
        /// leaves one entry, so the set holds four distinct types.
        /// </summary>
        public static readonly HashSet<IncomeDetailType> OtherIncomeDetailTypes = new HashSet<IncomeDetailType> { IncomeDetailType.WagesJob2, IncomeDetailType.WagesJob2, IncomeDetailType.ChildOrSpouseMaintenance, IncomeDetailType.OtherNonTaxable, IncomeDetailType.OtherTaxable};

        /// <summary>
        /// CheckSolutionRequiresAnnatureSigning reads this list. It holds only STHA, which is also
        /// the one value IsInformalSolution accepts.
        /// </summary>
        public static readonly List<ReviveSuggestion> GetSolutionsRequiringESigning = new List<ReviveSuggestion> { ReviveSuggestion.STHA };
        /// <summary>
        /// IsGovernmentIncome reads this set, so an income counts as government income only when
        /// its type is one of these two.
        /// </summary>
        public static readonly HashSet<IncomeDetailType> GovernmentIncomeDetailTypes = new HashSet<IncomeDetailType> { IncomeDetailType.TaxableCentrelink, IncomeDetailType.NonTaxableCentrelink };

        /// <summary>
        /// IsAccommodationExpense reads these ids. ExpenseDescriptions labels them Rent, Board and
        /// Rates &amp; Body Corporate, and IsVisibleExpense shows each one only for the matching
        /// Residency.
        /// </summary>
        public static readonly HashSet<string> AccommodationExpenseIds = new HashSet<string> { "290", "291", "5" };
        
        /// <summary>
        /// IsAbnormalExpense reads these ids. The ids from "300" to "305" get labels from
        /// ExpenseDescriptions.
        /// </summary>
        public static readonly HashSet<string> AbnormalExpenseIds = new HashSet<string> { "14", "298", "299", "300", "301", "302", "303", "304", "305" };

        /// <summary>
        /// CheckIsValidVerificationType reads this list, so any RapidIdVerificationType not listed
        /// here is treated as not valid.
        /// </summary>
        public static readonly List<RapidIdVerificationType> ActiveRapidIdVerificationTypes = new List<RapidIdVerificationType> { RapidIdVerificationType.DriversLicence, RapidIdVerificationType.Passport };

        /// <summary>
        /// Returns true only for STHA. UpdateUnsecuredCreditorsBasedOnSolution uses this to tell
        /// the informal side from the formal side.
        /// </summary>
        public static bool IsInformalSolution(this ReviveSuggestion solution) {
            return solution == ReviveSuggestion.STHA;
        }

        /// <summary>
        /// Re-matches unsecured debts to creditors only when the chosen solution crosses between
        /// informal and formal compared with formData.DefaultSolution. Formal to formal and
        /// informal to informal leave the debts as they are. The method does not change
        /// DefaultSolution, so the caller must update it for later calls to compare against the new
        /// choice.
        /// </summary>
        public static void UpdateUnsecuredCreditorsBasedOnSolution(AppFormDataModel formData, ReviveSuggestion solution, List<ValidCreditorDto> validDACreditors, List<ValidCreditorDto> validIACreditors) {
            // Case: moving from the informal default to a formal solution. The debts are matched
            // against the DA creditor list.
            if (!solution.IsInformalSolution() && formData.DefaultSolution.IsInformalSolution()) {
                // * Update using new List of Creditors
                UpdateUnsecuredCreditorsByValidCreditors(formData.UnsecuredDebts, new HashSet<ValidCreditorDto>(validDACreditors));
            } else if (solution.IsInformalSolution() && !formData.DefaultSolution.IsInformalSolution()) {
                // Case: moving from a formal default to the informal solution. The debts are
                // matched against the IA creditor list.
                UpdateUnsecuredCreditorsByValidCreditors(formData.UnsecuredDebts, new HashSet<ValidCreditorDto>(validIACreditors));
            }
        }

        /// <summary>
        /// Changes each debt in place and returns nothing. Each debt is looked up by a linear scan
        /// of validCreditors, so the cost grows with debts times creditors. An empty creditor set
        /// clears every debt.
        /// </summary>
        public static void UpdateUnsecuredCreditorsByValidCreditors(IEnumerable<UnsecuredDebtsModel> unsecuredDebts, HashSet<ValidCreditorDto> validCreditors) {
            foreach (var unsecuredDebt in unsecuredDebts) {
                // Matching is an exact string equality between DisplayName and CreditorName.
                // Differences in case or spacing count as no match, and a null CreditorName
                // matches only a creditor whose DisplayName is also null.
                var creditor = validCreditors.FirstOrDefault(x => x.DisplayName == unsecuredDebt.CreditorName);
                // When a creditor matches, only the id is updated. The name is left unchanged
                // because it already equals DisplayName.
                if (creditor != null) {
                    unsecuredDebt.CreditorCntId = creditor.CreditorCntId;
                } else {
                    // A debt with no match loses both its name and its id, so the user must pick
                    // its creditor again from the new list.
                    unsecuredDebt.CreditorName = null;
                    unsecuredDebt.CreditorCntId = null;
                }
            }
        }

        /// <summary>
        /// GetImages adds the relative image paths to this prefix. Those paths are already
        /// percent-encoded, with %20 for spaces, so the joined string needs no further encoding.
        /// </summary>
        public const string BaseHubSpotUri = "https://solutions.sample-lender.example/hubfs/brand/img/";

        /// <summary>
        /// A getter that builds a new list on every read. Callers can therefore set IsCompleted on
        /// the items without affecting anyone else. The list order is the step order that
        /// IsVisibleProgress, GetNextRequiredProgress and UpdateFormProgress depend on.
        /// </summary>
        public static List<ProgressModel> ApplicationFormProgress {
            get {
                // Every step has Weighting 1f, so each step counts equally wherever the weights
                // are summed.
                return new List<ProgressModel> {
                    new ProgressModel { Id = ProgressAppForm.YourDetails, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.LivingArrangements, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.CurrentResidence, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.PreviousResidence, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.Employment, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.BusinessDealings, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.BusinessDetails, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.CompanyDetails, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.TrustDetails, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.YourCircumstances, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.LivingCostsIncreased, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.LostEmployment, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.IncomeReduction, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.LostSecondJob, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.PartnerLostEmployment, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.Overcommitment, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.UnexpectedExpenses, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.MedicalCircumstances, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.BirthOfChild, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.LostFamilyMember, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.RelationshipBreakdown, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.BusinessChallenges, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.NaturalDisaster, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.Addiction, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.Incarceration, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.AssetsDebts, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.UnsecuredDebts, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.YourIncome, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.PartnerIncome, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.LivingExpenses, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.BudgetSummary, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.Review, Weighting = 1f },
                    new ProgressModel { Id = ProgressAppForm.Solutions, Weighting = 1f }
                };
            }
        }

        /// <summary>
        /// Decides whether a step applies to this applicant. Business steps depend on
        /// EmploymentStatus being SelfEmployed plus the matching structure flag. Each circumstance
        /// step depends on its own flag. PartnerIncome depends on IsCouple. Any ProgressAppForm
        /// value not listed falls to false. Such a step is then left out of navigation, and
        /// UpdateFormProgress never marks it complete.
        /// </summary>
        public static bool CheckIsRequired(this ProgressAppForm progressId, AppFormDataModel formData) {
            return progressId switch {
                ProgressAppForm.YourDetails => true,
                ProgressAppForm.LivingArrangements => true,
                ProgressAppForm.CurrentResidence => true,
                ProgressAppForm.PreviousResidence => true,
                ProgressAppForm.Employment => true,
                ProgressAppForm.BusinessDealings => formData.EmploymentStatus == EmploymentStatus.SelfEmployed,
                ProgressAppForm.BusinessDetails => formData.EmploymentStatus == EmploymentStatus.SelfEmployed && (formData.IsSoleTrader || formData.IsPartnership),
                ProgressAppForm.CompanyDetails => formData.EmploymentStatus == EmploymentStatus.SelfEmployed && formData.IsCompanyDirector,
                ProgressAppForm.TrustDetails => formData.EmploymentStatus == EmploymentStatus.SelfEmployed && formData.IsTrust,
                ProgressAppForm.YourCircumstances => true,
                ProgressAppForm.LivingCostsIncreased => formData.IsLivingCostsIncreased,
                ProgressAppForm.LostEmployment => formData.IsLostEmployment,
                ProgressAppForm.IncomeReduction => formData.IsIncomeReduction,
                ProgressAppForm.LostSecondJob => formData.IsLostSecondJob,
                ProgressAppForm.PartnerLostEmployment => formData.IsPartnerLostEmployment,
                ProgressAppForm.Overcommitment => formData.IsOverCommitment,
                ProgressAppForm.UnexpectedExpenses => formData.IsUnexpectedExpenses,
                ProgressAppForm.MedicalCircumstances => formData.IsMedicalCircumstances,
                ProgressAppForm.BirthOfChild => formData.IsBirthOfChild,
                ProgressAppForm.LostFamilyMember => formData.IsLostFamilyMember,
                ProgressAppForm.RelationshipBreakdown => formData.IsRelationshipBreakdown,
                ProgressAppForm.BusinessChallenges => formData.IsBusinessChallenges,
                ProgressAppForm.NaturalDisaster => formData.IsNaturalDisaster,
                ProgressAppForm.Addiction => formData.IsAddiction,
                ProgressAppForm.Incarceration => formData.IsIncarceration,
                ProgressAppForm.AssetsDebts => true,
                ProgressAppForm.UnsecuredDebts => true,
                ProgressAppForm.YourIncome => true,
                ProgressAppForm.PartnerIncome => formData.IsCouple,
                ProgressAppForm.LivingExpenses => true,
                ProgressAppForm.BudgetSummary => true,
                ProgressAppForm.Review => true,
                ProgressAppForm.Solutions => true,
                _ => false,
            };
        }

        /// <summary>
        /// Returns false both when the step is absent from formProgress and when it is present but
        /// not complete. If the same id appears more than once, one completed entry is enough.
        /// </summary>
        public static bool IsCompleted(this ProgressAppForm progressId, List<ProgressModel> formProgress) {
            return formProgress.Any(x => x.Id == progressId && x.IsCompleted);
        }

        /// <summary>
        /// Only two income types can be hidden. SoleTrader is shown only to self-employed sole
        /// traders, and ChildOrSpouseMaintenance only when NoOfDependants is above zero. Every
        /// other type is always shown.
        /// </summary>
        public static bool IsVisibleIncome(this IncomeModel income, AppFormDataModel formData) {
            return income.IncomeDetailType switch {
                IncomeDetailType.SoleTrader => formData.EmploymentStatus == EmploymentStatus.SelfEmployed && formData.IsSoleTrader,
                IncomeDetailType.ChildOrSpouseMaintenance => formData.NoOfDependants > 0,
                _ => true
            };
        }

        /// <summary>
        /// Marks the income types in this switch as admin ones. All other types, including
        /// WagesJob1 and SoleTrader, return false.
        /// </summary>
        public static bool IsAdminIncome(this IncomeModel income) {
            return income.IncomeDetailType switch {
                IncomeDetailType.WagesJob2 => true,
                IncomeDetailType.TaxableCentrelink => true,
                IncomeDetailType.NonTaxableBenefits => true,
                IncomeDetailType.NetRental => true,
                IncomeDetailType.ChildOrSpouseMaintenance => true,
                _ => false,
            };
        }

        /// <summary>
        /// Both support types listed in DefaultSupportTypes are admin types. Any other SupportType
        /// value returns false.
        /// </summary>
        public static bool IsAdminSupport(this SupportModel support) {
            return support.SupportType switch {
                SupportType.PaymentsFromDependantsTowardSecuredDebts => true,
                SupportType.Other => true,
                _ => false,
            };
        }

        /// <summary>
        /// Picks by expense id. The accommodation ids show only for the matching Residency; for
        /// example, with Residency.Renting only "290" of the three is visible. The ids "13", "295"
        /// and "296" show only when NoOfDependants is above zero. Any other id, including null, is
        /// always visible.
        /// </summary>
        public static bool IsVisibleExpense(this ExpenseModel expense, AppFormDataModel formData) {
            return expense.ClnFldExpHdrLstId switch {
                "5" => formData.Residency is Residency.Own or Residency.Buying,
                "290" => formData.Residency == Residency.Renting,
                "291" => formData.Residency == Residency.FreeAccommodation,
                "295" => formData.NoOfDependants > 0,
                "296" => formData.NoOfDependants > 0,
                "13" => formData.NoOfDependants > 0,
                _ => true
            };
        }

        /// <summary>
        /// Only the ids "10", "298" and "16" count as admin expenses. Every other id, including
        /// null, returns false.
        /// </summary>
        public static bool IsAdminExpense(this ExpenseModel expense) {
            return expense.ClnFldExpHdrLstId switch {
                "10" => true,
                "298" => true,
                "16" => true,
                _ => false,
            };
        }

        /// <summary>
        /// Checks membership in OtherIncomeDetailTypes, so it returns true for WagesJob2,
        /// ChildOrSpouseMaintenance, OtherNonTaxable and OtherTaxable.
        /// </summary>
        public static bool IsOtherIncome(this IncomeModel income) {
            return OtherIncomeDetailTypes.Contains(income.IncomeDetailType);
        }

        /// <summary>
        /// True only for the two Centrelink types held in GovernmentIncomeDetailTypes.
        /// </summary>
        public static bool IsGovernmentIncome(this IncomeModel income) {
            return GovernmentIncomeDetailTypes.Contains(income.IncomeDetailType);
        }

        /// <summary>
        /// Looks the expense id up in AccommodationExpenseIds. A null id is simply not found and
        /// returns false.
        /// </summary>
        public static bool IsAccommodationExpense(this ExpenseModel expense) {
            return AccommodationExpenseIds.Contains(expense.ClnFldExpHdrLstId);
        }

        /// <summary>
        /// Looks the expense id up in AbnormalExpenseIds. A null id returns false.
        /// </summary>
        public static bool IsAbnormalExpense(this ExpenseModel expense) {
            return AbnormalExpenseIds.Contains(expense.ClnFldExpHdrLstId);
        }

        /// <summary>
        /// Returns helper text for four income types and null for all others. Callers must allow
        /// for null, as opposed to the empty string that Description returns.
        /// </summary>
        public static string GetAdditionalInfo(this IncomeModel income) {
            return income.IncomeDetailType switch {
                IncomeDetailType.NonTaxableCentrelink => "Please include Non-Taxable Centrelink here",
                IncomeDetailType.WagesJob1 => "Please include all wages, allowances, overtime, fringe benefits and salary sacrifice income from all employee activities",
                IncomeDetailType.SoleTrader => "Please include all income from self employment under sole trader/ABN, partnership, company or trust structures",
                IncomeDetailType.OtherTaxable => "Please include any income from other sources including trust distributions, investment activities and superannuation income streams",
                _ => null,
            };
        }

        /// <summary>
        /// Returns helper text only for the ids "11" and "12" and null for every other id.
        /// </summary>
        public static string GetAdditionalInfo(this ExpenseModel expense) {
            return expense.ClnFldExpHdrLstId switch {
                "11" => "Fuel, servicing, insurance, registration & maintenance",
                "12" => "Please include life, funeral, home and contents insurance costs",
                _ => null,
            };
        }

        /// <summary>
        /// Returns the step to show, or null when the move is not allowed. isNext true moves
        /// forward one step, false moves back one step, and null stays on the current step. Only
        /// required steps are counted, and the target may be at most one step past the last
        /// completed required step. Example: the required steps are A, B, C, D and A and B are
        /// complete, so lastCompletedIndex is 1. Moving next from B gives index 2, which is C.
        /// Moving next from C gives 3, which is above 2, so the result is null.
        /// </summary>
        public static ProgressAppForm? IsVisibleProgress(this ProgressAppForm progressId, List<ProgressModel> formProgress, AppFormDataModel formData, bool? isNext) {
            // The required steps are filtered in the order formProgress has them. Every index
            // below refers to this filtered list, not to formProgress.
            List<ProgressModel> requiredSteps = formProgress.Where(x => CheckIsRequired(x.Id, formData)).ToList();
            if (requiredSteps.Count == 0) {
                return null;
            }

            // Becomes -1 when no required step is complete. The limit below then allows only index
            // 0.
            int lastCompletedIndex = requiredSteps.FindLastIndex(x => x.IsCompleted);
            // The current step must itself be required and present. A hidden or unknown step
            // returns null rather than jumping somewhere else.
            int currentIndex = requiredSteps.FindIndex(x => x.Id == progressId);
            if(currentIndex == -1) {
                return null;
            }
            // Turns the three-valued isNext into a move of +1, -1 or 0. GetValueOrDefault turns
            // null into false for the first test, and the explicit comparison with false then
            // separates back from stay.
            int targetIndex = currentIndex + (isNext.GetValueOrDefault() ? 1 : (isNext == false ? (-1) : 0));
            // Three limits: nothing before the first step, nothing more than one past the last
            // completed step, and nothing past the end of the list.
            if (targetIndex < 0 || targetIndex > lastCompletedIndex + 1 || (targetIndex >= requiredSteps.Count)) {
                return null;
            }

            // Returns only the step id. The ProgressModel itself is not changed.
            return requiredSteps[targetIndex].Id;
        }

        /// <summary>
        /// Unlike IsVisibleProgress, this ignores completion and returns the next required step
        /// after progressId. It returns null when progressId is not required or not present, or
        /// when it is the last required step. Example: with required steps A, C, D, the result for
        /// C is D and the result for D is null.
        /// </summary>
        public static ProgressAppForm? GetNextRequiredProgress(this ProgressAppForm progressId, List<ProgressModel> formProgress, AppFormDataModel formData) {
            List<ProgressModel> requiredSteps = formProgress.Where(x => CheckIsRequired(x.Id, formData)).ToList();
            if (requiredSteps.Count == 0) {
                return null;
            }

            int currentIndex = requiredSteps.FindIndex(x => x.Id == progressId);
            if (currentIndex == -1) {
                return null;
            }
            // Guards the index below, so the last required step returns null instead of going past
            // the end of the list.
            if (currentIndex + 1 >= requiredSteps.Count) {
                return null;
            }

            return requiredSteps[currentIndex + 1].Id;
        }

        /// <summary>
        /// Builds a display label for an unsecured debt. If no nature is set, it falls back to a
        /// numbered generic label; otherwise it uses the nature's description, followed by the
        /// creditor name when there is one.
        /// </summary>
        public static string UnsecuredDebtDescription(this UnsecuredDebtsModel unsecuredDebt, AppFormDataModel formData) {
            if (unsecuredDebt.NatureOfDebt == NatureOfDebt.None) {
                // The number comes from the debt's position in formData.UnsecuredDebts. At index 2
                // the label is "Unsecured Debt 3". When IndexOf returns -1, the label has no
                // number.
                int index = formData.UnsecuredDebts.IndexOf(unsecuredDebt);
                return "Unsecured Debt" + ((index != -1) ? $" {index + 1}" : "");
            }

            // GetDescription turns the NatureOfDebt value into its display text, and the creditor
            // name is then added after " - ".
            string description = unsecuredDebt.NatureOfDebt.GetDescription();
            if (!string.IsNullOrEmpty(unsecuredDebt.CreditorName)) {
                description = description + " - " + unsecuredDebt.CreditorName;
            }

            return description;
        }

        /// <summary>
        /// Collects the ids of everything treated as an asset: each owned asset, then the current
        /// residence when Residency is Own or Buying, then the previous residence when it was owned
        /// and not sold. The result is a new list, so the caller may change it.
        /// </summary>
        public static IEnumerable<Guid> GetAssetIds(this AppFormDataModel formData) {
            List<Guid> assetIds = formData.AssetsOwned.Select(x => x.Id).ToList();
            // Renting and free accommodation do not add the current residence, because the
            // applicant does not own it.
            if (formData.Residency is Residency.Own or Residency.Buying) {
                assetIds.Add(formData.CurrentResidenceId);
            }

            // The explicit comparisons with true and false mean an unanswered (null) flag leaves
            // the previous residence out.
            if (formData.IsPreviousAddress == true && formData.OwnedPreviousProperty == true && formData.SoldPreviousProperty == false) {
                assetIds.Add(formData.PreviousResidenceId);
            }

            return assetIds;
        }

        /// <summary>
        /// Like UnsecuredDebtDescription, but with more detail. The account number and the amount
        /// are added only when a creditor name is present. An account number or amount without a
        /// creditor name is not shown.
        /// </summary>
        public static string SecuredDebtDescription(this SecuredDebtsModel securedDebt, AppFormDataModel formData) {
            if (securedDebt.NatureOfDebt == NatureOfDebt.None) {
                int index = formData.SecuredDebts.IndexOf(securedDebt);
                return "Secured Debt" + ((index != -1) ? $" {index + 1}" : "");
            }

            // Example: when a creditor name, an account number and a positive amount are all set,
            // the label reads as the nature text, then " - ", the creditor name, the account
            // number and the formatted amount, with single spaces between the last three.
            string description = securedDebt.NatureOfDebt.GetDescription();
            if (!string.IsNullOrEmpty(securedDebt.CreditorName)) {
                description = description + " - " + securedDebt.CreditorName;
                // The account number is added after a single space and only when it is not empty.
                if (!string.IsNullOrEmpty(securedDebt.AccountNumber)) {
                    description = description + " " + securedDebt.AccountNumber;
                }

                // An amount of zero or less is left out, so an unset or zero balance does not
                // appear as an amount in the label.
                if (securedDebt.AmountOwing > 0.0) {
                    description = description + " " + securedDebt.AmountOwing.ToStringCurrency("$0.00");
                }
            }

            return description;
        }

        /// <summary>
        /// Accepts only the document types in ActiveRapidIdVerificationTypes. Every other
        /// RapidIdVerificationType value returns false.
        /// </summary>
        public static bool CheckIsValidVerificationType(this RapidIdVerificationType verificationType) {
            return ActiveRapidIdVerificationTypes.Contains(verificationType);
        }

        /// <summary>
        /// Builds a one-line asset label: the value, then " - ", the street line, ", " and the
        /// suburb, then State and PostCode separated by spaces. Any comma the currency formatting
        /// produces is removed, so a thousands separator cannot be read as a second field. State is
        /// printed by its enum name.
        /// </summary>
        public static string ToAssetDescription(this PropertyModel property) {
            return property.AssetValue.ToStringCurrency("$0.00").Replace(",", string.Empty) + " - " + property.StreetAddressLine1 + ", " + property.Suburb + " " + property.State.ToString() + " " + property.PostCode;
        }

        /// <summary>
        /// Returns example licence images for one state, grouped so that each ImagesDisplayerModel
        /// holds one card version and its sides. Every call builds new lists. A state that is not
        /// listed gets an empty list, so callers can iterate without a null check.
        /// </summary>
        public static List<ImagesDisplayerModel> GetImages(this States value) {
            List<ImagesDisplayerModel> list = value switch {
                States.QLD => new List<ImagesDisplayerModel> {
                    new ImagesDisplayerModel {
                        GroupDescription = "Queensland Driver's Licence Example post 12 June 2019",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/QLD%20Front%20New.png",
                                AspectRatio = 1.50
                            },
                            new ImageDisplayModel {
                                Description = "Back:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/QLD%20Back.png",
                                AspectRatio = 1.72
                            }
                        }
                    },
                    new ImagesDisplayerModel {
                        GroupDescription = "Queensland Driver's Licence Example pre 12 June 2019",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/QLD%20Front%20Old.png",
                                AspectRatio = 1.50
                            }
                        }
                    }
                }
    ,
                States.NSW => new List<ImagesDisplayerModel> {
                    new ImagesDisplayerModel {
                        GroupDescription = "New South Wales Driver's Licence Card Example",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/NSW%20Front.png",
                                AspectRatio = 1.62
                            },
                            new ImageDisplayModel {
                                Description = "Back:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/NSW%20Back.png",
                                AspectRatio = 1.54
                            }
                        }
                    },
                    new ImagesDisplayerModel {
                        GroupDescription = "New South Wales Driver's Licence Digital Example",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Home Page:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/NSW%20Digital.png",
                                AspectRatio = 0.69
                            }
                        }
                    }
                }
    ,
                States.VIC => new List<ImagesDisplayerModel> {
                    new ImagesDisplayerModel {
                        GroupDescription = "Victoria Driver's Licence Example post 7 November 2022",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/VIC%20Front%20New.png",
                                AspectRatio = 1.61
                            },
                            new ImageDisplayModel {
                                Description = "Back:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/VIC%20Back%20New.png",
                                AspectRatio = 1.6
                            }
                        }
                    },
                    new ImagesDisplayerModel {
                        GroupDescription = "Victoria Driver's Licence Example pre 7 November 2022",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/VIC%20Front%20Old.png",
                                AspectRatio = 1.57
                            },
                            new ImageDisplayModel {
                                Description = "Back:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/VIC%20Back%20Old.png",
                                AspectRatio = 1.62
                            }
                        }
                    }
                }
    ,
                States.ACT => new List<ImagesDisplayerModel> {
                    new ImagesDisplayerModel {
                        GroupDescription = "Australian Capital Territory Licence Example",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/ACT%20Front.png",
                                AspectRatio = 1.6
                            }
                        }
                    }
                }
    ,
                States.TAS => new List<ImagesDisplayerModel> {
                    new ImagesDisplayerModel {
                        GroupDescription = "Tasmania Licence Example",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/TAS%20Front.png",
                                AspectRatio = 1.7
                            },
                            new ImageDisplayModel {
                                Description = "Back:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/TAS%20Back.png",
                                AspectRatio = 1.63
                            }
                        }
                    }
                }
    ,
                States.WA => new List<ImagesDisplayerModel> {
                    new ImagesDisplayerModel {
                        GroupDescription = "Western Australia Driver's Licence Example",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/WA%20Front.png",
                                AspectRatio = 1.58
                            },
                            new ImageDisplayModel {
                                Description = "Back:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/WA%20Back.png",
                                AspectRatio = 1.49
                            }
                        }
                    }
                }
    ,
                States.SA => new List<ImagesDisplayerModel> {
                    new ImagesDisplayerModel {
                        GroupDescription = "South Australia Driver's Licence Card Example",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/SA%20Front.png",
                                AspectRatio = 1.6
                            },
                            new ImageDisplayModel {
                                Description = "Back:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/SA%20Back.png",
                                AspectRatio = 1.59
                            }
                        }
                    },
                    new ImagesDisplayerModel {
                        GroupDescription = "South Australia Driver's Licence Digital Example",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Details:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/SA%20Digital%20Details%20Tab.png",
                                AspectRatio = 1.69
                            },
                            new ImageDisplayModel {
                                Description = "Overview:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/SA%20Digital%20Overview%20Tab.png",
                                AspectRatio = 1.5
                            }
                        }
                    }
                }
    ,
                States.NT => new List<ImagesDisplayerModel> {
                    new ImagesDisplayerModel {
                        GroupDescription = "Northern Territory Driver's Licence Example post 1 November 2020",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/NT%20Front%20New.png",
                                AspectRatio = 1.73
                            },
                            new ImageDisplayModel {
                                Description = "Back:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/NT%20Back%20New.png",
                                AspectRatio = 1.61
                            }
                        }
                    },
                    new ImagesDisplayerModel {
                        GroupDescription = "Northern Territory Driver's Licence Example pre 1 November 2020",
                        Images = new List<ImageDisplayModel>() {
                            new ImageDisplayModel {
                                Description = "Front:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/NT%20Front%20Old.png",
                                AspectRatio = 1.63
                            },
                            new ImageDisplayModel {
                                Description = "Back:",
                                ImageSrc = BaseHubSpotUri + "Drivers%20Licence%20Examples/NT%20Back%20Old.png",
                                AspectRatio = 1.55
                            }
                        }
                    }
                }
    ,
                _ => new List<ImagesDisplayerModel>()
            };
            // The value is held in a local variable only so that it can be returned.
            return list;
        }

        /// <summary>
        /// Reads GetSolutionsRequiringESigning, so only the solutions in that list need this
        /// signing step.
        /// </summary>
        public static bool CheckSolutionRequiresAnnatureSigning(this ReviveSuggestion solution) {
            return GetSolutionsRequiringESigning.Contains(solution);
        }

        /// <summary>
        /// Gives the display label for an income. formData may be null; in that case, and for
        /// anyone who is not a self-employed sole trader, SoleTrader gets the more general
        /// self-employment label. NetRental and DividendsAndInterest share one label. A type not
        /// listed gets an empty string.
        /// </summary>
        public static string Description(this IncomeModel income, AppFormDataModel formData) {
            return income.IncomeDetailType switch {
                IncomeDetailType.WagesJob1 => "Income from Employment (After Tax)",
                IncomeDetailType.SoleTrader => (formData != null && formData.EmploymentStatus == EmploymentStatus.SelfEmployed && formData.IsSoleTrader) ? "Net Business / Self Employment Income" : "Income from Self Employment",
                IncomeDetailType.NonTaxableCentrelink => "Government Support",
                IncomeDetailType.TaxableCentrelink => "Taxable Centrelink Income",
                IncomeDetailType.NonTaxableBenefits => "Allowances / Salary Sacrifice / Fringe Benefits",
                IncomeDetailType.NetRental => "Investment Income",
                IncomeDetailType.DividendsAndInterest => "Investment Income",
                IncomeDetailType.WagesJob2 => "Second Job Income (After Tax)",
                IncomeDetailType.ChildOrSpouseMaintenance => "Child Support",
                IncomeDetailType.OtherTaxable => "Other Income",
                _ => string.Empty
            };
        }

        /// <summary>
        /// Delegates to ExpenseDescriptions, so expense labels are defined in one place.
        /// </summary>
        public static string Description(this ExpenseModel expense) {
            return ExpenseDescriptions(expense.ClnFldExpHdrLstId);
        }

        /// <summary>
        /// Maps an expense header id to its label. It covers every id in ValidExpenseIds and
        /// AbnormalExpenseIds, and also "10" and "16". An unknown id, or null, falls to the discard
        /// case and returns an empty string rather than throwing.
        /// </summary>
        public static string ExpenseDescriptions(string id) {
            return id switch {
                "290" => "Rent",
                "291" => "Board",
                "5" => "Rates & Body Corporate",
                "292" => "Home Maintenance",
                "4" => "Food",
                "6" => "Phone and Internet",
                "7" => "TV & Entertainment",
                "8" => "Electricity, Gas or Water",
                "9" => "Health Insurance",
                "293" => "Medical and Pharmaceutical",
                "11" => "Car Costs",
                "294" => "Transport",
                "12" => "Other Insurances",
                "13" => "School Fees and Expenses",
                "295" => "Child Care",
                "14" => "Child Support and Maintenance Payments",
                "296" => "Other Child Expenses",
                "15" => "Clothing, Shoes and Hairdressing",
                "297" => "Incidentals",
                "299" => "Household Rental Goods",
                "17" => "Other Household Expenses",
                "300" => "Higher than average Car/Travel Costs",
                "301" => "Higher than average Medical Costs",
                "302" => "Life or Personal Accident Insurance",
                "303" => "Alcohol & Smoking Expenses",
                "304" => "Private School Fees",
                "305" => "Other",
                "10" => "Car Payments to Secured Creditors",
                "298" => "Payments to creditors not receiving dividend (including Fines/State Debts)",
                "16" => "Payments to Secured Creditors",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Gives labels for the two support types. Any other SupportType value returns an empty
        /// string.
        /// </summary>
        public static string Description(this SupportModel support) {
            return support.SupportType switch {
                SupportType.PaymentsFromDependantsTowardSecuredDebts => "Support from Dependants towards Secured Debts",
                SupportType.Other => "Other Support",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// True when at least one of the five circumstance checks qualifies. The || stops at the
        /// first step that qualifies, and the order does not change the result.
        /// </summary>
        public static bool CheckZALVOROSolution(this AppFormDataModel formData) {
            return ZALVOROQualifiedCheck(ProgressAppForm.LostEmployment, formData) || ZALVOROQualifiedCheck(ProgressAppForm.PartnerLostEmployment, formData) || ZALVOROQualifiedCheck(ProgressAppForm.IncomeReduction, formData) || ZALVOROQualifiedCheck(ProgressAppForm.NaturalDisaster, formData) || ZALVOROQualifiedCheck(ProgressAppForm.Incarceration, formData);
        }

        /// <summary>
        /// Tests whether one circumstance qualifies. The flag for that circumstance must be set,
        /// and the matching detail must meet its condition.
        /// </summary>
        public static bool ZALVOROQualifiedCheck(this ProgressAppForm progress, AppFormDataModel formData) {
            // The current UTC time is read once, so every window in this call uses the same
            // instant. DateTime comparison ignores Kind, so stored local dates are compared as
            // they are.
            DateTime utcNow = DateTime.UtcNow;

            // LostEmployment and PartnerLostEmployment require a new job whose start date is
            // strictly within six months on either side of now. IncomeReduction and Incarceration
            // require a date from now, inclusive, up to six months ahead, exclusive.
            // NaturalDisaster requires IsImpactedFinances to be exactly false. The comparisons
            // with true and false fail when a flag is null.
            return progress switch {
                ProgressAppForm.LostEmployment => (formData.IsLostEmployment && formData.LostEmployment.IsSinceGainedNewJob == true && formData.LostEmployment.DateStartNewJob < utcNow.AddMonths(6) && formData.LostEmployment.DateStartNewJob > utcNow.AddMonths(-6)),
                ProgressAppForm.PartnerLostEmployment => (formData.IsPartnerLostEmployment && formData.PartnerLostEmployment.IsSinceGainedNewJob == true && formData.PartnerLostEmployment.DateStartNewJob < utcNow.AddMonths(6) && formData.PartnerLostEmployment.DateStartNewJob > utcNow.AddMonths(-6)),
                ProgressAppForm.IncomeReduction => formData.IsIncomeReduction && formData.IncomeReduction!.IsExpectOvertimeHoursToReturn == true && formData.IncomeReduction.DateExpectThisToOccur < utcNow.AddMonths(6) && formData.IncomeReduction.DateExpectThisToOccur >= utcNow,
                ProgressAppForm.NaturalDisaster => formData.IsNaturalDisaster && formData.NaturalDisaster!.IsImpactedFinances == false,
                ProgressAppForm.Incarceration => formData.IsIncarceration && formData.Incarceration.IsOver == true && formData.Incarceration.ReleaseDate < utcNow.AddMonths(6) && formData.Incarceration.ReleaseDate >= utcNow,
                _ => false,
            };
        }
        /// <summary>
        /// Lists field-level differences between two snapshots. Each entry reads as a section label
        /// followed by a field name, then both values separated by "!=". Lists are compared by
        /// position, so reordering the same items reports differences. For secured debts, unsecured
        /// debts, incomes and expenses, differing counts add "&lt;section&gt;: Count unmatched" in
        /// place of the per-item checks.
        /// </summary>
        public static List<string> CompareFormDataInfo(this AppFormDataModel formData, AppFormDataModel? compareFormData) {
            List<string> differences = new List<string>();
            string formInfo = "Living Arrangements";
            // Values are compared with the types' own != operators. For strings this is an ordinal
            // comparison, so null and the empty string count as different.
            if (formData.MaritalStatus != compareFormData.MaritalStatus) {
                differences.Add($"{formInfo} : {formData.MaritalStatus} != {compareFormData.MaritalStatus}");
            }
            if (formData.NoOfDependants != compareFormData.NoOfDependants) {
                differences.Add($"{formInfo} No Of Dependants: {formData.NoOfDependants} != {compareFormData.NoOfDependants}");
            }
            formInfo = "Current Property";
            if (formData.Residency != compareFormData.Residency) {
                differences.Add($"{formInfo} Residency: {formData.Residency} != {compareFormData.Residency}");
            }
            if (formData.CurrentResidence.PostCode != compareFormData.CurrentResidence.PostCode) {
                differences.Add($"{formInfo} Post Code: {formData.CurrentResidence.PostCode} != {compareFormData.CurrentResidence.PostCode}");
            }
            if (formData.CurrentResidence.AssetValue != compareFormData.CurrentResidence.AssetValue) {
                differences.Add($"{formInfo} Asset Value: {formData.CurrentResidence.AssetValue} != {compareFormData.CurrentResidence.AssetValue}");
            }
            formInfo = "Previous Property";
            if(formData.PreviousResidence.AssetValue != compareFormData.PreviousResidence.AssetValue) {
                differences.Add($"{formInfo} Asset Value: {formData.PreviousResidence.AssetValue} != {compareFormData.PreviousResidence.AssetValue}");
            }
            if (formData.OwnedPreviousProperty != compareFormData.OwnedPreviousProperty) {
                differences.Add($"{formInfo} Did You Own Previous Property: {formData.OwnedPreviousProperty} != {compareFormData.OwnedPreviousProperty}");
            }
            if (formData.SoldPreviousProperty != compareFormData.SoldPreviousProperty) {
                differences.Add($"{formInfo} Did You Sell Previous Property: {formData.SoldPreviousProperty} != {compareFormData.SoldPreviousProperty}");
            }
            formInfo = "Employment";
            if (formData.EmploymentStatus != compareFormData.EmploymentStatus) {
                differences.Add($"{formInfo} Status: {formData.EmploymentStatus} != {compareFormData.EmploymentStatus}");
            }
            formInfo = "Other Properties";
            // Properties are compared only when both lists have the same length. When the counts
            // differ, this section adds no entries at all.
            if(formData.OtherPropertiesOwned.Count == compareFormData.OtherPropertiesOwned.Count) {
                for (int j = 0; j < formData.OtherPropertiesOwned.Count; j++) {
                    OtherPropertyModel formProperty = formData.OtherPropertiesOwned[j];
                    OtherPropertyModel compareProperty = compareFormData.OtherPropertiesOwned[j];
                    if(formProperty.Property.StreetAddressLine1 != compareProperty.Property.StreetAddressLine1) {
                        differences.Add($"{formInfo} Street Address Line 1: {formProperty.Property.StreetAddressLine1} != {compareProperty.Property.StreetAddressLine1}");
                    }
                    if(formProperty.Property.Suburb != compareProperty.Property.Suburb) {
                        differences.Add($"{formInfo} Suburb: {formProperty.Property.Suburb} != {compareProperty.Property.Suburb}");
                    }
                    if(formProperty.Property.State != compareProperty.Property.State) {
                        differences.Add($"{formInfo} State: {formProperty.Property.State} != {compareProperty.Property.State}");
                    }
                    if(formProperty.Property.PostCode != compareProperty.Property.PostCode) {
                        differences.Add($"{formInfo} PostCode: {formProperty.Property.PostCode} != {compareProperty.Property.PostCode}");
                    }
                    if(formProperty.Property.AssetValue != compareProperty.Property.AssetValue) {
                        differences.Add($"{formInfo} AssetValue: {formProperty.Property.AssetValue} != {compareProperty.Property.AssetValue}");
                    }
                    if(formProperty.IsStillOwn != compareProperty.IsStillOwn) {
                        differences.Add($"{formInfo} IsStillOwn: {formProperty.IsStillOwn} != {compareProperty.IsStillOwn}");
                    }
                    if(formProperty.IsPropertyForSale != compareProperty.IsPropertyForSale) {
                        differences.Add($"{formInfo} IsPropertyForSale: {formProperty.IsPropertyForSale} != {compareProperty.IsPropertyForSale}");
                    }
                    if(formProperty.DateSold != compareProperty.DateSold) {
                        differences.Add($"{formInfo} DateSold: {formProperty.DateSold} != {compareProperty.DateSold}");
                    }
                }
            }
            formInfo = "Secured Debts";
            // Each secured debt is compared with the debt at the same index in the other snapshot,
            // and all of its scalar fields and its vehicle details are checked.
            if (formData.SecuredDebts.Count == compareFormData.SecuredDebts.Count) {
                for (int i = 0; i < formData.SecuredDebts.Count; i++) {
                    SecuredDebtsModel formSecuredDebt = formData.SecuredDebts[i];
                    SecuredDebtsModel? comSecuredDebt = compareFormData.SecuredDebts[i];

                    if (formSecuredDebt.CreditorName != comSecuredDebt.CreditorName) {
                        differences.Add($"{formInfo} CreditorName: {formSecuredDebt.CreditorName} != {comSecuredDebt.CreditorName}");
                    }
                    if (formSecuredDebt.NatureOfDebt != comSecuredDebt.NatureOfDebt) {
                        differences.Add($"{formInfo} NatureOfDebt: {formSecuredDebt.NatureOfDebt} != {comSecuredDebt.NatureOfDebt}");
                    }
                    if (formSecuredDebt.AccountNumber != comSecuredDebt.AccountNumber) {
                        differences.Add($"{formInfo} CardAccountReferenceNumber: {formSecuredDebt.AccountNumber} != {comSecuredDebt.AccountNumber}");
                    }
                    if (formSecuredDebt.AmountOwing != comSecuredDebt.AmountOwing) {
                        differences.Add($"{formInfo} AmountOwing: {formSecuredDebt.AmountOwing} != {comSecuredDebt.AmountOwing}");
                    }
                    if (formSecuredDebt.RepaymentAmount != comSecuredDebt.RepaymentAmount) {
                        differences.Add($"{formInfo} RepaymentAmount: {formSecuredDebt.RepaymentAmount} != {comSecuredDebt.RepaymentAmount}");
                    }
                    if (formSecuredDebt.RepaymentFrequency != comSecuredDebt.RepaymentFrequency) {
                        differences.Add($"{formInfo} RepaymentFrequency: {formSecuredDebt.RepaymentFrequency} != {comSecuredDebt.RepaymentFrequency}");
                    }
                    if (formSecuredDebt.IsJoint != comSecuredDebt.IsJoint) {
                        differences.Add($"{formInfo} IsJoint: {formSecuredDebt.IsJoint} != {comSecuredDebt.IsJoint}");
                    }
                    if (formSecuredDebt.IsHardship != comSecuredDebt.IsHardship) {
                        differences.Add($"{formInfo} IsHardship: {formSecuredDebt.IsHardship} != {comSecuredDebt.IsHardship}");
                    }
                    if (formSecuredDebt.StatusOfDebt != comSecuredDebt.StatusOfDebt) {
                        differences.Add($"{formInfo} StatusOfDebt: {formSecuredDebt.StatusOfDebt} != {comSecuredDebt.StatusOfDebt}");
                    }
                    if (formSecuredDebt.AssetValue != comSecuredDebt.AssetValue) {
                        differences.Add($"{formInfo} AssetValue: {formSecuredDebt.AssetValue} != {comSecuredDebt.AssetValue}");
                    }
                    if (formSecuredDebt.AssetDescription != comSecuredDebt.AssetDescription) {
                        differences.Add($"{formInfo} : {formSecuredDebt.AssetDescription} != {comSecuredDebt.AssetDescription}");
                    }
                    // The vehicle fields get a label that adds " Vehicle" to the section name, so
                    // they can be told apart from the debt's own fields.
                    string vehicleInfo = formInfo + " Vehicle";
                    if (formSecuredDebt.VehicleDescription.Year != comSecuredDebt.VehicleDescription.Year) {
                        differences.Add($"{vehicleInfo} Year: {formSecuredDebt.VehicleDescription.Year} != {comSecuredDebt.VehicleDescription.Year}");
                    }
                    if (formSecuredDebt.VehicleDescription.Make != comSecuredDebt.VehicleDescription.Make) {
                        differences.Add($"{vehicleInfo} Make: {formSecuredDebt.VehicleDescription.Make} != {comSecuredDebt.VehicleDescription.Make}");
                    }
                    if (formSecuredDebt.VehicleDescription.TypeOrModel != comSecuredDebt.VehicleDescription.TypeOrModel) {
                        differences.Add($"{vehicleInfo} TypeOrModel: {formSecuredDebt.VehicleDescription.TypeOrModel} != {comSecuredDebt.VehicleDescription.TypeOrModel}");
                    }
                    if (formSecuredDebt.VehicleDescription.Transmission != comSecuredDebt.VehicleDescription.Transmission) {
                        differences.Add($"{vehicleInfo} Transmission: {formSecuredDebt.VehicleDescription.Transmission} != {comSecuredDebt.VehicleDescription.Transmission}");
                    }
                }
            } else {
                // When the counts differ, the per-debt checks are skipped and one marker entry is
                // added in their place.
                differences.Add(formInfo + ": Count unmatched");
            }
            formInfo = "Unsecured Debts";
            if (formData.UnsecuredDebts.Count == compareFormData.UnsecuredDebts.Count) {
                for (int i = 0; i < formData.UnsecuredDebts.Count; i++) {
                    UnsecuredDebtsModel formUnsecured = formData.UnsecuredDebts[i];
                    UnsecuredDebtsModel comUnsecured = compareFormData.UnsecuredDebts[i];

                    if (formUnsecured.CreditorName != comUnsecured.CreditorName) {
                        differences.Add($"{formInfo} CreditorName: {formUnsecured.CreditorName} != {comUnsecured.CreditorName}");
                    }
                    if (formUnsecured.NatureOfDebt != comUnsecured.NatureOfDebt) {
                        differences.Add($"{formInfo} NatureOfDebt: {formUnsecured.NatureOfDebt} != {comUnsecured.NatureOfDebt}");
                    }
                    if (formUnsecured.AccountNumber != comUnsecured.AccountNumber) {
                        differences.Add($"{formInfo} CardAccountReferenceNumber: {formUnsecured.AccountNumber} != {comUnsecured.AccountNumber}");
                    }
                    if (formUnsecured.AmountOwing != comUnsecured.AmountOwing) {
                        differences.Add($"{formInfo} AmountOwing: {formUnsecured.AmountOwing} != {comUnsecured.AmountOwing}");
                    }
                    if (formUnsecured.RepaymentAmount != comUnsecured.RepaymentAmount) {
                        differences.Add($"{formInfo} RepaymentAmount: {formUnsecured.RepaymentAmount} != {comUnsecured.RepaymentAmount}");
                    }
                    if (formUnsecured.RepaymentFrequency != comUnsecured.RepaymentFrequency) {
                        differences.Add($"{formInfo} RepaymentFrequency: {formUnsecured.RepaymentFrequency} != {comUnsecured.RepaymentFrequency}");
                    }
                    if (formUnsecured.IsHardship != comUnsecured.IsHardship) {
                        differences.Add($"{formInfo} IsHardship: {formUnsecured.IsHardship} != {comUnsecured.IsHardship}");
                    }
                    if (formUnsecured.IsJoint != comUnsecured.IsJoint) {
                        differences.Add($"{formInfo} IsJoint: {formUnsecured.IsJoint} != {comUnsecured.IsJoint}");
                    }
                    if (formUnsecured.StatusOfDebt != comUnsecured.StatusOfDebt) {
                        differences.Add($"{formInfo} StatusOfDebt: {formUnsecured.StatusOfDebt} != {comUnsecured.StatusOfDebt}");
                    }
                    if (formUnsecured.OpenDate != comUnsecured.OpenDate) {
                        differences.Add($"{formInfo} OpenDate: {formUnsecured.OpenDate} != {comUnsecured.OpenDate}");
                    }
                }
            } else {
                differences.Add(formInfo + ": Count unmatched");
            }
            formInfo = "Incomes";
            // Incomes are matched by position. The id, amount, frequency and PrilarenDescription
            // are compared.
            if (formData.Incomes.Count == compareFormData.Incomes.Count) {
                for (int i = 0; i < formData.Incomes.Count; i++) {
                    IncomeModel formIncome = formData.Incomes[i];
                    IncomeModel comIncome = compareFormData.Incomes[i];

                    if (formIncome.ClnFldIncLstId != comIncome.ClnFldIncLstId) {
                        differences.Add($"{formInfo} ClnFldIncLstId: {formIncome.ClnFldIncLstId} != {comIncome.ClnFldIncLstId}");
                    }
                    if (formIncome.Amount != comIncome.Amount) {
                        differences.Add($"{formInfo} Amount: {formIncome.Amount} != {comIncome.Amount}");
                    }
                    if (formIncome.Frequency != comIncome.Frequency) {
                        // Frequencies are printed through GetDescription rather than by their enum
                        // names, so the entry shows the display text.
                        differences.Add($"{formInfo} Repayment Frequency: {formIncome.Frequency.GetDescription()} != {comIncome.Frequency.GetDescription()}");
                    }
                    if (formIncome.PrilarenDescription != comIncome.PrilarenDescription) {
                        differences.Add($"{formInfo} Prilaren Description: {formIncome.PrilarenDescription} != {comIncome.PrilarenDescription}");
                    }
                }
            } else {
                differences.Add(formInfo + ": Count unmatched");
            }
            formInfo = "Expenses";
            if (formData.Expenses.Count == compareFormData.Expenses.Count) {
                for (int i = 0; i < formData.Expenses.Count; i++) {
                    ExpenseModel formExpense = formData.Expenses[i];
                    ExpenseModel comExpense = compareFormData.Expenses[i];

                    if (formExpense.ClnFldExpHdrLstId != comExpense.ClnFldExpHdrLstId) {
                        differences.Add($"{formInfo} ClnFldExpHdrLstId: {formExpense.ClnFldExpHdrLstId} != {comExpense.ClnFldExpHdrLstId}");
                    }
                    if (formExpense.Description != comExpense.Description) {
                        differences.Add($"{formInfo} Description: {formExpense.Description} != {comExpense.Description}");
                    }
                    if (formExpense.Amount != comExpense.Amount) {
                        differences.Add($"{formInfo} Amount: {formExpense.Amount} != {comExpense.Amount}");
                    }
                    if (formExpense.Frequency != comExpense.Frequency) {
                        differences.Add($"{formInfo} Repayment Frequency: {formExpense.Frequency.GetDescription()} != {comExpense.Frequency.GetDescription()}");
                    }
                    if (formExpense.PrilarenDescription != comExpense.PrilarenDescription) {
                        differences.Add($"{formInfo} Prilaren Description: {formExpense.PrilarenDescription} != {comExpense.PrilarenDescription}");
                    }
                }
            } else {
                differences.Add(formInfo + ": Count unmatched");
            }
            // These last two checks run whatever the list counts were, and they use the formInfo
            // label that is current at this point.
            if (formData.IsBankruptDebtagreement != compareFormData.IsBankruptDebtagreement) {
                differences.Add($"{formInfo} Is Bankrupt or Debt Agreement: {formData.IsBankruptDebtagreement} != {compareFormData.IsBankruptDebtagreement}");
            }
            if (formData.YearBankruptcyFinalised != compareFormData.YearBankruptcyFinalised) {
                differences.Add($"{formInfo} Year Bankruptcy Finalised: {formData.YearBankruptcyFinalised} != {compareFormData.YearBankruptcyFinalised}");
            }
            return differences;
        }

        /// <summary>
        /// Maps a debt-agreement check index from 0 to 6 to its reason text. Any other index
        /// returns an empty string.
        /// </summary>
        public static string GetFailedDebtAgreementDescription(this int index) {
            return index switch {
                0 => "Current ability to meet repayment requirements",
                1 => "Equity exceeding required thresholds",
                2 => "Income exceeding required thresholds",
                3 => "Insufficient number of unsecured creditors",
                4 => "Bankrupt or Insolvent in the last 10 years",
                5 => "Secured debt shortfall exceeding required thresholds",
                6 => "Insufficient unsecured debt",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// checks[i] being true means check i failed, and its reason is added in index order.
        /// Example: [false, true, false, true] gives the reasons for 1 and 3, the equity and the
        /// creditor-count messages. A true flag past index 6 adds an empty string.
        /// </summary>
        public static List<string> DisplayFailedDebtAgreementChecks(this List<bool> checks) {
            List<string> list = new List<string>();
            for (int i = 0; i < checks.Count; i++) {
                if (checks[i]) {
                    list.Add(GetFailedDebtAgreementDescription(i));
                }
            }

            return list;
        }

        /// <summary>
        /// Only indexes 0 and 1 have informal-arrangement reasons. Any other index returns an empty
        /// string.
        /// </summary>
        public static string GetFailedInformalArrangementDescription(this int index) {
            return index switch {
                0 => "Current ability to meet repayment requirements",
                1 => "Insufficient unsecured debt",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Works like DisplayFailedDebtAgreementChecks, but with the informal-arrangement reason
        /// table. A true flag at index 2 or above adds an empty string.
        /// </summary>
        public static List<string> DisplayFailedInformalArrangementChecks(this List<bool> checks) {
            List<string> list = new List<string>();
            for (int i = 0; i < checks.Count; i++) {
                if (checks[i]) {
                    list.Add(GetFailedInformalArrangementDescription(i));
                }
            }

            return list;
        }

        /// <summary>
        /// Maps a refinance check index from 0 to 3 to its reason text. Any other index returns an
        /// empty string.
        /// </summary>
        public static string GetFailedRefinanceDescription(this int index) {
            return index switch {
                0 => "Limited property value being accessible at this point in time",
                1 => "Current ability to meet repayment requirements",
                2 => "Primary income source is government assistance",
                3 => "Insufficient financial liabilities",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// This overload maps one bankruptcy check index from 0 to 2 to its text. The
        /// List&lt;bool&gt; overload below calls it for each failed check.
        /// </summary>
        public static string DisplayFailedBankruptcyChecks(this int index) {
            return index switch {
                0 => "Income exceeding required thresholds",
                1 => "Property value exceeding threshold limits",
                2 => "Not currently employed or a home owner",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Collects the reasons for each true flag in index order. Example: [true, false, true]
        /// gives the income-threshold and not-employed-or-home-owner reasons.
        /// </summary>
        public static List<string> DisplayFailedBankruptcyChecks(this List<bool> checks) {
            List<string> list = new List<string>();
            for (int i = 0; i < checks.Count; i++) {
                if (checks[i]) {
                    list.Add(DisplayFailedBankruptcyChecks(i));
                }
            }

            return list;
        }

        /// <summary>
        /// Converts a numeric string code to MaritalStatus. Null, unknown codes and padded text
        /// such as " 1" all give MaritalStatus.None.
        /// </summary>
        public static MaritalStatus ToMaritalStatusEnum(this string str) {
            return str switch {
                "0" => MaritalStatus.Single,
                "1" => MaritalStatus.Married,
                "2" => MaritalStatus.Defacto,
                "3" => MaritalStatus.Separated,
                "4" => MaritalStatus.Widowed,
                _ => MaritalStatus.None,
            };
        }

        /// <summary>
        /// Converts the codes "0" to "2" to CeasedTrading values. Anything else gives
        /// CeasedTrading.None.
        /// </summary>
        public static CeasedTrading ToCeasedTradingEnum(this string str) {
            return str switch {
                "0" => CeasedTrading.CeasedNotUnderAdministration,
                "1" => CeasedTrading.CeasedUnderAdministration,
                "2" => CeasedTrading.NotCeasedTrading,
                _ => CeasedTrading.None,
            };
        }

        /// <summary>
        /// The codes are not contiguous. "2" and any unlisted code, including null, map to
        /// AssetType.None.
        /// </summary>
        public static AssetType ToAssetType(this string str) {
            return str switch {
                "1" => AssetType.BankAccounts,
                "3" => AssetType.MotorVehicle,
                "4" => AssetType.BusinessAssets,
                "5" => AssetType.HouseholdEffects,
                "6" => AssetType.Boat,
                "7" => AssetType.Shares,
                "8" => AssetType.Investment,
                _ => AssetType.None,
            };
        }

        /// <summary>
        /// Both "6" and "7" map to BusinessSecurity, so the mapping cannot be reversed to recover
        /// the original code. Any code not listed, including null, gives NatureOfDebt.None.
        /// </summary>
        public static NatureOfDebt ToNatureOfDebt(this string str) {
            return str switch {
                "1" => NatureOfDebt.CreditCard,
                "2" => NatureOfDebt.StoreCard,
                "3" => NatureOfDebt.PersonalLoan,
                "4" => NatureOfDebt.HouseMortgage,
                "5" => NatureOfDebt.MotorVehicleSecurity,
                "6" => NatureOfDebt.BusinessSecurity,
                "7" => NatureOfDebt.BusinessSecurity,
                "8" => NatureOfDebt.OverdrawnAccount,
                "18" => NatureOfDebt.Other,
                "25" => NatureOfDebt.BillofSale,
                "27" => NatureOfDebt.HirePurchase,
                "28" => NatureOfDebt.Lease,
                "31" => NatureOfDebt.PayDayLoan,
                "32" => NatureOfDebt.BuyNowPayLater,
                "33" => NatureOfDebt.TaxDebt,
                _ => NatureOfDebt.None,
            };
        }

        /// <summary>
        /// Changes the items of formProgress in place and returns the same list. A required,
        /// incomplete step is marked completed and updated when it lies before the last completed
        /// required step, or when it is the step progressId. Example: the steps are 0 to 5, all
        /// required, and 0 and 3 are complete. If progressId is step 4, then steps 1, 2 and 4 are
        /// marked.
        /// </summary>
        public static List<ProgressModel> UpdateFormProgress(this ProgressAppForm progressId, List<ProgressModel> formProgress, AppFormDataModel formData) {
            // This index counts positions in the whole formProgress list, not in a filtered one,
            // so the loop below can compare it directly with i. It is -1 when nothing required is
            // complete, and then only the progressId step can be marked.
            int lastCompletionIndex = formProgress.FindLastIndex(x => x.IsCompleted && CheckIsRequired(x.Id, formData));
            for(int i = 0; i < formProgress.Count; i++) {
                ProgressModel item = formProgress[i];
                // Steps that are not required are never touched, and steps that are already
                // complete keep their existing IsUpdated value.
                if (CheckIsRequired(item.Id, formData) && item.IsCompleted == false) {
                    // The comparison is strict, so the last completed step is not revisited. The
                    // id check marks the current step even when it lies beyond all completed
                    // steps.
                    if (i < lastCompletionIndex || item.Id == progressId) {
                        item.IsCompleted = true;
                        item.IsUpdated = true;
                    }
                }
            }

            // The same list instance comes back. The caller's original list has already been
            // changed.
            return formProgress;
        }
    }
}
