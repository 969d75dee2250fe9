/*
 * Checks the current-residence step: that a residency option was chosen, that years and months at
 * the address are given, and that the address passes the property-model rules.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class CurrentResidenceValidator : AbstractValidator<AppFormDataModel>
{
	public CurrentResidenceValidator()
	{
		// Months hold only the part left over after whole years, so 12 passes and 13 fails. A null
		// value is not greater than 12, so it passes here and is caught by the NotNull rule below.
		RuleFor(x => x.MonthsAtCurrentAddress).Custom((durationAtCurrentAddressMonths, context) =>
		{
			var result = durationAtCurrentAddressMonths > 12;
			if (result)
			{
				context.AddFailure("Invalid Number of Months");
			}
		});

		RuleFor(x => x.Residency).Custom((residency, context) =>
		{
			if (residency == Residency.None)
			{
				context.AddFailure("Field empty. Please select an option.");
			}
		});

		RuleFor(x => x.YearsAtCurrentAddress).NotNull().WithMessage("Field empty. Please ensure the above field is filled in.");
		// NotNull accepts zero, so an answer of exactly whole years with 0 months passes
		// here.
		RuleFor(x => x.MonthsAtCurrentAddress).NotNull().WithMessage("Field empty. Please ensure the above field is filled in.");
		RuleFor(x => x.CurrentResidence).SetValidator(new PropertyModelValidator());
	}
}
