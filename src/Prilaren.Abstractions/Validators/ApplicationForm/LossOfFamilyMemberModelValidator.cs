/*
 * Validates the answers about a family member's death. The relation must be chosen, with details
 * required when it is Other, and the date of death must lie between 1899 and now. At least one of
 * ten circumstance flags must be set, with details required for the other reason, and the two
 * questions on added responsibilities and legal disputes must be answered.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;
public class LossOfFamilyMemberModelValidator : AbstractValidator<LostFamilyMemberModel>
{
    public LossOfFamilyMemberModelValidator()
    {
        RuleFor(x => x.IsRelative).Custom((isRelative, context) =>
        {
            if (isRelative == IsRelative.None)
            {
                context.AddFailure("Field empty. Please select an option.");
            }
        });
        
        When(x => x.IsRelative == IsRelative.Other, () =>
        {
            RuleFor(x => x.OtherRelativeDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        });
        
        RuleFor(x => x.DateRelativeDeathOccur).NotEmpty().WithMessage("Field empty. Please enter a date.")
            .Custom((dateRelativeDeathOccur, context) =>
            {
                // A null date fails NotEmpty and, since lifted comparisons with null are false,
                // adds no second failure here; a death dated after the current UTC time is
                // rejected.
                if (dateRelativeDeathOccur?.Year < 1899 || dateRelativeDeathOccur > DateTime.UtcNow)
                {
                    context.AddFailure("Invalid date. Please select a date in the past.");
                }
            });

        When(x => x.IsLivingCostsIncreased == false &&
                x.IsLostEmployment == false &&
                x.IsIncomeReduction == false &&
                x.IsLostSecondJob == false &&
                x.IsPartnerLostEmployment == false &&
                x.IsOvercommitment == false &&
                x.IsUnexpectedExpenses == false &&
                x.IsMedicalCircumstances == false &&
                x.IsRelationshipBreakdown == false &&
                x.IsOtherReason == false, () =>
                {
                    // The When gate has already checked all ten flags, so this rule fails
                    // unconditionally and ties the message to IsOtherReason.
                    RuleFor(x => x.IsOtherReason).Custom((value, context) =>
                    {
                        context.AddFailure("Field empty. Please select at least one option.");
                    });
                });
        
        When(x => x.IsOtherReason == true, () =>
        {
            RuleFor(x => x.OtherReasonDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        });
        
        RuleFor(x => x.IsAdditionalFinancialResponsibilities).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        RuleFor(x => x.IsOnGoingLegalDisputesAndCost).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
    }
}
