/*
 * Blazor section that, given a debt implementing IHasRelatedCreditor, picks the five compliance
 * items matching the debt's type. Assigning the DebtType parameter sets the five private fields,
 * which the component's markup can then use.
 */
using Microsoft.AspNetCore.Components;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.Layouts;
using Enums = Prilaren.Abstractions.Enums;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections
{
    public partial class RelatedCreditorSection : BaseApplicationFormPages
    {
        [Parameter]
        public required IHasRelatedCreditor Debt { get; set; }


        /// <summary>
        /// Backing field for DebtType, compared in the setter to detect a real change.
        /// </summary>
        private DebtType _debtType;
        [Parameter]
        public DebtType DebtType
        {
            get => _debtType;
            set
            {
                // Setting the same type again returns early, leaving the five fields as they are.
                if (_debtType == value) return;

                _debtType = value;
                // Any type other than Creditor or Collection leaves the fields holding their
                // previous values, which start as the enum default.
                if (_debtType ==  DebtType.Creditor)
                {
                    _relatedCreditor = Enums.ComplianceItem.CreditorRelatedToClient;
                    _creditorRelationship = Enums.ComplianceItem.CreditorRelationship;
                    _debtAmount = Enums.ComplianceItem.COADDebtAmount;
                    _purchasedDebt = Enums.ComplianceItem.PurchasedCreditorDebt;
                    _amountPaid = Enums.ComplianceItem.PurchasedCreditorDebtAmount;
                }
                else if (_debtType == DebtType.Collection)
                {
                    _relatedCreditor = Enums.ComplianceItem.CollectionRelatedToClient;
                    _creditorRelationship = Enums.ComplianceItem.CollectionRelationship;
                    _debtAmount = Enums.ComplianceItem.CODDebtAmount;
                    _purchasedDebt = Enums.ComplianceItem.PurchasedCollectionDebt;
                    _amountPaid = Enums.ComplianceItem.PurchasedCollectionDebtAmount;
                }
            }
        }

        
        /// <summary>
        /// These five fields are written only by the DebtType setter.
        /// </summary>
        private Enums.ComplianceItem _relatedCreditor;
        private Enums.ComplianceItem _creditorRelationship; 
        private Enums.ComplianceItem _debtAmount;
        private Enums.ComplianceItem _purchasedDebt; 
        private Enums.ComplianceItem _amountPaid; 

        /// <summary>
        /// The dictionary starts empty, so this section registers no validation checks of its own.
        /// </summary>
        protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = [];
    }
}
