/*
 * Validates the answers about losing a second job. The loss date must be present and fall between
 * 1899 and now, at least one reason flag must be set, other-reason details are required when that
 * flag is set, and the looking-for-another-second-job answer must not be empty. The rules are
 * registered once in the constructor, and each When predicate is evaluated against the model on
 * every validation call.
 */
using System;
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm
{
    public class LossOfSecondJobModelValidator : AbstractValidator<LostSecondJobModel>
    {
        public LossOfSecondJobModelValidator()
        {
            RuleFor(x => x.DateLoseSecondJob)
                .NotEmpty()
                .WithMessage("Field empty. Please enter a date.")
                .Custom((dateLoseSecondJob, context) =>
                {
                    // A null date makes both lifted comparisons false, so it yields only the
                    // NotEmpty failure; a date in 1898, or any moment after the current UTC time,
                    // fails.
                    if ((dateLoseSecondJob?.Year < 1899) || (dateLoseSecondJob > DateTime.UtcNow))
                    {
                        context.AddFailure("Invalid date. Please select a date in the past.");
                    }
                });

            // With all eight flags false, the rule below always adds exactly one failure, reported
            // against IsOtherReason.
            When(
                x =>
                    !x.IsEmployerReasoning &&
                    !x.IsBusinessDownsizing &&
                    !x.IsOtherResponsibilities &&
                    !x.IsMedicalCircumstances &&
                    !x.IsBirthOfChild &&
                    !x.IsLostFamilyMember &&
                    !x.IsRelationshipBreakdown &&
                    !x.IsOtherReason,
                () =>
                {
                    RuleFor(x => x.IsOtherReason)
                        .Custom((value, context) =>
                        {
                            context.AddFailure("Field empty. Please select at least one option.");
                        });
                }
            );

            When(
                x => x.IsOtherReason,
                () =>
                {
                    RuleFor(x => x.OtherReasonDetails)
                        .NotEmpty()
                        .WithMessage("Field empty. Please ensure the above field is filled in.");
                }
            );

            RuleFor(x => x.IsLookingAnotherSecondJob)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
        }
    }
}
