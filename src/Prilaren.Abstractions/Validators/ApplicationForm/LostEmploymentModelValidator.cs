/*
 * Validates the lost-employment answers in two stages. The loss date and the gained-new-job answer
 * are always checked, and that answer then chooses which follow-up rules apply. A true answer
 * requires a start date for the new job. An explicit false requires at least one reason flag and,
 * for the other reason, its details. A null answer matches neither branch, so only the empty
 * failure is reported.
 */
using System;
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm
{
    public class LostEmploymentModelValidator : AbstractValidator<LostEmploymentModel>
    {
        public LostEmploymentModelValidator()
        {
            RuleFor(x => x.DateLoseJob)
                .NotEmpty()
                .WithMessage("Field empty. Please enter a date.")
                .Custom((dateLoseJob, context) =>
                {
                    // A null date skips this check because lifted comparisons with null are false;
                    // years before 1899 and instants after the current UTC time fail.
                    if ((dateLoseJob?.Year < 1899) || (dateLoseJob > DateTime.UtcNow))
                    {
                        context.AddFailure("Invalid date. Please select a date in the past.");
                    }
                });

            RuleFor(x => x.IsSinceGainedNewJob)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");

            When(
                x => x.IsSinceGainedNewJob.GetValueOrDefault(),
                () =>
                {
                    RuleFor(x => x.DateStartNewJob)
                        .NotEmpty()
                        .WithMessage("Field empty. Please enter a date.")
                        .Custom((dateStartedNewJob, context) =>
                        {
                            // Unlike the loss date, the new-job start date may lie up to two years
                            // ahead: a start 18 months from now passes, and one 30 months ahead
                            // fails.
                            if ((dateStartedNewJob?.Year < 1899) || (dateStartedNewJob > DateTime.UtcNow.AddYears(2)))
                            {
                                context.AddFailure("Invalid date. Date out of range.");
                            }
                        });
                }
            );

            When(
                x =>
                    x.IsSinceGainedNewJob == false,
                () =>
                {
                    // Nested under the false branch, so the reason flags are ignored entirely when
                    // a new job was gained or the answer is null.
                    When(x =>
                        !x.IsGainingSkills &&
                        !x.IsUnableToFindEmployment &&
                        !x.IsMedicalCircumstances &&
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
                }
            );
        }
    }
}
