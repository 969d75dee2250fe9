/*
 * Requires at least one business structure: when the sole trader, partnership, company director
 * and trust answers all compare equal to false, one failure is recorded against IsTrust.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class BusinessDealingsValidator : AbstractValidator<AppFormDataModel>
{
    public BusinessDealingsValidator()
    {
        When(x => x.IsSoleTrader == false && x.IsPartnership == false && x.IsCompanyDirector == false && x.IsTrust == false, () =>
        {
            RuleFor(x => x.IsTrust)
                .Custom((businessStructure, context) =>
                {
                    context.AddFailure("Field empty. Please select at least one option.");
                });
        });
    }
}
