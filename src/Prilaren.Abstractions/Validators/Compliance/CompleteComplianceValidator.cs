/*
 * Checks a whole application form against every compliance section at once, by running each
 * section validator over the same form model and combining their failures into one result.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class CompleteComplianceValidator : AbstractValidator<AppFormDataModel>
{
    public CompleteComplianceValidator()
    {
        // RuleFor(x => x) targets the model itself, so each chained child validator receives the
        // entire form rather than a single property.
        RuleFor(x => x)
            .SetValidator(new DebtorComplianceValidator())
            .SetValidator(new SOA1ComplianceValidator())
            .SetValidator(new SOA234ComplianceValidator())
            .SetValidator(new SOA5ComplianceValidator())
            .SetValidator(new SOA89ComplianceValidator())
            .SetValidator(new SOA10ComplianceValidator())
            .SetValidator(new ESBComplianceValidator())
            .SetValidator(new ESCComplianceValidator())
            .SetValidator(new ESDComplianceValidator())
            .SetValidator(new ESEComplianceValidator())
            .SetValidator(new ESFGComplianceValidator())
            .SetValidator(new ESKLComplianceValidator())
            .SetValidator(new ESMComplianceValidator());
    }
}
