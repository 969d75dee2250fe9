/*
 * Requires a partner's names and annual income for married or de facto customers, and an
 * occupation code for self-employed, full-time or part-time workers.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class SOA234ComplianceValidator : AbstractValidator<AppFormDataModel> {
    public SOA234ComplianceValidator() {
        // Any other marital status leaves all three partner fields unchecked.
        When(x => x.MaritalStatus is MaritalStatus.Married or MaritalStatus.Defacto, () => {
            RuleFor(x => x.PartnerFirstName).NotEmpty().WithMessage("Partner's first name is not specified");
            RuleFor(x => x.PartnerLastName).NotEmpty().WithMessage("Partner's last name is not specified");
            RuleFor(x => x.PartnerAnnualIncome).NotEmpty().WithMessage("Partner's annual income is not specified");
        });

        // Any other employment status skips the occupation code check.
        When(x => x.EmploymentStatus is EmploymentStatus.SelfEmployed or EmploymentStatus.FullTime or EmploymentStatus.PartTime, () => {
            RuleFor(x => x.OccupationCode).NotEmpty().WithMessage("Employment occupation code is not specified");
        });
    }
}
