/*
 * Supplies the validation checks for the circumstances step of the application form. Each
 * circumstance model has its own FluentValidator held in a static property. ValidationMethods maps
 * each ProgressAppForm stage to a lambda that runs the matching validator and returns its result.
 * Because the validators are static, one instance of each is shared by every StepTwo instance, and
 * their state is not per page.
 */
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Content;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Validators.ApplicationForm;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Portal.Extensions;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Services;
using Fluxor;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class StepTwo : BaseApplicationFormPages
{

    /// <summary>
    /// Public and static, so other components can show the same text without holding a StepTwo
    /// instance.
    /// </summary>
    public static readonly string RestrictedRemoveMessage = "You must have at least one other circumstance selected before removing this one";
    /// <summary>
    /// These properties have public setters, and the lambdas in ValidationMethods read them at call
    /// time. Replacing one swaps the validator its stage uses, and setting one to null makes that
    /// stage pass.
    /// </summary>
    public static FluentValidator<YourCircumstancesValidator> YourCircumstancesValidation { get; set; } = new FluentValidator<YourCircumstancesValidator>();
    public static FluentValidator<LivingCostIncreasedModelValidator> LivingCostIncreasedModelValidation { get; set; } = new FluentValidator<LivingCostIncreasedModelValidator>();
    public static FluentValidator<LostEmploymentModelValidator> LostEmploymentModelValidation { get; set; } = new FluentValidator<LostEmploymentModelValidator>();
    public static FluentValidator<ReductionOfIncomeModelValidator> ReductionOfIncomeModelValidation { get; set; } = new FluentValidator<ReductionOfIncomeModelValidator>();
    public static FluentValidator<LossOfSecondJobModelValidator> LossOfSecondJobModelValidation { get; set; } = new FluentValidator<LossOfSecondJobModelValidator>();
    /// <summary>
    /// Same validator type as LostEmploymentModelValidation but a separate instance, so the partner
    /// stage and the applicant's own stage are validated independently.
    /// </summary>
    public static FluentValidator<LostEmploymentModelValidator> PartnerLostEmploymentModelValidation { get; set; } = new FluentValidator<LostEmploymentModelValidator>();
    public static FluentValidator<OvercommitmentOnCreditModelValidator> OvercommitmentOnCreditModelValidation { get; set; } = new FluentValidator<OvercommitmentOnCreditModelValidator>();
    public static FluentValidator<UnexpectedExpensesModelValidator> UnexpectedExpensesModelValidation { get; set; } = new FluentValidator<UnexpectedExpensesModelValidator>();
    public static FluentValidator<MedicalCircumstancesModelValidator> MedicalCircumstancesModelValidation { get; set; } = new FluentValidator<MedicalCircumstancesModelValidator>();
    public static FluentValidator<AdditionToTheFamilyModelValidator> AdditionToTheFamilyModelValidation { get; set; } = new FluentValidator<AdditionToTheFamilyModelValidator>();
    public static FluentValidator<RelationshipBreakdownModelValidator> RelationshipBreakdownModelValidation { get; set; } = new FluentValidator<RelationshipBreakdownModelValidator>();
    public static FluentValidator<BusinessFailureModelValidator> BusinessFailureModelValidation { get; set; } = new FluentValidator<BusinessFailureModelValidator>();
    public static FluentValidator<NaturalDisasterModelValidator> NaturalDisasterModelValidation { get; set; } = new FluentValidator<NaturalDisasterModelValidator>();

    /// <summary>
    /// These lambdas sit in a property initializer, where instance members cannot be referenced, so
    /// they reach the validators through static properties. The ?? true makes a missing validator
    /// count as valid: with BusinessFailureModelValidation null, the BusinessChallenges entry
    /// returns true. Stage and validator names differ in places, such as BirthOfChild using
    /// AdditionToTheFamilyModelValidation. Keys must stay unique, because a duplicate key makes
    /// this initializer throw when the component is constructed.
    /// </summary>
    protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = new()
    {
        {
            ProgressAppForm.YourCircumstances,
            ()=> YourCircumstancesValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.LivingCostsIncreased,
            ()=> LivingCostIncreasedModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.LostEmployment,
            ()=> LostEmploymentModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.IncomeReduction,
            ()=> ReductionOfIncomeModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.LostSecondJob,
            ()=> LossOfSecondJobModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.PartnerLostEmployment,
            ()=> PartnerLostEmploymentModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.Overcommitment,
            ()=> OvercommitmentOnCreditModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.UnexpectedExpenses,
            ()=> UnexpectedExpensesModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.MedicalCircumstances,
            ()=> MedicalCircumstancesModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.BirthOfChild,
            ()=> AdditionToTheFamilyModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.RelationshipBreakdown,
            ()=> RelationshipBreakdownModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.BusinessChallenges,
            ()=> BusinessFailureModelValidation?.Validate() ?? true
        },
        {
            ProgressAppForm.NaturalDisaster,
            ()=> NaturalDisasterModelValidation?.Validate() ?? true
        }

    };

}
