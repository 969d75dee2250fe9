/*
 * Picks which compliance items the LoaFields markup shows, based on the IsSecured parameter.
 * Setting IsSecured switches all four item fields between their Tnc and General variants and then
 * asks Blazor to re-render.
 */
using Microsoft.AspNetCore.Components;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Abstractions.Enums;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections
{
    public partial class LoaFields : BaseApplicationFormPages
    {
        private bool _isSecured;
        /// <summary>
        /// These four fields change only in the IsSecured setter, so if the parent never passes
        /// IsSecured they keep the enum's default value.
        /// </summary>
        public ComplianceItem isSecurityGuarantorItem;
        public ComplianceItem arrearsItem;
        public ComplianceItem securityItem;
        public ComplianceItem guarantorItem;
        [Parameter]
        public required ILoaConfirmation Debt { get; set; }
        [Parameter]
        public bool IsSecured {
            get => _isSecured;
            set
            {
                _isSecured = value;
                isSecurityGuarantorItem = _isSecured ? ComplianceItem.LoaSecurityGuarantorTnc : ComplianceItem.LoaSecurityGuarantGeneral;
                arrearsItem = _isSecured ? ComplianceItem.LoaArrearsTnc : ComplianceItem.LoaArrearsGeneral;
                securityItem = _isSecured ? ComplianceItem.LoaSecurityTnc : ComplianceItem.LoaSecurityGeneral;
                guarantorItem = _isSecured ? ComplianceItem.LoaGuarantorTnc : ComplianceItem.LoaGuarantorGeneral;
                // Re-render so markup bound to the item fields shows the newly chosen variants.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Starts empty, so this component adds no validation checks of its own.
        /// </summary>
        protected override Dictionary<Abstractions.Content.ApplicationForm.ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = new Dictionary<Abstractions.Content.ApplicationForm.ProgressAppForm, Func<bool>>()
        {
        };
    }
}
