/*
 * Validates the debtor's personal details on an application form: a title containing a letter, a
 * specified gender, a birth date from 1899 onward that makes the person at least eighteen, and the
 * current residence, which is passed to the property validator.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class DebtorComplianceValidator : AbstractValidator<AppFormDataModel>
{
    public DebtorComplianceValidator()
    {
        RuleFor(x => x.Title).Custom((title, context) =>
        {
            // A title such as "123" or "." fails because it contains no letter.
            if (string.IsNullOrEmpty(title) || !title.Any(char.IsLetter))
            {
                context.AddFailure("title is not specified");
            }
        });
        RuleFor(x => x.Gender).Custom((gender, context) =>
        {
            if (gender == Gender.NotSpecified)
            {
                context.AddFailure("Gender is not specified");
            }
        });
        RuleFor(x => x.BirthDate).NotEmpty().WithMessage("DOB is not specified")
            .Custom((dob, context) =>
            {
                var birthYear = dob?.Year;
                // A birth year of 1898 fails and 1899 passes; when the date is null the comparison
                // with a null year is false, so only the NotEmpty message is reported.
                var minYear = 1899;
                if (minYear > birthYear)
                {
                    context.AddFailure("DOB invalid date range");
                }
            })
            .Custom((dob, context) =>
            {
                // The full birth date is compared with the date eighteen years ago, so a person
                // whose eighteenth birthday is still to come fails.
                var adultMaxDate = DateTime.UtcNow.Date.AddYears(-18);
                if (dob?.Date > adultMaxDate)
                {
                    context.AddFailure("DOB minimum age is 18 years old");
                }
            });
        RuleFor(x => x.CurrentResidence).SetValidator(new PropertyModelValidator());       
    }
}
