/*
 * Extends the base identity checks on an application form with format rules for optional personal
 * and emergency-contact fields. The constructor first attaches IdVerificationValidator to the
 * whole model, so every base rule runs and its failures are reported together with the ones added
 * here. Optional text fields are checked only when they hold a value, and then need at least one
 * letter. The emergency phone is rejected if it contains any letter.
 * ComplianceIdVerificationValidator wraps this class in turn and makes several of these fields
 * required.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class AdminIdVerificationValidator : AbstractValidator<AppFormDataModel>
{
    public AdminIdVerificationValidator()
    {
        RuleFor(x => x)
            .SetValidator(new IdVerificationValidator());
        
        RuleFor(x => x.Title)
            .Custom((title, context) =>
            {
                // An empty or null title passes, so this class leaves the field optional. A filled
                // value passes once any one character is a letter, so "Dr" and "Dr." pass while
                // "123" fails.
                if (!string.IsNullOrEmpty(title))
                {
                    if (!title.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });
        
        RuleFor(x => x.OtherFirstName)
            .Custom((otherFirstName, context) =>
            {
                if (!string.IsNullOrEmpty(otherFirstName))
                {
                    if (!otherFirstName.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });
        
        RuleFor(x => x.OtherLastName)
            .Custom((otherLastName, context) =>
            {
                if (!string.IsNullOrEmpty(otherLastName))
                {
                    if (!otherLastName.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });

        RuleFor(x => x.EmergencyContactName)
            .Custom((emergencyName, context) =>
            {
                if (!string.IsNullOrEmpty(emergencyName))
                {
                    if (!emergencyName.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });
        
        RuleFor(x => x.EmergencyContactPhone)
            .Custom((emergencyPhone, context) =>
            {
                // Only null skips the check. An empty string also passes, since Any finds no
                // letter in it. A single letter fails the number, so "04x1" is rejected while "+61
                // (04) 123" passes.
                if (emergencyPhone != null)
                {
                    if (emergencyPhone.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid phone number. Please ensure phone number does not include letters.");
                    }
                }
            });
        
        // The suburb is read through EmergencyContactAddress. Like the other optional fields, it
        // needs a letter only when filled in.
        RuleFor(x => x.EmergencyContactAddress.Suburb)
            .Custom((emergencySuburb, context) =>
            {
                if (!string.IsNullOrEmpty(emergencySuburb))
                {
                    if (!emergencySuburb.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });
        
        RuleFor(x => x.EmergencyContactRelationship)
            .Custom((emergencyRelationship, context) =>
            {
                if (!string.IsNullOrEmpty(emergencyRelationship))
                {
                    if (!emergencyRelationship.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });

        // GetValueOrDefault treats an unanswered (null) IsBornOverseas as false, so a country is
        // demanded only when the answer is explicitly true.
        When(x => x.IsBornOverseas.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.BirthCountry)
                .NotNull().WithMessage("Field empty. Please select an option.");
        });

        RuleFor(x => x.HomeLanguages)
            .Custom((homeLanguages, context) =>
            {
                if (!string.IsNullOrEmpty(homeLanguages))
                {
                    if (!homeLanguages.Any(char.IsLetter))
                    {
                        context.AddFailure("Invalid input. Please ensure all characters are letters.");
                    }
                }
            });
    }
}
