/*
 * Requires a birth country only when the customer is marked as born overseas; a null or false flag
 * skips the check.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class SOA1ComplianceValidator : AbstractValidator<AppFormDataModel> {
    public SOA1ComplianceValidator() {
        When(x => x.IsBornOverseas == true, () => {
            RuleFor(x => x.BirthCountry).NotEmpty().WithMessage("Customer's birth country is not specified");
        });
    }
}
