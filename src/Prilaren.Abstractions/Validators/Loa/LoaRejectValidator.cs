/*
 * Validates a letter-of-authority rejection, which must carry a non-empty reason in its reject
 * message.
 */
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Loa;

public class LoaRejectValidator : AbstractValidator<LoaDto>
{
    public LoaRejectValidator()
    {
        RuleFor(x => x.RejectMessage).NotEmpty().WithMessage("A reason must be provided for the rejection.");
    }
}
