using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

/// <summary>
/// Validation rules for <see cref="SecuredDebtsModel"/> for use in admin creation/update debt form.
/// </summary>
public class AdminSecuredDebtValidator : AbstractValidator<SecuredDebtsModel>
{
    public AdminSecuredDebtValidator()
    {
        // Every general debt rule applies before the related-creditor check.
        RuleFor(x => x).SetValidator(new SecuredDebtValidator());

        // Validate if debt is a related creditor
        When(x => x.IsRelatedCreditor.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.CreditorRelationship).Custom((relationship, context) =>
            {
                // An empty relationship passes here. The check fails only when no letter is
                // present, so a value with one letter and other characters still passes.
                if (!string.IsNullOrEmpty(relationship))
                {
                    if (!relationship.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });
        });
    }
}
