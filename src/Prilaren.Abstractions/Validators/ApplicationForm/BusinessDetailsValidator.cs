/*
 * Checks the business section of an application form: name, industry and start date must be filled
 * in, the address goes through PropertyModelValidator, and a partner name is needed only when
 * IsPartnership is true.
 */
using System.Linq;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class BusinessDetailsValidator : AbstractValidator<AppFormDataModel>
{
    public BusinessDetailsValidator()
    {
        RuleFor(x => x.BusinessName)
             .NotEmpty()
                 .WithMessage("Field empty. Please ensure the above field is filled in.");

        When(x => x.IsPartnership == true, () =>
        {
            RuleFor(x => x.BusinessPartnerName)
                .NotEmpty()
                     .WithMessage("Field empty. Please ensure the above field is filled in.")
                .Custom((businessPartnerName, context) =>
                {
                    // Empty names are left to NotEmpty so they fail with one message, not two. A
                    // non-empty name passes if it holds at least one letter, so "A1" passes and
                    // "123" fails.
                    if (!string.IsNullOrEmpty(businessPartnerName))
                    {
                        if (!businessPartnerName.Any(char.IsLetter))
                        {
                            context.AddFailure("Invalid input. Please ensure all characters are letters.");
                        }
                    }
                });
        });

        RuleFor(x => x.BusinessIndustry)
             .NotEmpty()
                 .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.BusinessAddress)
            .SetValidator(new PropertyModelValidator());

        RuleFor(x => x.BusinessStartDate)
             .NotEmpty()
                 .WithMessage("Field empty. Please enter a date.");
    }
}
