/*
 * Caps the supporting statement at 2000 characters, so a 2001-character statement fails with this
 * message.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class ESMComplianceValidator : AbstractValidator<AppFormDataModel> {
    public ESMComplianceValidator() {
        RuleFor(x => x.SupportingStatement).MaximumLength(2000).WithMessage("The maximum character limit for supporting statement is 2000 characters");
    }
}
