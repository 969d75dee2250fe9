/*
 * Runs all UnsecuredDebtsModelValidator rules on an unsecured debt entry and also requires a
 * non-empty account number, whatever the other fields hold.
 */
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class ZALVOROUnsecuredDebtValidator : AbstractValidator<UnsecuredDebtsModel>
{
    public ZALVOROUnsecuredDebtValidator()
    {
        RuleFor(x => x).SetValidator(new UnsecuredDebtsModelValidator());

        RuleFor(x => x.AccountNumber)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
    }
}
