using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

/// <summary>
/// Validation rules for <see cref="SecuredDebtsModel"/> for use in ZALVORO workflow.
/// </summary>
public class ZALVOROSecuredDebtValidator : AbstractValidator<SecuredDebtsModel>
{
    /// <summary>
    /// Adds a required account number on top of every general debt rule.
    /// </summary>
    public ZALVOROSecuredDebtValidator()
    {
        RuleFor(x => x).SetValidator(new SecuredDebtValidator());
        RuleFor(x => x.AccountNumber).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
    }
}
