/*
 * Defines the base identity checks for an application form: required names, email, phone and birth
 * date, an adult age limit, and document details that depend on the chosen verification type.
 * Rules are declared in the constructor. When blocks add the licence or passport rules only for
 * the matching IdVerificationType. The class is partial because the passport number pattern comes
 * from a generated regex method. AdminIdVerificationValidator reuses it as a child validator.
 */
using System.Text.RegularExpressions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public partial class IdVerificationValidator : AbstractValidator<AppFormDataModel>
{
    public IdVerificationValidator()
    {
        RuleFor(x => x.FirstName)
            .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.")
            .Custom((firstName, context) =>
            {
                // NotEmpty already reports a null or empty name, and this guard keeps the letter
                // check from adding a second message for it. A filled name passes once it has one
                // letter, so "O'Neil" passes and "42" fails.
                if (!string.IsNullOrEmpty(firstName))
                {
                    if (!firstName.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });
        
        RuleFor(x => x.MiddleName)
            .Custom((middleName, context) =>
            {
                if (!string.IsNullOrEmpty(middleName))
                {
                    if (!middleName.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });
        
        RuleFor(x => x.LastName)
            .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.")
            .Custom((lastName, context) =>
            {
                if (!string.IsNullOrEmpty(lastName))
                {
                    if (!lastName.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });
        
        RuleFor(x => x.Email)
            .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.")
            .EmailAddress();
        
        RuleFor(x => x.Phone)
            .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.")
            .Custom((phone, context) =>
            {
                // Only null skips the letter check. NotEmpty above is what rejects empty or blank
                // numbers.
                if (phone != null)
                {
                    if (phone.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid phone number. Please ensure phone number does not include letters.");
                    }
                }
            });
            
        RuleFor(x => x.BirthDate)
            .NotEmpty().WithMessage("Field empty. Please enter a date.")
            .Custom((dob, context) =>
            {
                const int minYear = 1899;
                // A null birth date gives a null year, and a comparison with null is false, so no
                // range failure is added; NotEmpty covers that case. A year of 1898 fails, while
                // 1899 and later pass.
                int? customerYear = dob?.Year;
                
                if (minYear > customerYear)
                {
                    context.AddFailure("Invalid date. Date out of range.");
                }
            })
            .Custom((dob, context) =>
            {
                // The age check compares the full birth date against the date eighteen years ago,
                // so a person whose eighteenth birthday has not yet been reached is rejected.
                DateTime minDate = DateTime.UtcNow.Date.AddYears(-18);

                // The comparison uses the UTC date, and an equal date is not greater, so someone
                // turning eighteen today passes. A null date compares false and adds nothing here.
                if (dob?.Date > minDate)
                {
                    context.AddFailure("The minimum age is 18 years old");
                }
            });

        RuleFor(x => x.IdVerificationType)
            .Custom((verificationType, context) =>
            {
                // None means no option was chosen, so it is reported as an empty field.
                if (verificationType == RapidIdVerificationType.None)
                {
                    context.AddFailure("Field empty. Please select an option.");
                }
            });

        When(x => x.IdVerificationType is RapidIdVerificationType.DriversLicence, () =>
        {
            RuleFor(x => x.DriversLicenceState)
                .Custom((state, context) =>
                {
                    if (state == States.None)
                    {
                        context.AddFailure("Field empty. Please ensure the above field is filled in.");
                    }
                });
            
            // Both licence numbers are capped at 10 characters, so an 11-character value fails
            // with the length message.
            RuleFor(x => x.DriversLicenceNo)
                .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.")
                .MaximumLength(10).WithMessage("Licence Number can not contain more than 10 characters.");

            RuleFor(x => x.DriversLicenceCardNo)
                .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.")
                .MaximumLength(10).WithMessage("Licence Card Number can not contain more than 10 characters.");
        });

        When(x => x.IdVerificationType is RapidIdVerificationType.Passport, () =>
        {
            RuleFor(x => x.TravelDocumentNumber)
                .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.")
                .Custom((travelDocumentNumber, context) =>
                {
                    if (!string.IsNullOrEmpty(travelDocumentNumber))
                    {
                        // The pattern needs one or two characters from its bracketed class, which
                        // holds the ASCII letters and a comma, followed by exactly seven digits.
                        // So "N1234567" and "PA1234567" match, while "PA123456" does not.
                        if (!IdFormatRegex().IsMatch(travelDocumentNumber))
                        {
                            context.AddFailure("Australian Passport Travel Document Number is incorrectly formatted.");
                        }
                    }
                });

            RuleFor(x => x.PassportExpiryDate)
                .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
    
    /// <summary>
    /// The attribute supplies the pattern for the partial method below. Each alternative is
    /// anchored at both ends, so nothing may come before or after the number.
    /// </summary>
    [GeneratedRegex("^[a-z,A-Z]\\d{7}$|^[a-z,A-Z]{2}\\d{7}$")]
    private static partial Regex IdFormatRegex();
}
