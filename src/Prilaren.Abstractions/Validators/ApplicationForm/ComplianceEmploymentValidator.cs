/*
 * Checks the employer details on the application form: occupation code, employer name and the
 * employer address, using the property-model rules. These rules apply only to full-time, part-time
 * or self-employed applicants; any other status, including None, adds nothing.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class
    ComplianceEmploymentValidator : AbstractValidator<AppFormDataModel>
{
	public ComplianceEmploymentValidator()
	{
		When(x => x is
		{
			EmploymentStatus:
				EmploymentStatus.FullTime or
				EmploymentStatus.PartTime or
				EmploymentStatus.SelfEmployed
		}, () =>
		{
			RuleFor(x => x.OccupationCode).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
			RuleFor(x => x.EmployerName).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
			RuleFor(x => x.EmployerAddress).SetValidator(new PropertyModelValidator());
		});
	}
}
