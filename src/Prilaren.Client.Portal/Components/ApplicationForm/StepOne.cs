/*
 * Holds the state of the application form's first step, on a component that extends
 * Layouts.BaseApplicationFormPages. Instance state is a simulated ID-verification status that
 * starts at RapidIdStatus.None, plus occupation-code and country lists that start empty. The
 * step's section order and its FluentValidator instances are static, so every StepOne instance
 * shares them. Some sections have more than one validator type: a compliance one for previous
 * residence, and admin ones for ID verification and company details.
 */
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.FormViewModels;
using Jacko1394.Csv;
using Jacko1394.Extensions;
using Jacko1394.Json;
using System.Text.Json;

namespace Prilaren.Client.Portal.Components.ApplicationForm
{
    public partial class StepOne : Layouts.BaseApplicationFormPages
    {
        /// <summary>
        /// Public and settable, so a parent or the page can replace the None default.
        /// </summary>
        public RapidIdStatus RapidIdStatusSimulated { get; set; } = RapidIdStatus.None;
        /// <summary>
        /// Initialised empty rather than null, so code can enumerate it before any occupation codes
        /// are assigned.
        /// </summary>
        private List<OccupationCodeDto> _occCodes = [];

        /// <summary>
        /// Written from its caller: the sections of step one, in form order, each with its own
        /// validator in GetValidationMethod.
        /// </summary>
        private static readonly List<ProgressAppForm> StepOneProgresses =
        [
            ProgressAppForm.YourDetails,
            ProgressAppForm.LivingArrangements,
            ProgressAppForm.CurrentResidence,
            ProgressAppForm.PreviousResidence,
            ProgressAppForm.Employment,
            ProgressAppForm.BusinessDealings,
            ProgressAppForm.BusinessDetails,
            ProgressAppForm.CompanyDetails,
            ProgressAppForm.TrustDetails
        ];
        /// <summary>
        /// Also starts empty, so enumerating it before countries are assigned yields nothing rather
        /// than throwing.
        /// </summary>
        private List<CountryDto> _countries = [];

        /// <summary>
        /// Validation Objects
        /// Defined here as FormData should be detached on progression
        /// </summary>
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.IdVerificationValidator> IdVerificationValidation { get; set; } = new();
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.LivingArrangementsValidator> LivingArrangementsValidation { get; set; } = new();
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.CurrentResidenceValidator> CurrentResidenceValidation { get; set; } = new();
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.PreviousResidenceValidator> PreviousResidenceValidation { get; set; } = new();
        /// <summary>
        /// Second validator type for the previous-residence section, kept next to
        /// PreviousResidenceValidation; nothing in this file picks between them.
        /// </summary>
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.CompliancePreviousResidenceValidator> CompliancePreviousResidenceValidation { get; set; } = new();
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.EmploymentValidator> EmploymentValidation { get; set; } = new();
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.BusinessDealingsValidator> BusinessDealingsValidation { get; set; } = new();
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.BusinessDetailsValidator> BusinessDetailsValidation { get; set; } = new();
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.CompanyDetailsValidator> CompanyDetailsValidation { get; set; } = new();
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.TrustDetailsValidator> TrustDetailsValidation { get; set; } = new();
        /// <summary>
        /// Admin validators sit beside IdVerificationValidation and CompanyDetailsValidation,
        /// giving those sections two validator types each.
        /// </summary>
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.AdminIdVerificationValidator> AdminIdVerificationValidation { get; set; } = new();
        private static FluentValidator<Prilaren.Abstractions.Validators.ApplicationForm.AdminCompanyDetailsValidator> AdminCompanyDetailsValidation { get; set; } = new();
    }
}
