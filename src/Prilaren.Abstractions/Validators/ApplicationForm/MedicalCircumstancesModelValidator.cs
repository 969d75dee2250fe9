/*
 * Validates the medical-circumstances answers. The effect on paying debts, the illness answer, the
 * date the illness first arose and at least one reason flag are always checked. Two answers open
 * further rules: increased medical expenses require an expense type, details when that type is
 * other, and a start date for the costs; a medical certificate answer of Yes requires the
 * certificate date. Enum answers left at None fail with a prompt to select an option, and each
 * date rule rejects years before 1899 and instants after the current UTC time.
 */
using System;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm
{
    public class MedicalCircumstancesModelValidator : AbstractValidator<MedicalCircumstancesModel>
    {
        public MedicalCircumstancesModelValidator()
        {
            RuleFor(x => x.AffectedAbilityToPayDebts)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");

            // HasIllness is compared with IsRelative.None, so only that member fails and any other
            // member passes.
            RuleFor(x => x.HasIllness)
                .Custom((value, context) =>
                {
                    if (value == IsRelative.None)
                    {
                        context.AddFailure("Field empty. Please select an option.");
                    }
                });

            RuleFor(x => x.DateIllnessFirstArise)
                .NotEmpty()
                .WithMessage("Field empty. Please enter a date.")
                .Custom((dateIllnessFirstArise, context) =>
                {
                    // A null date makes both comparisons false, so it yields only the NotEmpty
                    // failure rather than two messages.
                    if ((dateIllnessFirstArise?.Year < 1899) || (dateIllnessFirstArise > DateTime.UtcNow))
                    {
                        context.AddFailure("Invalid date. Please select a date in the past.");
                    }
                });

            // If none of the eight reason flags is set, the rule below unconditionally adds a
            // single failure, reported under IsOtherReason.
            When(
                x => !x.IsIncreasedMedicalExpenses &&
                     !x.IsLivingCostsIncreased &&
                     !x.IsLostEmployment &&
                     !x.IsIncomeReduction &&
                     !x.IsLostSecondJob &&
                     !x.IsPartnerLostEmployment &&
                     !x.IsOvercommitment &&
                     !x.IsOtherReason,
                () =>
                {
                    RuleFor(x => x.IsOtherReason)
                        .Custom((value, context) =>
                        {
                            context.AddFailure("Field empty. Please select at least one option.");
                        });
                }
            );

            When(
                x => x.IsOtherReason,
                () =>
                {
                    RuleFor(x => x.OtherReasonDetails)
                        .NotEmpty()
                        .WithMessage("Field empty. Please ensure the above field is filled in.");
                }
            );

            When(
                x => x.IsIncreasedMedicalExpenses,
                () =>
                {
                    // Reached only when increased medical expenses is ticked; if none of the three
                    // expense kinds is selected, one failure is added under IsOtherExpenses.
                    When(
                        x => !x.IsOneOffExpenses && !x.IsOnGoingExpenses && !x.IsOtherExpenses,
                        () =>
                        {
                            RuleFor(x => x.IsOtherExpenses)
                                .Custom((value, context) =>
                                {
                                    context.AddFailure("Field empty. Please select at least one option.");
                                });
                        }
                    );

                    When(
                        x => x.IsOtherExpenses,
                        () =>
                        {
                            RuleFor(x => x.OtherExpensesDetails)
                                .NotEmpty()
                                .WithMessage("Field empty. Please ensure the above field is filled in.");
                        }
                    );

                    // The cost start date is required only on this branch; when
                    // IsIncreasedMedicalExpenses is false, a missing date is not reported.
                    RuleFor(x => x.DateIncreasedCostsStarted)
                        .NotEmpty()
                        .WithMessage("Field empty. Please enter a date.")
                        .Custom((dateIncreasedCostsStarted, context) =>
                        {
                            if ((dateIncreasedCostsStarted?.Year < 1899) || (dateIncreasedCostsStarted > DateTime.UtcNow))
                            {
                                context.AddFailure("Invalid date. Please select a date in the past.");
                            }
                        });
                }
            );

            // None fails here, while the date below is required only for Yes, so any other
            // non-None answer needs no date.
            RuleFor(x => x.IsMedicalCertificate)
                .Custom((value, context) =>
                {
                    if (value == IsMedicalCertificate.None)
                    {
                        context.AddFailure("Field empty. Please select an option.");
                    }
                });

            When(
                x => x.IsMedicalCertificate == IsMedicalCertificate.Yes,
                () =>
                {
                    // Example: a certificate answer of Yes with a date in 1898 fails with the
                    // past-date message, and Yes with no date fails NotEmpty only.
                    RuleFor(x => x.DateMedicalCertificate)
                        .NotEmpty()
                        .WithMessage("Field empty. Please enter a date.")
                        .Custom((dateMedicalCertificate, context) =>
                        {
                            if ((dateMedicalCertificate?.Year < 1899) || (dateMedicalCertificate > DateTime.UtcNow))
                            {
                                context.AddFailure("Invalid date. Please select a date in the past.");
                            }
                        });
                }
            );
        }
    }
}
