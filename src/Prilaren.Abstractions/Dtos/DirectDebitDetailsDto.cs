/*
 * Holds bank details for a direct debit and validates them with FluentValidation. Bank name,
 * account name and account number must be non-empty, and the BSB must be exactly six digits.
 */
namespace Prilaren.Abstractions.Dtos
{
    [ProtoContract]
    [DebuggerDisplay("{" + nameof(AccountName) + "} : {" + nameof(AccountNumber) + "}")]
    public class DirectDebitDetailsDto
    {
        [ProtoMember(1)]
        public string BankName { get; set; } = default!;
        [ProtoMember(2)]
        public string AccountName { get; set; } = default!;
        [ProtoMember(3)]
        public string AccountNumber { get; set; } = default!;
        [ProtoMember(4)]
        public string BSB { get; set; } = default!;
    }

    public class DirectDebitDetailsModelValidator : AbstractValidator<DirectDebitDetailsDto>
    {
        public DirectDebitDetailsModelValidator()
        {
            RuleFor(x => x.BankName).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            RuleFor(x => x.AccountName).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            RuleFor(x => x.AccountNumber).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            // For null, NotNull fails, and FluentValidation's Matches passes null through, so only
            // one message appears. "123456" passes, while "12345", "123-456" and an empty string
            // fail Matches. In .NET, \d also accepts non-ASCII Unicode digits.
            RuleFor(x => x.BSB).NotNull().WithMessage("The BSB number must be 6 digits long.").Matches("^\\d{6}$").WithMessage("The BSB number must be 6 digits long.");
        }
    }
}
