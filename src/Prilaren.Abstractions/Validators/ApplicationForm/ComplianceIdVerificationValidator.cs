/*
 * Builds the fullest form check by wrapping AdminIdVerificationValidator, which itself wraps
 * IdVerificationValidator, so all three rule sets run on one model. On top of these, it makes
 * title, gender and the emergency contact fields required.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class ComplianceIdVerificationValidator : AbstractValidator<AppFormDataModel>
{
    public ComplianceIdVerificationValidator()
    {
        RuleFor(x => x)
            .SetValidator(new AdminIdVerificationValidator());
        
        RuleFor(x => x.Title)
            .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.Gender)
            .NotEqual(Gender.NotSpecified).WithMessage("Field empty. Please select an option.");

        RuleFor(x => x.EmergencyContactName)
            .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        
        RuleFor(x => x.EmergencyContactPhone)
            .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        
        RuleFor(x => x.EmergencyContactRelationship)
            .NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

        // This adds to the admin NotNull rule on BirthCountry, so a null country for someone born
        // overseas produces both messages.
        When(x => x.IsBornOverseas.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.BirthCountry)
                .NotEmpty().WithMessage("Customer's birth country is not specified");
        });
    }
}
