/*
 * Checks the previous-residence answers as a nested chain: the has-previous-address answer is
 * required, then the residence itself, whether it was owned, whether it was sold and the sale
 * date, each step only when the one before it was answered yes.
 * CompliancePreviousResidenceValidator reuses all of these rules on the same model and adds a
 * minimum-stay rule.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm
{
    public class PreviousResidenceValidator : AbstractValidator<AppFormDataModel>
    {
        public PreviousResidenceValidator()
        {
            RuleFor(x => x.IsPreviousAddress).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

            // When the flag is true but PreviousResidence is null, none of the nested rules run,
            // so the ownership and sale questions go unchecked.
            When(x => x.IsPreviousAddress.GetValueOrDefault() && x.PreviousResidence != null, () =>
            {
                RuleFor(x => x.PreviousResidence).SetValidator(new PropertyModelValidator());

                RuleFor(x => x.OwnedPreviousProperty).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

                When(x => x.OwnedPreviousProperty.GetValueOrDefault(), () =>
                {
                    RuleFor(x => x.SoldPreviousProperty).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

                    // The sale date is required only when all three answers (previous address,
                    // owned, sold) are true.
                    When(x => x.SoldPreviousProperty.GetValueOrDefault(), () =>
                    {
                        RuleFor(x => x.DateSoldPreviousProperty).NotEmpty().WithMessage("Field empty. Please enter a date.");
                    });
                });
            });
        }
    }

    public class CompliancePreviousResidenceValidator : AbstractValidator<AppFormDataModel>
    {
        public CompliancePreviousResidenceValidator()
        {
            // Applying PreviousResidenceValidator to the whole instance runs every base rule
            // first, so this validator's results are the base failures plus its own.
            RuleFor(x => x).SetValidator(new PreviousResidenceValidator());

            // For example, 3 years at the current address requires a previous address, while 5 or
            // more does not. A null IsPreviousAddress under 5 years fails twice, once from the
            // base NotEmpty and once from Equal(true).
            When(x => x.YearsAtCurrentAddress < 5, () =>
            {
                RuleFor(x => x.IsPreviousAddress).Equal(true).WithMessage("Previous address must be selected if you have lived at your current residence for less than 5 years.");
            });
        }
    }
}
