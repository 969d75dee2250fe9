/*
 * Validates the company section of an application form for admin use by first running every
 * CompanyDetailsValidator rule against the whole model, then checking share count and sale date
 * only when IsSoldShares is true. A null IsSoldShares counts as false, and a null share count or
 * date passes its own check.
 */
using System;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class AdminCompanyDetailsValidator : AbstractValidator<AppFormDataModel>
{
    public AdminCompanyDetailsValidator()
    {
        RuleFor(x => x)
            .SetValidator(new CompanyDetailsValidator());

        When(x => x.IsSoldShares.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.NumSharesSold)
                .Custom((numShares, context) =>
                {
                    if (numShares.HasValue && numShares <= 0)
                    {
                        context.AddFailure("Number of shares sold must be at least 1.");
                    }
                });

            RuleFor(x => x.DateSharesSold)
                .Custom((dateSharesSold, context) =>
                {
                    // Both bounds are read from the UTC clock at validation time, so the accepted
                    // window slides: anything from exactly two years back up to the present moment
                    // passes.
                    if (dateSharesSold.HasValue && (dateSharesSold < DateTime.UtcNow.AddYears(-2) || dateSharesSold > DateTime.UtcNow))
                    {
                        context.AddFailure("Invalid date. Date out of range.");
                    }
                });
        });
    }
}
