/*
 * Requires an age on every dependant entry whenever the form reports at least one dependant.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class ESKLComplianceValidator : AbstractValidator<AppFormDataModel> {
    public ESKLComplianceValidator() {
        // A count of zero or less skips every entry.
        When(x => x.NoOfDependants > 0, () => {
            RuleForEach(x => x.DependantAges).ChildRules(_ =>
            {
                _.RuleFor(age => age).NotEmpty().WithMessage("Dependant does not have an age specified");
            });
        });
    }
}
