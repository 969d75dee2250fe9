/*
 * Renders the step-three assets card and decides which of its expansion panels start open. On
 * initialization it puts a Property asset at the front of FormData.AssetsOwned and may add a blank
 * asset. It then opens every residence or asset panel whose data fails its validator.
 * SelectedAssets holds the Guids of the open panels and is bound two-way to the expansion panels.
 * Child AssetOwnedSection components receive this instance as a cascading value and register
 * themselves, so ValidateComponent can run each child's check alongside the captured current and
 * previous residence sections. Adding and removing assets keeps FormData, compliance verification
 * ticks and the parent's update trigger in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Validators.ApplicationForm;
using Prilaren.Client.Portal.Components.Verification;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Prilaren.Client.Portal.Controls;
using Microsoft.Extensions.Logging;
using MudBlazor;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections;

public class AssetsOwnedSection: BaseStepThreeSections
{
    /// <summary>
    /// Filled only through RegisterAssetOwned and UnregisterAssetOwned. ValidateComponent checks
    /// only the children in this list, so a child that never registers is never validated.
    /// </summary>
    private readonly List<AssetOwnedSection> _assetOwnedSections = new();

    /// <summary>
    /// Current residence, previous residence and asset ids all share this one Guid set. It is
    /// always replaced with a new sequence rather than mutated in place.
    /// </summary>
    private IEnumerable<Guid> SelectedAssets { get; set; } = Array.Empty<Guid>();

    /// <summary>
    /// Left empty, so this section adds no per-step validation delegates.
    /// </summary>
    protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = new();

    protected override void OnInitialized()
    {
        // Keeps a Property entry at index 0 so it renders first. For example, [MotorVehicle]
        // becomes [Property, MotorVehicle].
        if(!FormData.AssetsOwned.Any(x => x.AssetType == AssetType.Property))
            FormData.AssetsOwned.Insert(0, new AssetsOwnedModel()
            {
                AssetType = AssetType.Property
            });
        
        // On a fresh form the Property entry inserted above leaves the count at 1. While the page
        // number is 3 or lower, a blank asset is then appended, giving [Property, blank].
        if(FormData.AssetsOwned.Count <= 1 && FormData.PageNum <= 3)
            FormData.AssetsOwned.Add(new AssetsOwnedModel());

        // Runs after the list is completed so that the entries just inserted are validated too.
        OpenAssetSections();

        FormLayout.NotifyStateHasChanged();
    }

    /// <summary>
    /// A panel opens when its validator fails. A valid asset with IsAssetSecured true also opens
    /// when its linked secured debt fails. Such an asset with no linked debt stays closed. The
    /// validators are created once per call and reused across the loop.
    /// </summary>
    private void OpenAssetSections()
    {
        var selectedAssetRef = new List<Guid>();
        var currentShow = new CurrentResidenceOwnedValidator();
        var prevAssetShow = new PreviousResidenceOwnedValidator();
        var assetValidator = new AssetsModelValidator();
        var secDebtValidator = new SecuredDebtValidator();
        var zalvoroSecDebtValidator = new ZALVOROSecuredDebtValidator();

        // Same condition BuildAssetPanels uses to render CurrentResidenceSection, so this id is
        // added only when that panel exists.
        if (FormData.Residency is Residency.Renting or Residency.BoardingAndLodging)
        {
            if (!currentShow.Validate(FormData).IsValid)
            {
                selectedAssetRef.Add(FormData.CurrentResidenceId);
            }
        }

        // Mirrors the condition under which BuildAssetPanels renders PreviousResidenceSection.
        if (FormData is { IsPreviousAddress: true, OwnedPreviousProperty: true, SoldPreviousProperty: false })
        {
            if (!prevAssetShow.Validate(FormData).IsValid)
            {
                selectedAssetRef.Add(FormData.PreviousResidenceId);
            }
        }
        
        foreach (var assetOwned in FormData.AssetsOwned)
        {
            if (!assetValidator.Validate(assetOwned).IsValid)
            {
                selectedAssetRef.Add(assetOwned.Id);
            }
            else
            {
                
                if (assetOwned.IsAssetSecured == true)
                {
                    // Only the first secured debt linked to this asset is checked.
                    var secDebt = FormData.SecuredDebts.FirstOrDefault(x => x.LinkedAssetId == assetOwned.Id);
                    
                    if (secDebt == null) continue;

                    // ZALVORO solutions use a separate secured-debt rule set, the same branching used
                    // by ValidateSecuredDebt in the base class.
                    if (FormData.DefaultSolution == ReviveSuggestion.STHA)
                    {
                        if (!zalvoroSecDebtValidator.Validate(secDebt).IsValid)
                        {
                            selectedAssetRef.Add(assetOwned.Id);
                        }
                    } else if (!secDebtValidator.Validate(secDebt).IsValid)
                    {
                        selectedAssetRef.Add(assetOwned.Id);
                    }

                }
            }
        }

        SelectedAssets = selectedAssetRef.AsEnumerable();
        StateHasChanged();
    }

    #region Parent-Child Registration
    
    private CurrentResidenceSection? CurrentResidenceSection { get; set; }
    private PreviousResidenceSection? PreviousResidenceSection { get; set; }
    
    /// <summary>
    /// When a residence section was not rendered, the ?. call yields null, and null == false is
    /// false, so it raises no warning. Any stops at the first child that fails. OnValidationRequest
    /// is raised at most once per call.
    /// </summary>
    public async override Task ValidateComponent()
    {
        var showWarning = false;

        if (CurrentResidenceSection?.ValidateCurrentResidence() == false) showWarning = true;
        if (PreviousResidenceSection?.ValidatePreviousResidence() == false) showWarning = true;
        
        if (_assetOwnedSections.Any(x => !x.ValidateAssetOwned())) showWarning = true;

        if (showWarning)
        {
            await OnValidationRequest.InvokeAsync();
        }
    }

    #endregion
    
    /// <summary>
    /// Capped at 20 assets, the same limit at which BuildCardContent hides the add button. The new
    /// asset's panel is opened by copying SelectedAssets into a new list plus the new id. In
    /// compliance mode, verification ticks for the asset are added as well.
    /// </summary>
    public async Task AddAssetOwned()
    {
        if (FormData.AssetsOwned.Count < 20)
        {
            var assetOwned = new AssetsOwnedModel(){ Id = Guid.NewGuid() };
            FormData.AssetsOwned.Add(assetOwned);
            
            var accordionRef = SelectedAssets.ToList();
            accordionRef.Add(assetOwned.Id);

            if (IsCompliance())
            {
                ComplianceChecklistManager.AddVerificationTicks(ApplicationFormSource.VerificationTicks,
                    ComplianceItem.Asset, assetOwned.Id);
            }

            SelectedAssets = accordionRef.AsEnumerable();
            // Notifies the parent of the AssetsDebts change before awaiting, so the new panel can
            // render during the delay below.
            StepThreeParent.DirectNotifyUpdateTrigger(ProgressAppForm.AssetsDebts);

            try
            {
                // The scroll looks up "expansion-panel_{id}", so the new panel's element must
                // already exist. Exceptions from the delay or the scroll are logged and not
                // rethrown.
                await Task.Delay(500);
                await Services.Javascript.ScrollToElementWithOffsetInDiv($"expansion-panel_{assetOwned.Id}", 0);
            }
            catch (Exception e)
            {
                Services.Logger.LogError(e, "Add Unsecured Debt Error: ");
            }
        }
    }

    /// <summary>
    /// Linked secured debts are removed first. If that returns false, the asset, its compliance
    /// checks and its ticks are all left untouched.
    /// </summary>
    public async Task RemoveAssetOwned(AssetsOwnedModel assetOwned)
    {
        if (FormData.AssetsOwned.Count > 0)
        {
            var isSafeToDelete = await RemoveAllLinkedSecuredDebtsAsync(assetOwned.Id);

            if (!isSafeToDelete)
            {
                return;
            }

            if (IsCompliance())
            {
                // In compliance mode, server-side checks for this entity are removed, then the
                // local ticks with the same LinkedEntityId. Both happen before the asset leaves
                // FormData.
                await Services.ComplianceClient.RemoveEntitiesComplianceChecks(new ComplianceVerificationDto()
                {
                    ItemName = ComplianceItem.None,
                    LinkedEntityId = assetOwned.Id,
                    Status = VerificationStatus.Undefined
                });
                
                ApplicationFormSource.VerificationTicks.RemoveWhere(item => item.LinkedEntityId == assetOwned.Id);

            }
            
            FormData.AssetsOwned.Remove(assetOwned);
            StepThreeParent.DirectNotifyUpdateTrigger(ProgressAppForm.AssetsDebts);
        }
    }
    
    /// <summary>
    /// Called by child AssetOwnedSection components, which reach this instance through the
    /// CascadingValue in BuildAssetPanels.
    /// </summary>
    public void RegisterAssetOwned(AssetOwnedSection assetOwnedSection)
    {
        _assetOwnedSections.Add(assetOwnedSection);
        StateHasChanged();
    }

    public void UnregisterAssetOwned(AssetOwnedSection assetOwnedSection)
    {
        _assetOwnedSections.Remove(assetOwnedSection);
        StateHasChanged();
    }

    /// <summary>
    /// Sequence numbers are fixed literals per source position, which Blazor's diffing relies on to
    /// match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<UpdateTrackingWrapper>(0);
        builder.AddComponentParameter(1, "UpdateTrackingId", ProgressAppForm.AssetsDebts.ToString());
        builder.AddComponentParameter(2, "IsUpdateTrackingSuppressed", CheckFlag(ProgressAppForm.AssetsDebts));
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(wrapper =>
        {
            wrapper.OpenComponent<CustomCard>(4);
            wrapper.AddComponentParameter(5, "ComponentId", ProgressAppForm.AssetsDebts);
            wrapper.AddAttribute(6, "ChildContent", (RenderFragment)BuildCardContent);
            wrapper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "class", "previous-step");
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => ScrollTo(ProgressAppForm.AssetsDebts, false)));
        builder.AddMarkupContent(10, "<i class=\"fa-solid fa-arrow-up\"></i> Previous Step");
        builder.CloseElement();

        builder.OpenElement(12, "h2");
        if (IsCompliance())
        {
            builder.OpenComponent<VerificationTick>(13);
            builder.AddComponentParameter(14, "VerificationTickGrouping", new List<ComplianceItem>
            {
                ComplianceItem.Asset,
                ComplianceItem.Asset
            });
            builder.AddComponentParameter(15, "Parent", true);
            builder.CloseComponent();
        }

        builder.OpenElement(16, "span");
        builder.AddContent(17, "Your Assets");
        builder.AddMarkupContent(18, " ");
        builder.OpenComponent<FeatureFlag>(19);
        // The LOA button needs the CC2Loa feature flag, compliance mode and at least one secured
        // debt. It passes every secured debt to OpenLoaDialog.
        builder.AddComponentParameter(20, "Flag", new Func<ReviveFeatureFlag, bool>(x => x.CC2Loa));
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(flagContent =>
        {
            if (IsCompliance() && FormData.SecuredDebts.Count > 0)
            {
                flagContent.OpenComponent<CustomButton>(22);
                flagContent.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    ApplicationFormSource.OpenLoaDialog(FormData.SecuredDebts);
                }));
                flagContent.AddComponentParameter(24, "Class", "tertiary small");
                flagContent.AddAttribute(25, "ChildContent", (RenderFragment)(buttonContent =>
                    buttonContent.AddMarkupContent(26, "<span>All LOA <i class=\"fa-solid fa-paper-plane-top\"></i></span>")));
                flagContent.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<MudAlert>(28);
        builder.AddComponentParameter(29, "Severity", Severity.Info);
        builder.AddComponentParameter(30, "Icon", "fa-light fa-circle-info");
        builder.AddComponentParameter(31, "Variant", Variant.Filled);
        builder.AddAttribute(32, "ChildContent", (RenderFragment)(alertContent =>
            alertContent.AddContent(33, "We require you to list all assets that you own.")));
        builder.CloseComponent();

        builder.OpenComponent<CustomExpansionPanels<Guid>>(35);
        builder.AddComponentParameter(36, "MultiExpansion", true);
        builder.AddComponentParameter(37, "Dense", true);
        // Expand-all appears only when there is more than one asset.
        builder.AddComponentParameter(38, "ShowExpandAll", FormData.AssetsOwned.Count > 1);
        builder.AddComponentParameter(39, "SelectedValues", SelectedAssets);
        // Writes the user's expand and collapse changes back to SelectedAssets, so the next render
        // passes them back down.
        builder.AddComponentParameter(40, "SelectedValuesChanged",
            EventCallback.Factory.Create<IEnumerable<Guid>>(this, value => SelectedAssets = value));
        builder.AddComponentParameter(41, "ChildContent", (RenderFragment)BuildAssetPanels);
        builder.CloseComponent();

        // Hidden at 20 assets, matching the cap enforced in AddAssetOwned.
        if (FormData.AssetsOwned.Count < 20)
        {
            builder.OpenComponent<CustomButton>(51);
            builder.AddComponentParameter(52, "Class", "primary small");
            builder.AddComponentParameter(53, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddAssetOwned()));
            builder.AddAttribute(54, "ChildContent", (RenderFragment)(buttonContent =>
                buttonContent.AddMarkupContent(55, "<span>Add Another Asset</span>")));
            builder.CloseComponent();
        }

        builder.OpenComponent<CustomButton>(56);
        builder.AddComponentParameter(57, "Class", "appform-navigate-button primary");
        builder.AddComponentParameter(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => NextStepTrigger(ProgressAppForm.AssetsDebts)));
        builder.AddAttribute(59, "ChildContent", (RenderFragment)(buttonContent =>
            buttonContent.AddMarkupContent(60, "<span>Next Step</span>")));
        builder.CloseComponent();
    }

    /// <summary>
    /// Cascades this instance to the children so they can register with it. Residence sections
    /// render under the same conditions OpenAssetSections checks, and their reference captures set
    /// the properties ValidateComponent uses. One AssetOwnedSection is rendered per asset, in list
    /// order.
    /// </summary>
    private void BuildAssetPanels(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<AssetsOwnedSection>>(42);
        builder.AddComponentParameter(43, "Value", this);
        builder.AddComponentParameter(44, "ChildContent", (RenderFragment)(panels =>
        {
            if (FormData.Residency is Residency.Renting or Residency.BoardingAndLodging)
            {
                panels.OpenComponent<CurrentResidenceSection>(45);
                panels.AddComponentReferenceCapture(46, value => CurrentResidenceSection = (CurrentResidenceSection)value);
                panels.CloseComponent();
            }

            if (FormData is { IsPreviousAddress: true, OwnedPreviousProperty: true, SoldPreviousProperty: false })
            {
                panels.OpenComponent<PreviousResidenceSection>(47);
                panels.AddComponentReferenceCapture(48, value => PreviousResidenceSection = (PreviousResidenceSection)value);
                panels.CloseComponent();
            }

            foreach (var asset in FormData.AssetsOwned)
            {
                panels.OpenComponent<AssetOwnedSection>(49);
                panels.AddComponentParameter(50, "AssetOwned", asset);
                panels.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
