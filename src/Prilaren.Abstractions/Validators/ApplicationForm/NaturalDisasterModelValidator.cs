/*
 * Checks a natural-disaster answer set: the occurrence date must be present and fall between year
 * 1899 and the current UTC time, the details and finance-impact answers must be filled, and at
 * least one reason flag must be set. When the other-reason flag is set, its details are also
 * required.
 */
using System;
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm
{
    public class NaturalDisasterModelValidator : AbstractValidator<NaturalDisasterModel>
    {
        public NaturalDisasterModelValidator()
        {
            RuleFor(x => x.DateOfOccurance).NotEmpty().WithMessage("Field empty. Please enter a date.").Custom((dateOfOccurance, context) =>
            {
                // A null date makes both lifted comparisons false, so only the NotEmpty message is
                // reported for it. A year of 1850 fails the first test, and any moment after now
                // fails the second; year 1899 itself passes.
                if (1899 > dateOfOccurance?.Year || dateOfOccurance > DateTime.UtcNow)
                {
                    context.AddFailure("Invalid date. Please select a date in the past.");
                }
            });

            RuleFor(x => x.NaturalDisasterDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

            RuleFor(x => x.IsImpactedFinances).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

            // Every one of the eight reason flags is at its default, meaning none was ticked.
            When(x => (x.IsLivingCostsIncreased == default && x.IsLostEmployment == default && x.IsIncomeReduction == default && x.IsLostSecondJob == default && x.IsPartnerLostEmployment == default
            && x.IsOvercommitment == default && x.IsUnexpectedExpenses == default && x.IsOtherReason == default), () =>
            {
                // The delegate adds its failure without looking at the value, so the "select one
                // option" error always attaches to IsOtherReason whenever the condition above
                // holds.
                RuleFor(x => x.IsOtherReason).Custom((value, context) => { context.AddFailure("Field empty. Please select at least one option."); });
            });

            When(x => x.IsOtherReason, () =>
            {
                RuleFor(x => x.OtherReasonDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            });
        }
    }
}
