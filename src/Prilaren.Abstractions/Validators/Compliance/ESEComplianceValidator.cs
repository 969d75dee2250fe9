/*
 * Applies the nature-of-debt and account-number checks only to unsecured debts flagged as
 * contingent, and adds no uniqueness check on account numbers.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class ESEComplianceValidator : AbstractValidator<AppFormDataModel>
{
    public ESEComplianceValidator()
    {
        RuleForEach(x => x.UnsecuredDebts).ChildRules(unsecuredDebts =>
        {
            // This is the exact complement of the condition in ESDComplianceValidator, so a debt's
            // flag decides which of the two validators checks its fields.
            unsecuredDebts.When(x => x.IsContingentDebt == true, () =>
            {
                unsecuredDebts.RuleFor(unsecuredDebt => unsecuredDebt.NatureOfDebt).NotEqual(NatureOfDebt.None)
                    .WithMessage("Nature of debt is not specified");
                unsecuredDebts.RuleFor(unsecuredDebt => unsecuredDebt.AccountNumber).NotEmpty()
                    .WithMessage("Unsecured creditor account number is not specified");
            });
        });
    }
}
