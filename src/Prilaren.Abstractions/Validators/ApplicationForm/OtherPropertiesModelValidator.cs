/*
 * Checks an owned-property entry: its nested property fields go through PropertyModelValidator,
 * the still-owned answer is required, and then either the for-sale answer (still owned) or the
 * sale date (not owned) is required.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm
{
    public class OtherPropertiesModelValidator : AbstractValidator<OtherPropertyModel>
    {
        public OtherPropertiesModelValidator()
        {
            RuleFor(x => x.Property).SetValidator(new PropertyModelValidator());

            RuleFor(x => x.IsStillOwn).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

            // GetValueOrDefault turns a null answer into false, so this branch runs only for an
            // explicit true.
            When(x => x.IsStillOwn.GetValueOrDefault(), () =>
            {
                RuleFor(x => x.IsPropertyForSale).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            });

            // Comparing with false excludes null, so an unanswered IsStillOwn triggers neither
            // branch and only the NotEmpty failure above is reported.
            When(x => x.IsStillOwn == false, () =>
            {
                RuleFor(x => x.DateSold).NotEmpty().WithMessage("Field empty. Please enter a date.");
            });
        }
    }
}
