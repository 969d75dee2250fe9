/*
 * Checks the reduction-of-income answers: at least one of twelve cause flags must be set, and
 * other-cause details are required when that cause is ticked. Ticking reduced hours opens a nested
 * section with its own date, an overtime-return question, and then either an expected return date
 * or at least one of eight reasons why hours will not return, with details for the other reason.
 */
using System;
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm
{
    public class ReductionOfIncomeModelValidator : AbstractValidator<ReductionOfIncomeModel>
    {
        public ReductionOfIncomeModelValidator()
        {
            // True only when all twelve cause flags are at their default, so nothing was ticked.
            When(x => (x.IsHoursReduced == default && x.IsLostEmployment == default && x.IsLostSecondJob == default && x.IsPartnerLostEmployment == default
            && x.IsMedicalCircumstances == default && x.IsBirthOfChild == default && x.IsLostFamilyMember == default && x.IsRelationshipBreakdown == default
            && x.IsBusinessChallenges == default && x.IsNaturalDisaster == default && x.IsIncarceration == default && x.IsOtherCause == default), () =>
            {
                // The failure is added whenever the condition holds and is reported against
                // IsOtherCause regardless of its value.
                RuleFor(x => x.IsOtherCause).Custom((value, context) => { context.AddFailure("Field empty. Please select at least one option."); });
            });

            When(x => x.IsOtherCause, () =>
            {
                RuleFor(x => x.OtherCauseDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            });

            When(x => x.IsHoursReduced, () =>
            {
                RuleFor(x => x.DateHoursReduced).NotEmpty().WithMessage("Field empty. Please enter a date.")
                    .Custom((dateHoursReduced, context) =>
                    {
                        // A null date makes both comparisons false, leaving only the NotEmpty
                        // message; a year below 1899 or any moment after now fails.
                        if (1899 > dateHoursReduced?.Year || dateHoursReduced > DateTime.UtcNow)
                        {
                            context.AddFailure("Invalid date. Please select a date in the past.");
                        }
                    });

                RuleFor(x => x.IsExpectOvertimeHoursToReturn).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

                // GetValueOrDefault treats an unanswered question as no, so the expected date is
                // required only for an explicit yes.
                When(x => x.IsExpectOvertimeHoursToReturn.GetValueOrDefault(), () =>
                {
                    RuleFor(x => x.DateExpectThisToOccur).NotEmpty().WithMessage("Field empty. Please enter a date.")
                        .Custom((dateExpectThisToOccur, context) =>
                        {
                            // Unlike the reduction date, this expected date may lie in the future,
                            // up to 100 years from the current UTC time; a date 2 years ahead
                            // passes, while one 101 years ahead fails.
                            if (1899 > dateExpectThisToOccur?.Year || dateExpectThisToOccur > DateTime.UtcNow.AddYears(100))
                            {
                                context.AddFailure("Invalid date. Date out of range.");
                            }
                        });
                });

                // Comparing with false skips this block when the answer is null, so an unanswered
                // question is reported only by the NotEmpty rule above.
                When(x => x.IsExpectOvertimeHoursToReturn == false, () =>
                {
                    // True only when all eight reason flags are at their default.
                    When(x => (x.IsHoursUnavailable == default && x.IsEmployerReasoning == default && x.IsOtherResponsibilites == default
                    && x.IsMedicalCircumstancesReason == default && x.IsBirthOfChildReason == default && x.IsLostFamilyMemberReason == default
                    && x.IsRelationshipBreakdownReason == default && x.IsOtherReason == default), () =>
                    {
                        RuleFor(x => x.IsOtherReason).Custom((value, context) => { context.AddFailure("Field empty. Please select at least one option."); });
                    });

                    // Because this sits inside the hours-reduced and not-returning branches,
                    // OtherReasonDetails is not checked when IsOtherReason is set under any other
                    // combination of answers.
                    When(x => x.IsOtherReason, () =>
                    {
                        RuleFor(x => x.OtherReasonDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
                    });
                });
            });
        }
    }
}
