// PropertyGenerator: ProtoContract

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Protobuf tags, not member order, fix the wire layout: ConfirmPassword is tag 4 and AdminRole
    /// is tag 3.
    /// </summary>
    [ProtoContract]
    public class LoginDto
    {
        [ProtoMember(1)]
        public string Email { get; set; } = default!;

        [ProtoMember(2)]
        public string Password { get; set; } = default!;
        /// <summary>
        /// The public constructor doesn't set ConfirmPassword, so it stays empty unless assigned.
        /// </summary>
        [ProtoMember(4)]
        public string ConfirmPassword { get; set; } = string.Empty;

        [ProtoMember(3)]
        public bool AdminRole { get; init; }

        /// <summary>
        /// ValidationStorage has no setter and is never assigned, so it stays false. It exists only
        /// as a member for PasswordValidator's custom rules to attach failures to.
        /// </summary>
        public bool ValidationStorage { get; }

        /// <summary>
        /// The private parameterless constructor gives serializers an instance with empty strings
        /// instead of nulls.
        /// </summary>
        private LoginDto()
        {
            Email = string.Empty;
            Password = string.Empty;
        }
        public LoginDto(string email, string password)
        {
            Email = email;
            Password = password;
        }
    }

    public class PasswordValidator : AbstractValidator<LoginDto>
    {
        public PasswordValidator()
        {
            // A null or empty password skips every rule below, so this validator reports nothing
            // for it.
            When(x => !string.IsNullOrEmpty(x.Password), () =>
            {
                // Each missing character class adds its own failure. For example, "abc" fails the
                // digit, capital and length rules, giving three messages.
                When(x => !x.Password.Any(char.IsDigit), () =>
                {
                    RuleFor(x => x.ValidationStorage).Custom((model, context) =>
                    {
                        context.AddFailure("Password must contain at least 1 digit");
                    });
                });

                When(x => !x.Password.Any(char.IsUpper), () =>
                {
                    RuleFor(x => x.ValidationStorage).Custom((model, context) =>
                    {
                        context.AddFailure("Password must contain at least 1 capital letter");
                    });
                });

                When(x => !x.Password.Any(char.IsLower), () =>
                {
                    RuleFor(x => x.ValidationStorage).Custom((model, context) =>
                    {
                        context.AddFailure("Password must contain at least 1 lowercase letter");
                    });
                });

                When(x => x.Password.Length < 8, () =>
                {
                    RuleFor(x => x.ValidationStorage).Custom((model, context) =>
                    {
                        context.AddFailure("Password must be at least 8 characters long");
                    });
                });


                // The confirmation match is checked only once all four strength rules pass. For
                // example, "Abcdefg1" with an empty ConfirmPassword yields only the mismatch
                // message.
                When(x => x.Password.Length >= 8 &&
                          x.Password.Any(char.IsUpper) &&
                          x.Password.Any(char.IsDigit) &&
                          x.Password.Any(char.IsLower),
                    () =>
                    {
                        When(x => x.Password != x.ConfirmPassword, () =>
                        {
                            RuleFor(x => x.ValidationStorage).Custom((model, context) =>
                            {
                                context.AddFailure("New password and Confirm password must match");
                            });
                        });
                    });
            });
        }
    }

    /// <summary>
    /// Validates the same LoginDto, but only its Email, ignoring the password fields.
    /// </summary>
    public class ForgotPasswordValidator : AbstractValidator<LoginDto>
    {
        public ForgotPasswordValidator()
        {
            RuleFor(x => x.Email).NotEmpty().EmailAddress();
        }
    }
}
