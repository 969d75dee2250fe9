/*
 * Checks self-employment details on the application data: sole traders and partnerships need a
 * business name, industry and address, while company directors need company name, industry,
 * trading name, address and a share-sale answer. Share-sale details are demanded only when shares
 * were sold. Addresses are checked by nesting PropertyModelValidator.
 */
using System;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class SOA89ComplianceValidator : AbstractValidator<AppFormDataModel>
{
    public SOA89ComplianceValidator()
    {
        When(x => x.EmploymentStatus == EmploymentStatus.SelfEmployed && (x.IsSoleTrader || x.IsPartnership), () =>
        {
            RuleFor(x => x.BusinessName)
                .NotEmpty()
                .WithMessage("Business name is not specified");
            RuleFor(x => x.BusinessAddress).SetValidator(new PropertyModelValidator());
            RuleFor(x => x.BusinessIndustry)
                .NotEmpty()
                .WithMessage("Business industry is not specified");
        });
        // This block and the one above are independent, so a self-employed record flagged as both
        // sole trader and company director is checked by both.
        When(x => x.EmploymentStatus == EmploymentStatus.SelfEmployed && x.IsCompanyDirector, () =>
        {
            RuleFor(x => x.CompanyName)
                .NotEmpty()
                .WithMessage("Company name is not specified");
            RuleFor(x => x.CompanyIndustry)
                .NotEmpty()
                .WithMessage("Company industry is not specified");
            RuleFor(x => x.CompanyAddress).SetValidator(new PropertyModelValidator());
            RuleFor(x => x.TradingName)
                .NotEmpty()
                .WithMessage("Company trading name is not specified");
            RuleFor(x => x.IsSoldShares)
                .NotEmpty()
                .WithMessage("Sold company shares is not specified");
            // Nested inside the director block, so this applies only to self-employed directors
            // whose IsSoldShares is true; null counts as not sold.
            When(x => x.IsSoldShares.GetValueOrDefault(), () =>
            {
                RuleFor(x => x.NumSharesSold)
                    .NotEmpty()
                    .WithMessage("Number of company shares sold is not specified");
                RuleFor(x => x.DateSharesSold)
                    .NotEmpty()
                    .WithMessage("Date company shares were sold is not specified")
                    .Custom(((dateSharesSold, context) =>
                    {
                        // Accepts only dates from two years before the current UTC time up to now;
                        // a sale three years ago, or a future date, adds this failure.
                        if (dateSharesSold < DateTime.UtcNow.AddYears(-2) || dateSharesSold > DateTime.UtcNow)
                        {
                            context.AddFailure("Date company shares were sold is more than 2 years");
                        }
                    }));
                RuleFor(x => x.ShareSaleProceeds)
                    .NotEmpty()
                    .WithMessage("Company share sale proceeds is not specified");
            });
        });
    }
}
