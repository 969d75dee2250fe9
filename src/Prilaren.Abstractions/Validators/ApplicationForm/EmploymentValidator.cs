/*
 * Validates the employment step of the application form. An employment status must always be
 * chosen. Full-time, part-time and self-employed applicants must also give a job title, industry,
 * length of employment, net pay with a pay period and weekly hours, and their employer suburb,
 * post code and name are checked. When HasNoJob is set, years and months unemployed are required
 * instead.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class EmploymentValidator : AbstractValidator<AppFormDataModel>
{
	public EmploymentValidator()
	{
		RuleFor(x => x.EmploymentStatus).Custom((employmentStatus, context) =>
		{
			if (employmentStatus == EmploymentStatus.None)
			{
				context.AddFailure("Field empty. Please select an option.");
			}
		});

		When(x => x is
		{
			EmploymentStatus:
				EmploymentStatus.FullTime or
				EmploymentStatus.PartTime or
				EmploymentStatus.SelfEmployed
		}, () =>
		{
			RuleFor(x => x.JobTitle).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
			RuleFor(x => x.Industry).Custom((industry, context) =>
			{
				if (industry == Industry.None)
				{
					context.AddFailure("Field empty. Please ensure the above field is filled in.");
				}
			});

			// Cascade Stop ends the chain at the first failure. A blank value reports only the
			// empty message, and text that is not a number reports only the number message. For
			// example, "200" parses as a number but fails the 168 limit.
			RuleFor(x => x.LengthOfEmployment)
				.Cascade(CascadeMode.Stop)
				.NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.")
				.Must(value => { return decimal.TryParse(value, out decimal _); }).WithMessage("Please enter a valid number.")
				.Must(value => { return (decimal.TryParse(value, out decimal decimalValue) && decimalValue <= 168); })
				.WithMessage("Invalid length of employment.");

			RuleFor(x => x.NetPay)
				.NotNull().WithMessage("Field empty. Please ensure the above field is filled in.")
				.DependentRules(() =>
				{
					// This check sits inside DependentRules, so it runs only after NetPay passes
					// NotNull. A missing pay period then adds a failure on PayPeriod itself.
					When(x => x.PayPeriod == Frequency.None, () =>
					{
						RuleFor(x => x.PayPeriod).Custom((_, context) =>
						{
							context.AddFailure("Field empty. Please ensure the above field is filled in.");
						});
					});
				});
			RuleFor(x => x.WeeklyWorkHours).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.")
				.LessThanOrEqualTo(168).WithMessage("Invalid number of hours in a week");

			// The pattern allows runs of letters joined by single spaces, apostrophes or hyphens,
			// so "Glen Ora" passes and "St. Ives" fails. The pattern check is skipped for an empty
			// suburb, but the 85-character limit still applies.
			RuleFor(x => x.EmployerAddress.Suburb)
				.Matches(@"^[A-Za-z]+(?:[ '-][A-Za-z]+)*$").When(x => !string.IsNullOrEmpty(x.EmployerAddress.Suburb))
				.WithMessage("Suburb cannot contain special characters")
				.MaximumLength(85).WithMessage("Suburb name is invalid");

			When(x => !string.IsNullOrWhiteSpace(x.EmployerAddress.PostCode), () =>
			{
				RuleFor(x => x.EmployerAddress.PostCode).Length(4)
						.Must((model, postCode) => Int32.TryParse(postCode, out _))
						.WithMessage("Invalid post code. Please ensure the number provided is 4-digits long.")
					;
			});

			RuleFor(x => x.EmployerName).Custom((employerName, context) =>
			{
				if (!string.IsNullOrEmpty(employerName))
				{
					// Only a name with no letter at all fails, such as "123"; "A1 Traders" passes.
					if (!employerName.Any(char.IsLetter))
					{
						context.AddFailure("Invalid input. Please ensure all characters are letters.");
					}
				}
			});
		});
		When(x => x.HasNoJob, () =>
		{
			RuleFor(x => x.YearsUnemployed).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
			RuleFor(x => x.MonthsUnemployed).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
		});
	}
}
