using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class DependantAgeModelValidator : AbstractValidator<DependantAgeModel>
{
	public DependantAgeModelValidator()
	{
		// NotEmpty treats a default age as missing, so a dependant aged 0 fails.
		RuleFor(x => x.Age).NotEmpty();
	}
}
