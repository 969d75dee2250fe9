/*
 * Checks the addictions section of the application form: at least one addiction and at least one
 * reason must be ticked, the detail and help answers are required, and whether help was sought
 * decides if a support date or IsRequireSupport is asked for.
 */
using System;
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class AddictionsModelValidator : AbstractValidator<AddictionsModel>
{
    public AddictionsModelValidator()
    {
        // When no addiction box is ticked, a rule that always fails is attached to
        // IsOtherAddiction, so the single error shows against that field.
        When(x => !x.IsGambling && !x.IsAlcohol && !x.IsDrug && !x.IsOtherAddiction,
            () => { RuleFor(x => x.IsOtherAddiction).Custom(((value, context) => { context.AddFailure("Field empty. Please select at least one option."); })); });

        RuleFor(x => x.AddictionDetails)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        RuleFor(x => x.IsStruggling)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        RuleFor(x => x.IsSoughtHelp)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        // GetValueOrDefault treats a null answer as no, so the support date is required only when
        // help is explicitly confirmed.
        When(x => x.IsSoughtHelp.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.DateReceivedSupport)
                .NotEmpty()
                .WithMessage("Field empty. Please enter a date.")
                .Custom(((dateAddictionStarted, context) =>
                {
                    // For a null date the year is null and both lifted comparisons are false, so
                    // only NotEmpty reports it; a date in 1850 or after the current UTC time
                    // fails.
                    var dateAddictionStartedYear = dateAddictionStarted?.Year;
                    if (dateAddictionStartedYear < 1899 || dateAddictionStarted > DateTime.UtcNow)
                        context.AddFailure("Invalid date. Please select a date in the past.");
                }));
        });
        // Compares with false, so a null IsSoughtHelp requires neither the date nor
        // IsRequireSupport.
        When(x => x.IsSoughtHelp == false, () =>
        {
            RuleFor(x => x.IsRequireSupport)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
        });

        // The same always-failing pattern as the addiction check, with the error placed on
        // IsOtherReason.
        When(x => !x.IsLostEmployment && !x.IsIncomeReduction && !x.IsLostSecondJob && !x.IsOvercommitment &&
                  !x.IsRelationshipBreakdown && !x.IsOtherReason,
            () => { RuleFor(x => x.IsOtherReason).Custom(((value, context) => { context.AddFailure("Field empty. Please select at least one option."); })); });

        When(x => x.IsOtherReason, () =>
        {
            RuleFor(x => x.OtherReasonDetails)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
}
