/*
 * Requires previous-address details for a customer with under five years at the current address;
 * for example 4 years requires IsPreviousAddress to be true, while 5 or more adds no rule.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class SOA5ComplianceValidator : AbstractValidator<AppFormDataModel>
{
    public SOA5ComplianceValidator()
    {
        When(x => x.YearsAtCurrentAddress < 5, () =>
        {
            RuleFor(x => x.IsPreviousAddress)
                .Equal(true)
                .WithMessage("Previous residence details are required because the customer has not resided at the current address for at least five years");
        });
    }
}
