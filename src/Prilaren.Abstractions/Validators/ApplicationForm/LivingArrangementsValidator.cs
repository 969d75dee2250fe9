/*
 * Checks the living-arrangements part of the application form model. A marital status must be
 * chosen, partner names and income become required for married or de facto applicants, and a
 * dependant count must be given.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;
public class LivingArrangementsValidator : AbstractValidator<AppFormDataModel>
{
    public LivingArrangementsValidator()
    {
        RuleFor(x => x.MaritalStatus).Custom((maritalStatus, context) =>
        {
            if (maritalStatus == MaritalStatus.None)
            {
                context.AddFailure("Field empty. Please select an option.");
            }
        });

        When(model => model.MaritalStatus is MaritalStatus.Married or MaritalStatus.Defacto, () =>
        {
            RuleFor(x => x.PartnerFirstName).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            RuleFor(x => x.PartnerLastName).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            RuleFor(x => x.PartnerAnnualIncome).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        });
        
        RuleFor(x => x.NoOfDependants).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        When(x => x.NoOfDependants > 0, () =>
        {
            // Each entry of DependantAges goes through DependantAgeModelValidator only when the
            // count is above zero, whatever the list's length.
            RuleForEach(x => x.DependantAges).SetValidator(new DependantAgeModelValidator());
        });
    }
}
