using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class DependantAgeModelValidator : AbstractValidator<DependantAgeModel>
{
	public DependantAgeModelValidator()
	{
		// NotNull treats only an absent age as missing, so a dependant aged 0 passes.
		RuleFor(x => x.Age).NotNull();
	}
}
