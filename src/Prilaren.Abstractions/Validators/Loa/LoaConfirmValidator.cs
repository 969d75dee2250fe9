/*
 * Validates a letter of authority before it is confirmed: the account and debt details must all be
 * filled in, and when the debt is marked as having security or a guarantor, at least one of those
 * two fields must be given.
 */
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Loa;

public class LoaConfirmValidator : AbstractValidator<LoaDto>
    {
        public LoaConfirmValidator()
        {
            RuleFor(x => x.AccountNumber).NotEmpty().WithMessage("Account Number is not specified");
            RuleFor(x => x.AmountOwing).NotEmpty().WithMessage("Debt Balance is not specified");
            RuleFor(x => x.RepaymentAmount).NotEmpty().WithMessage("Minimum Payment is not specified");
            RuleFor(x => x.IsJoint).NotEmpty().WithMessage("Joint Debt is not specified");
            RuleFor(x => x.IsHardship).NotEmpty().WithMessage("Hardship is not specified");
            RuleFor(x => x.IsSecurityGuarantor).NotEmpty().WithMessage("Security / Guarantor is not specified");
            RuleFor(x => x.Arrears).NotEmpty().WithMessage("Arrears is not specified");
            RuleFor(x => x.OpenDate).NotEmpty().WithMessage("Open Date is not specified");

            // A null flag counts as false, so no security or guarantor check is made. If both
            // fields are empty, both inner conditions hold and the same message is reported twice;
            // with Guarantor set and Security empty, only the Guarantor rule applies and it
            // passes.
            When(x => x.IsSecurityGuarantor.GetValueOrDefault(), () =>
            {
                When(x => string.IsNullOrEmpty(x.Guarantor), () =>
                {
                    RuleFor(x => x.Security).NotEmpty().WithMessage("Security / Guarantor is not specified");
                });
                When(x => string.IsNullOrEmpty(x.Security), () =>
                {
                    RuleFor(x => x.Guarantor).NotEmpty().WithMessage("Security / Guarantor is not specified");
                });
            });
        }
    }
