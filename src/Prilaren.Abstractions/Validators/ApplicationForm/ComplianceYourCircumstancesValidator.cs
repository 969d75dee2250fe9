/*
 * Validates the compliance step of the application form. It runs every YourCircumstancesValidator
 * rule on the same model, then requires five compliance answers, each failing with the same
 * message.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class ComplianceYourCircumstancesValidator : AbstractValidator<AppFormDataModel>
{
    public ComplianceYourCircumstancesValidator()
    {
        // Applies the nested rules to the whole model, so their failures merge into this
        // validator's result.
        RuleFor(x => x)
         .SetValidator(new YourCircumstancesValidator());

        // NotEmpty rejects null and the type's default value, so if a field is a non-nullable
        // bool, an answer of false also fails.
        RuleFor(x => x.IsCompanyDirectorOrManager)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.IsProfessionalBodyMemberOrLicensed)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.PotentialFinancialGainsNext5Years)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.ConcernedAboutTravelRestrictionsNext3Years)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.RelinquishedAssetsLast5Years)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
    }
}
