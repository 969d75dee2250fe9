/*
 * Checks each unsecured and secured debt on the form: a debt owed to a related creditor must state
 * the relationship, and one that was also purchased must have its account number filled in.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class ESFGComplianceValidator : AbstractValidator<AppFormDataModel> {
    public ESFGComplianceValidator() {
        RuleForEach(x => x.UnsecuredDebts).ChildRules(unsecuredDebts =>
        {
            // Comparing with true means a null or false flag skips both nested rules for that
            // debt.
            unsecuredDebts.When(x => x.IsRelatedCreditor == true, () => {
                unsecuredDebts.RuleFor(unsecuredDebt => unsecuredDebt.CreditorRelationship).NotEmpty().WithMessage("Relationship to unsecured creditor is not specified");
                // This nested condition stacks on the outer one, so the rule runs only for a debt
                // that is both related and purchased.
                unsecuredDebts.When(x => x.IsPurchasedDebt == true, () => {
                    unsecuredDebts.RuleFor(unsecuredDebt => unsecuredDebt.AccountNumber).NotEmpty().WithMessage("Amount paid for unsecured debt is not specified");
                });
            });
        });
        
        // Secured debts get the same two-level check, with their own messages.
        RuleForEach(x => x.SecuredDebts).ChildRules(securedDebts =>
        {
            securedDebts.When(x => x.IsRelatedCreditor == true, () => {
                securedDebts.RuleFor(securedDebt => securedDebt.CreditorRelationship).NotEmpty().WithMessage("Relationship to secured creditor is not specified");
                securedDebts.When(x => x.IsPurchasedDebt == true, () => {
                    securedDebts.RuleFor(securedDebt => securedDebt.AccountNumber).NotEmpty().WithMessage("Amount paid for secured debt is not specified");
                });
            });
        });
    }
}
