/*
 * Checks the form's unsecured debts: account numbers must be unique across the whole list,
 * contingent or not, while the per-debt nature and account-number checks apply only to debts not
 * flagged as contingent.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class ESDComplianceValidator : AbstractValidator<AppFormDataModel>
{
    public ESDComplianceValidator()
    {
        RuleFor(x => x.UnsecuredDebts)
            .Must(x => x.Select(d => d.AccountNumber).Distinct().Count() == x.Count)
            .WithMessage("Each unsecured debt must have a unique account number");
        RuleForEach(x => x.UnsecuredDebts).ChildRules(unsecuredDebts =>
        {
            // Any flag value other than true gets these checks, so false and unset both qualify;
            // debts flagged true are checked by ESEComplianceValidator instead.
            unsecuredDebts.When(x => x.IsContingentDebt != true, () =>
            {
                unsecuredDebts.RuleFor(unsecuredDebt => unsecuredDebt.NatureOfDebt).NotEqual(NatureOfDebt.None)
                    .WithMessage("Nature of debt is not specified");
                unsecuredDebts.RuleFor(unsecuredDebt => unsecuredDebt.AccountNumber).NotEmpty()
                    .WithMessage("Unsecured creditor account number is not specified");
            });
        });
    }
}
