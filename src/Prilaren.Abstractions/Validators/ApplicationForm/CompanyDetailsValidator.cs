/*
 * Requires company name, industry and trading name to be filled in and checks the company address
 * with PropertyModelValidator. AdminCompanyDetailsValidator runs these same rules on the whole
 * form model before its share checks.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class CompanyDetailsValidator : AbstractValidator<AppFormDataModel>
{
    public CompanyDetailsValidator()
    {
        RuleFor(x => x.CompanyName)
             .NotEmpty()
                 .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.CompanyIndustry)
             .NotEmpty()
                 .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.CompanyAddress)
            .SetValidator(new PropertyModelValidator());

        RuleFor(x => x.TradingName)
             .NotEmpty()
                 .WithMessage("Field empty. Please ensure the above field is filled in.");
    }
}
