/*
 * Renders and edits one owned asset of the application form as a collapsible panel, built by hand
 * in render-tree code rather than markup. The cascaded parent section learns of the component when
 * it initializes and forgets it on dispose. Each linked secured debt is rendered as a child
 * section that hands itself back through RegisterSecuredDebt, so ValidateAssetOwned can check the
 * asset's own validator and every debt section. Asset-type, still-owned and for-sale changes that
 * would make the asset unable to be secured first ask to remove the linked debts, and abandon the
 * change if that is declined. All edits write straight into the shared FormData model, and
 * FormLayout is told to re-render after the changes that reshape the layout.
 */
using System.Linq.Expressions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Validators.ApplicationForm;
using Prilaren.Client.Portal.Components.Verification;
using Prilaren.Client.Portal.FormViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections;

/// <summary>
/// Every render sequence number in this class is a literal fixed to one source position. Each
/// helper takes a base number and uses fixed offsets from it, so every call site reserves a block:
/// for example AddTextField uses base to base+6, which is why the call at 91 is followed by the
/// next one at 98. Any new frame needs a number that no other frame in the same builder uses.
/// </summary>
public class AssetOwnedSection : BaseStepThreeSections
{
    /// <summary>
    /// Supplied by the enclosing AssetsOwnedSection through a cascade. It is null-checked on each
    /// use, so the component still renders without it, but it is then never registered,
    /// unregistered or removable.
    /// </summary>
    [CascadingParameter] public AssetsOwnedSection Parent { get; set; }

    /// <summary>
    /// Set by the reference capture in BuildFormContent, so it is only assigned after the form has
    /// rendered at least once.
    /// </summary>
    public FluentValidator<AssetsModelValidator> AssetOwnedValidator { get; set; }
    /// <summary>
    /// Captured in BuildRenderTree and used only by TriggerValidationReload to clear the panel's
    /// validation message.
    /// </summary>
    private CustomExpansionPanel<Guid> AssetOwnedExpansionPanel { get; set; }
    /// <summary>
    /// Debt sections that are currently rendered, kept in step by RegisterSecuredDebt and
    /// UnregisterSecuredDebt, which each child calls itself.
    /// </summary>
    private readonly List<SecuredDebtSection> _securedDebtSections = new();
    /// <summary>
    /// Holds the ids of the debt panels selected in the nested panel group. It is seeded in
    /// OnInitialized and then follows whatever the group reports through SelectedValuesChanged.
    /// </summary>
    private IEnumerable<Guid> SelectedSecuredDebts { get; set; } = [];

    [Parameter] public required AssetsOwnedModel AssetOwned { get; set; }

    /// <summary>
    /// Gives the asset an id when it has none. This has to happen before registering with the
    /// parent and before the debt loop below, because linked debts are found by comparing
    /// LinkedAssetId with this id.
    /// </summary>
    protected override void OnInitialized()
    {   
        if(AssetOwned.Id == Guid.Empty)
            AssetOwned!.Id = Guid.NewGuid();

        // Registering here, and removing the registration in Dispose, keeps the parent's list
        // matched to the components that are actually alive.
        Parent?.RegisterAssetOwned(this);
        
        var selectedDebtIds = new List<Guid>();
        foreach (var d in FormData.SecuredDebts)
        {
            // Every secured debt keeps the Secured type that AddSecuredDebt gives it, which the
            // letters of authority read as a secured debt.
            d.DebtType = DebtType.Secured;
            // A debt is preselected only when it is linked to this asset and the base
            // ValidateSecuredDebt check returns false for it. A debt linked elsewhere, or one that
            // passes the check, is left unselected.
            if (d.LinkedAssetId == AssetOwned.Id && !ValidateSecuredDebt(d))
                selectedDebtIds.Add(d.Id);
        }

        SelectedSecuredDebts = selectedDebtIds.AsEnumerable();
        StateHasChanged();
    }
    
    /// <summary>
    /// Only the managed-dispose path unregisters. A call with disposing false returns at once.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposing) return;
        Parent?.UnregisterAssetOwned(this);
    }

    /// <summary>
    /// The asset validator runs first and always, so its messages show even when a debt section
    /// fails later. Debt sections are checked only while IsAssetSecured is exactly true. Any stops
    /// at the first section that returns false, so the sections after it are not validated on that
    /// call. Example: with a valid asset and the second of three sections invalid, the result is
    /// false and the third section is never asked.
    /// </summary>
    public bool ValidateAssetOwned()
    {
        // Depends on the captured validator; see AssetOwnedValidator for when it is assigned.
        var ownedValid = AssetOwnedValidator.Validate();

        if (AssetOwned.IsAssetSecured == true)
        {
            var sectionsToValidate = _securedDebtSections.Any(section => !section.ValidateSecuredDebt());

            if (sectionsToValidate)
                return false;
        }

        return ownedValid;
    }

    /// <summary>
    /// Used as the callback for the asset validator and for every debt section. It waits 20 ms and
    /// then has the panel clear its validation message.
    /// </summary>
    private async Task TriggerValidationReload()
    {
        await Task.Delay(20);
        await AssetOwnedExpansionPanel.ClearValidationMessage();
    }

    /// <summary>
    /// Hands the make lookup to the step-three parent. The autocomplete's cancellation token is
    /// dropped by the caller in BuildVehicleFields.
    /// </summary>
    private Task<IEnumerable<string?>> AutoCompleteCar(string? value)
        => StepThreeParent.AutoCompleteCar(value);

    /// <summary>
    /// Only the first HouseholdEffects asset in FormData.AssetsOwned, matched by reference, hides
    /// its remove button. Example: with two HouseholdEffects entries, the first cannot be removed
    /// but the second can; with none, every asset shows the button.
    /// </summary>
    private bool ShouldShowRemoveButton()
    {
        var firstHouseholdEffects = FormData.AssetsOwned.FirstOrDefault(x => x.AssetType == AssetType.HouseholdEffects);
        return firstHouseholdEffects is null || !ReferenceEquals(firstHouseholdEffects, AssetOwned);
    }

    /// <summary>
    /// Removal is left to the parent, which owns the list. Without a cascaded parent the click does
    /// nothing.
    /// </summary>
    private void RemoveAssetOwned()
        => Parent?.RemoveAssetOwned(AssetOwned);

    /// <summary>
    /// Handles the update of the IsAssetSecured property and manages state synchronization. Additionally requests the user to choice if other related debts should also be removed, depending on circumstances.
    /// </summary>
    /// <param name="value">The new boolean value for IsAssetSecured.</param>
    /// <returns>A Task representing the asynchronous operation.</returns>
    private async Task UpdateIsAssetSecured(bool? value)
    {
        // HandleSecuredDebtUpdateAsync decides, from the new value and the debt type derived from
        // the asset type, whether the change may go ahead. A false result leaves IsAssetSecured
        // unchanged, so the radio group goes back to the old value on the next render.
        if (!await HandleSecuredDebtUpdateAsync(AssetOwned.Id, value, ConvertAssetToDebtType(AssetOwned.AssetType)))
            return;

        AssetOwned.IsAssetSecured = value;
    }

    
    /// <summary>
    /// Updates the AssetType of the AssetOwned and notifies the form layout of the change.
    /// </summary>
    /// <param name="value">The new value for the AssetType to be updated.</param>
    /// <returns>The asynchronous task which performs the update operation.</returns>
    private async Task UpdateAssetType(AssetType value)
    {
        // Picking the current type again is a no-op, so no confirmation is shown and no re-render
        // is requested.
        if (value == AssetOwned.AssetType) return;

        // BankAccounts and HouseholdEffects are the two types that BuildFormContent never allows
        // to be secured. Switching a secured asset to either one would leave linked debts with no
        // field to show them, so those debts have to be removed first. Switching to any other type
        // keeps them.
        var shouldConfirmLinkedDebts = AssetOwned.IsAssetSecured == true && value is (AssetType.BankAccounts or AssetType.HouseholdEffects);

        if (shouldConfirmLinkedDebts)
        {
            // A false result means the user declined the removal. The type change is then
            // abandoned entirely and both the type and the secured flag stay as they were.
            var cancelled = !await RemoveAllLinkedSecuredDebtsAsync(AssetOwned.Id);
            
            if (cancelled) return;
            
            AssetOwned.IsAssetSecured = false;
        }

        AssetOwned.AssetType = value;
        // The layout is notified because a type change reshapes the whole field set and can change
        // whether the asset counts as secured.
        FormLayout.NotifyStateHasChanged();
    }

    /// <summary>
    /// Updates the status of whether the asset is still owned by the user.
    /// </summary>
    /// <param name="value">A Nullable bool value indicating the ownership status of the asset.</param>
    /// <returns>A Task representing the asynchronous operation.</returns>
    private async Task UpdateIsStillOwn(bool? value)
    {
        // Only a change to false on a secured asset triggers debt removal, since BuildFormContent
        // hides the secured field for a property unless IsStillOwn is true. A change to true or to
        // null applies directly.
        if (value == AssetOwned.IsStillOwn) return;

        if (AssetOwned.IsAssetSecured == true && value == false )
        {
            var cancelled = !await RemoveAllLinkedSecuredDebtsAsync(AssetOwned.Id);
            if (cancelled) return;
            AssetOwned.IsAssetSecured = false;
        }

        AssetOwned.IsStillOwn = value;
        FormLayout.NotifyStateHasChanged();
    }

    /// <summary>
    /// Updates the status of whether the asset is for sale.
    /// </summary>
    /// <param name="value">A Nullable bool value indicating the for-sale status of the asset.</param>
    /// <returns>A Task representing the asynchronous operation.</returns>
    private async Task UpdateIsPropertyForSale(bool? value)
    {
        // Mirrors UpdateIsStillOwn. Marking a secured asset as for sale asks to remove its linked
        // debts first, because a property that is for sale hides the secured field. Declining
        // keeps the old answer.
        if (value == AssetOwned.IsPropertyForSale) return;

        if (AssetOwned.IsAssetSecured == true && value == true)
        {
            var cancelled = !await RemoveAllLinkedSecuredDebtsAsync(AssetOwned.Id);
            if (cancelled) return;
            AssetOwned.IsAssetSecured = false;
        }

        AssetOwned.IsPropertyForSale = value;
        FormLayout.NotifyStateHasChanged();
    }

    /// <summary>
    /// True only for the first HouseholdEffects asset in the list, matched by reference. That entry
    /// shows an info alert in place of the type selector, so its type cannot be changed.
    /// </summary>
    private bool DisableAssetType()
    {
        var firstHouseholdEffects = FormData.AssetsOwned.FirstOrDefault(x => x.AssetType == AssetType.HouseholdEffects);
        return ReferenceEquals(firstHouseholdEffects, AssetOwned);
    }

    /// <summary>
    /// Called by each SecuredDebtSection through the delegate passed in BuildSecuredDebtSections.
    /// Re-rendering afterwards keeps the panel in step with the new set of children.
    /// </summary>
    public void RegisterSecuredDebt(SecuredDebtSection securedDebtSection)
    {
        _securedDebtSections.Add(securedDebtSection);
        StateHasChanged();
    }

    /// <summary>
    /// Removes the section by reference. If the section is not in the list, the list is left
    /// unchanged.
    /// </summary>
    public void UnregisterSecuredDebt(SecuredDebtSection securedDebtSection)
    {
        _securedDebtSections.Remove(securedDebtSection);
        StateHasChanged();
    }

    /// <summary>
    /// Collectables and Unknown both map to ReferenceName.None here.
    /// </summary>
    public ReferenceName SetReferenceBoxName() => AssetOwned.AssetType switch
    {
        AssetType.Property => ReferenceName.ModifiedAssetRealEstate,
        AssetType.BankAccounts => ReferenceName.ModifiedAssetCash,
        AssetType.MotorVehicle => ReferenceName.ModifiedAssetCars,
        AssetType.Investment => ReferenceName.ModifiedAssetInvestments,
        AssetType.HouseholdEffects => ReferenceName.ModifiedAssetHouseholdEffects,
        AssetType.Boat => ReferenceName.ModifiedAssetBoats,
        AssetType.Other => ReferenceName.ModifiedAssetOther,
        _ => ReferenceName.None
    };

    /// <summary>
    /// The panel title carries the asset's 1-based position in FormData.AssetsOwned: the third
    /// asset in the list gets 3, and an asset missing from the list gets 0 because IndexOf returns
    /// -1.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CustomExpansionPanel<Guid>>(0);
        builder.AddComponentParameter(1, "Value", AssetOwned.Id);
        builder.AddComponentParameter(2, "Text", AssetsOwnedContent.AssetOwnedTitle(AssetOwned, FormData.AssetsOwned.IndexOf(AssetOwned) + 1));
        builder.AddComponentParameter(3, "RemoveOnClickHandler", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveAssetOwned));
        builder.AddComponentParameter(4, "HideRemoveButton", !ShouldShowRemoveButton());
        builder.AddComponentParameter(5, "Class", "custom-expansion-panel");
        builder.AddComponentParameter(6, "MoveTopOnExpand", true);
        // The panel header amount comes from GetAssetValue, so it changes as the value fields
        // below are edited and re-rendered.
        builder.AddComponentParameter(7, "Amount", ApplicationFormCalcExtensions.GetAssetValue(AssetOwned));
        builder.AddComponentParameter(8, "VerificationTick", GetComplianceRef(ComplianceItem.Asset, AssetOwned.Id));
        builder.AddComponentParameter(9, "Identifier", AssetOwned.Id);
        builder.AddComponentParameter(10, "Item", ReferenceItem.AssetsOwned);
        builder.AddComponentParameter(11, "ItemRef", ItemReference.AssetsOwned);
        builder.AddComponentParameter(12, "ReferenceName", SetReferenceBoxName());
        // The panel body is built by BuildPanelContent on each render of the panel, so it always
        // reads the current state of AssetOwned.
        builder.AddAttribute(13, "ChildContent", (RenderFragment)BuildPanelContent);
        // Sequence 576 sits above every other number in the class, so the capture cannot clash
        // with frames added by the helpers.
        builder.AddComponentReferenceCapture(576, value => AssetOwnedExpansionPanel = (CustomExpansionPanel<Guid>)value);
        builder.CloseComponent();
    }

    private void BuildPanelContent(RenderTreeBuilder builder)
    {
        // The EditForm binds to AssetOwned itself, so the validator and the ValidationMessage
        // components inside it work against that object's fields.
        builder.OpenComponent<EditForm>(14);
        builder.AddComponentParameter(15, "Model", AssetOwned);
        // The EditContext argument is ignored; the fields reach the model directly through
        // AssetOwned.
        builder.AddAttribute(16, "ChildContent", (RenderFragment<EditContext>)(_ => BuildFormContent));
        builder.CloseComponent();

        // No debt panels are rendered for BankAccounts or HouseholdEffects assets, or when
        // IsAssetSecured is false or null. The method then ends right after the form.
        if (AssetOwned.AssetType is AssetType.BankAccounts or AssetType.HouseholdEffects || AssetOwned.IsAssetSecured != true)
            return;

        var linkedDebtCount = FormData.SecuredDebts.Count(x => x.LinkedAssetId == AssetOwned.Id);

        builder.OpenComponent<CustomExpansionPanels<Guid>>(558);
        // Several debt panels may be open at once only when more than one debt is linked; a single
        // debt behaves as a plain panel.
        builder.AddComponentParameter(559, "MultiExpansion", linkedDebtCount > 1);
        builder.AddComponentParameter(560, "Outlined", true);
        builder.AddComponentParameter(561, "SelectedValues", SelectedSecuredDebts);
        // Selection is kept on this component, so it survives re-renders of the group.
        builder.AddComponentParameter(562, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<Guid>>(this, value => SelectedSecuredDebts = value));
        builder.AddAttribute(563, "ChildContent", (RenderFragment)BuildSecuredDebtSections);
        builder.CloseComponent();

        // The add button is offered only below five linked debts. With 4 linked the button shows,
        // and adding one more hides it on the next render.
        if (linkedDebtCount < 5)
        {
            builder.OpenComponent<CustomButton>(570);
            builder.AddComponentParameter(571, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // AddSecuredDebt links the new debt to this asset's id, with a debt type derived
                // from the current asset type.
                AddSecuredDebt(AssetOwned.Id, ConvertAssetToDebtType(AssetOwned.AssetType));
            }));
            builder.AddComponentParameter(572, "Style", "margin-bottom: 25px");
            builder.AddComponentParameter(573, "Class", "primary small");
            builder.AddAttribute(574, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(575, "<span>Add Another Secured Debt To This Asset</span>")));
            builder.CloseComponent();
        }
    }

    private void BuildSecuredDebtSections(RenderTreeBuilder builder)
    {
        // Debts are matched by LinkedAssetId and sorted by Priority, so the on-screen order
        // follows priority and not the order in FormData.SecuredDebts.
        var linkedDebts = FormData.SecuredDebts
            .Where(x => x.LinkedAssetId == AssetOwned.Id)
            .OrderBy(x => x.Priority)
            .ToList();

        for (var index = 0; index < linkedDebts.Count; index++)
        {
            // Every debt section uses the same sequence numbers inside the loop, so the renderer
            // pairs sections with existing components by their position in this ordered list.
            builder.OpenComponent<SecuredDebtSection>(564);
            builder.AddComponentParameter(565, "SecuredDebt", linkedDebts[index]);
            builder.AddComponentParameter(566, "RegisterSecuredDebt", (Action<SecuredDebtSection>)RegisterSecuredDebt);
            builder.AddComponentParameter(567, "UnregisterSecuredDebt", (Action<SecuredDebtSection>)UnregisterSecuredDebt);
            builder.AddComponentParameter(568, "TriggerValidationCallback", EventCallback.Factory.Create(this, TriggerValidationReload));
            // Index counts down. With three linked debts in priority order, the first gets 3, the
            // second 2 and the last 1.
            builder.AddComponentParameter(569, "Index", linkedDebts.Count - index);
            builder.CloseComponent();
        }
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        // The validator is the first child of the EditForm, so it picks up the form's EditContext.
        // Its reference is captured for ValidateAssetOwned.
        builder.OpenComponent<FluentValidator<AssetsModelValidator>>(17);
        builder.AddComponentParameter(18, "ValidationResultCallback", EventCallback.Factory.Create(this, TriggerValidationReload));
        builder.AddComponentReferenceCapture(19, value => AssetOwnedValidator = (FluentValidator<AssetsModelValidator>)value);
        builder.CloseComponent();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "content-container");

        // The locked first HouseholdEffects entry gets a fixed info alert instead of the type
        // selector. Every other asset can choose its type.
        if (DisableAssetType())
        {
            builder.OpenComponent<MudAlert>(23);
            builder.AddComponentParameter(24, "Severity", Severity.Info);
            builder.AddComponentParameter(25, "Icon", "fa-light fa-circle-info");
            builder.AddComponentParameter(26, "Variant", Variant.Filled);
            builder.AddAttribute(27, "ChildContent", (RenderFragment)(content => content.AddContent(28, "We require you to complete this Household Effects section even if it is only $1.")));
            builder.CloseComponent();
        }
        else
        {
            BuildAssetTypeField(builder);
        }

        if (AssetOwned.AssetType == AssetType.Property)
            BuildPropertyFields(builder);
        else
            BuildOtherAssetFields(builder);

        // The secured question appears only when both conditions hold. A property needs IsStillOwn
        // true and IsPropertyForSale exactly false; a null for-sale answer keeps it hidden.
        // Example: a MotorVehicle always shows it, while a Property that is still owned and not
        // yet answered for sale does not.
        var canBeSecured = AssetOwned.AssetType is not (AssetType.BankAccounts or AssetType.HouseholdEffects);
        var propertyAllowsSecuring = AssetOwned.AssetType != AssetType.Property
                                     || (AssetOwned.IsStillOwn == true && AssetOwned.IsPropertyForSale == false);

        if (canBeSecured && propertyAllowsSecuring)
            BuildAssetSecuredField(builder);

        builder.CloseElement();
    }

    private void BuildAssetTypeField(RenderTreeBuilder builder)
    {
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "revive-split-container");
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "field revive-split-medium");
        AddLabel(builder, 33, "Asset Type");
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "verification-container");

        // The select is disabled by SetPermissions for this asset's id. BadOption marks None as
        // the value that is not an acceptable choice.
        builder.OpenComponent<CustomSelectGroup<AssetType>>(38);
        builder.AddComponentParameter(39, "Disabled", SetPermissions(ComplianceItem.AssetType, AssetOwned.Id));
        builder.AddComponentParameter(40, "SelectedOption", AssetOwned.AssetType);
        builder.AddComponentParameter(41, "SelectedOptionChanged", EventCallback.Factory.Create<AssetType>(this, UpdateAssetType));
        // The For expression ties the select to AssetOwned.AssetType for validation display and
        // verification.
        builder.AddComponentParameter(42, "For", (Expression<Func<AssetType>>)(() => AssetOwned.AssetType));
        builder.AddComponentParameter(43, "TextConverter", (Func<AssetType, string>)ApplicationFormEnumExtensions.GetDescription);
        builder.AddComponentParameter(44, "BadOption", AssetType.None);
        builder.AddAttribute(45, "ChildContent", (RenderFragment)(options =>
        {
            // Each option except HouseholdEffects receives the DisableAssetType result as its
            // Disabled flag. HouseholdEffects passes no flag, so the option's own default applies.
            AddSelectOption(options, 46, AssetType.BankAccounts, DisableAssetType());
            AddSelectOption(options, 50, AssetType.MotorVehicle, DisableAssetType());
            AddSelectOption(options, 54, AssetType.Investment, DisableAssetType());
            AddSelectOption(options, 58, AssetType.HouseholdEffects);
            AddSelectOption(options, 61, AssetType.Boat, DisableAssetType());
            AddSelectOption(options, 65, AssetType.Other, DisableAssetType());
            AddSelectOption(options, 69, AssetType.Collectables, DisableAssetType());
            AddSelectOption(options, 73, AssetType.Property, DisableAssetType());
        }));
        builder.CloseComponent();

        // The tick is rendered only when GetComplianceRef returns a reference for this item and
        // asset. The same holds for every AddVerificationTick call.
        AddVerificationTick(builder, 76, ComplianceItem.AssetType, () => AssetOwned.AssetType);
        builder.CloseElement();
        // The validation message sits outside the verification container but inside the field div,
        // so it appears under the control row.
        AddValidationMessage<AssetType>(builder, 80, () => AssetOwned.AssetType);
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildPropertyFields(RenderTreeBuilder builder)
    {
        builder.OpenElement(82, "div");
        builder.AddAttribute(83, "class", "revive-split-container");
        builder.OpenElement(84, "div");
        builder.AddAttribute(85, "class", "field full");
        AddLabel(builder, 86, "Address Line");
        builder.OpenElement(89, "div");
        builder.AddAttribute(90, "class", "verification-container");
        // The address field writes straight into AssetOwned.Property through the setter lambda;
        // the getter expression ties the field to that property for validation and verification.
        AddTextField(builder, 91, ComplianceItem.AssetPropertyAddressLine1, () => AssetOwned.Property.StreetAddressLine1,
            AssetOwned.Property.StreetAddressLine1, value => AssetOwned.Property.StreetAddressLine1 = value);
        AddVerificationTick(builder, 98, ComplianceItem.AssetPropertyAddressLine1, () => AssetOwned.Property.StreetAddressLine1);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(102, "div");
        builder.AddAttribute(103, "class", "revive-split-container grid");

        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "field revive-split-third");
        AddLabel(builder, 106, "Suburb");
        builder.OpenElement(109, "div");
        builder.AddAttribute(110, "class", "verification-container");
        builder.OpenComponent<CustomTextField<string>>(111);
        // Suburb, like the other fields, is enabled or disabled per item by SetPermissions for
        // this asset's id.
        builder.AddComponentParameter(112, "Disabled", SetPermissions(ComplianceItem.AssetOwnedSuburb, AssetOwned.Id));
        builder.AddComponentParameter(113, "For", (Expression<Func<string?>>)(() => AssetOwned.Property.Suburb));
        builder.AddComponentParameter(114, "Variant", Variant.Outlined);
        builder.AddComponentParameter(115, "Value", AssetOwned.Property.Suburb);
        builder.AddComponentParameter(116, "ValueChanged", EventCallback.Factory.Create<string?>(this, value => AssetOwned.Property.Suburb = value));
        builder.CloseComponent();
        AddVerificationTick(builder, 117, ComplianceItem.AssetOwnedSuburb, () => AssetOwned.Property.Suburb);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(121, "div");
        builder.AddAttribute(122, "class", "field revive-split-third");
        AddLabel(builder, 123, "Post Code");
        // Post code is held as a string in a numeric field limited to 4 characters. Its Disabled
        // flag uses the AssetOwnedSuburb item, and it has no verification tick of its own.
        builder.OpenComponent<CustomNumericField<string>>(126);
        builder.AddComponentParameter(127, "Disabled", SetPermissions(ComplianceItem.AssetOwnedSuburb, AssetOwned.Id));
        builder.AddComponentParameter(128, "For", (Expression<Func<string?>>)(() => AssetOwned.Property.PostCode));
        builder.AddComponentParameter(129, "Variant", Variant.Outlined);
        builder.AddComponentParameter(130, "MaxLength", 4);
        builder.AddComponentParameter(131, "HideSpinButtons", true);
        builder.AddComponentParameter(132, "Value", AssetOwned.Property.PostCode);
        builder.AddComponentParameter(133, "ValueChanged", EventCallback.Factory.Create<string?>(this, value => AssetOwned.Property.PostCode = value));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(135, "div");
        builder.AddAttribute(136, "class", "field revive-split-third");
        AddLabel(builder, 137, "State");
        // State is shown read-only and has no ValueChanged, so it cannot be edited here.
        builder.OpenComponent<CustomTextField<States>>(140);
        builder.AddComponentParameter(141, "Value", AssetOwned.Property.State);
        builder.AddComponentParameter(142, "Variant", Variant.Outlined);
        builder.AddComponentParameter(143, "ReadOnly", true);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(144, "div");
        builder.AddAttribute(145, "class", "revive-split-container");
        builder.OpenElement(146, "div");
        builder.AddAttribute(147, "class", "field revive-split-medium");
        AddLabel(builder, 148, "Do you still own this property?");
        builder.OpenElement(151, "div");
        builder.AddAttribute(152, "class", "verification-container");
        // Still-owned changes go through UpdateIsStillOwn, which may ask to remove linked debts,
        // and not through a plain setter.
        AddYesNoRadioGroup(builder, 153, ComplianceItem.AssetPropertyStillOwn, () => AssetOwned.IsStillOwn,
            AssetOwned.IsStillOwn, EventCallback.Factory.Create<bool?>(this, UpdateIsStillOwn));
        AddVerificationTick(builder, 168, ComplianceItem.AssetPropertyStillOwn, () => AssetOwned.IsStillOwn);
        builder.CloseElement();
        AddValidationMessage<bool?>(builder, 172, () => AssetOwned.IsStillOwn);
        builder.CloseElement();
        builder.CloseElement();

        // A yes to still owned shows value and for-sale; a no shows date sold and value; a null
        // answer shows neither group.
        if (AssetOwned.IsStillOwn == true)
        {
            builder.OpenElement(174, "div");
            builder.AddAttribute(175, "class", "revive-split-container");
            builder.OpenElement(176, "div");
            builder.AddAttribute(177, "class", "field revive-split-medium");
            AddLabel(builder, 178, "Property Value");
            builder.OpenElement(181, "div");
            builder.AddAttribute(182, "class", "verification-container");
            // Both branches edit the same Property.AssetValue, each with its own sequence block so
            // the two frames never share numbers.
            AddCurrencyField(builder, 183, ComplianceItem.AssetPropertyValue, () => AssetOwned.Property.AssetValue,
                AssetOwned.Property.AssetValue, value => AssetOwned.Property.AssetValue = value);
            AddVerificationTick(builder, 196, ComplianceItem.AssetPropertyValue, () => AssetOwned.Property.AssetValue);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(199, "div");
            builder.AddAttribute(200, "class", "revive-split-container");
            builder.OpenElement(201, "div");
            builder.AddAttribute(202, "class", "field revive-split-medium");
            AddLabel(builder, 203, "Is this Property for sale?");
            builder.OpenElement(206, "div");
            builder.AddAttribute(207, "class", "verification-container");
            // For-sale changes go through UpdateIsPropertyForSale, so a yes on a secured property
            // first asks to remove its debts.
            AddYesNoRadioGroup(builder, 208, ComplianceItem.AssetPropertyForSale, () => AssetOwned.IsPropertyForSale,
                AssetOwned.IsPropertyForSale, EventCallback.Factory.Create<bool?>(this, UpdateIsPropertyForSale));
            AddVerificationTick(builder, 223, ComplianceItem.AssetPropertyForSale, () => AssetOwned.IsPropertyForSale);
            builder.CloseElement();
            AddValidationMessage<bool?>(builder, 227, () => AssetOwned.IsPropertyForSale);
            builder.CloseElement();
            builder.CloseElement();
        }

        if (AssetOwned.IsStillOwn == false)
        {
            builder.OpenElement(229, "div");
            builder.AddAttribute(230, "class", "revive-split-container");

            builder.OpenElement(231, "div");
            builder.AddAttribute(232, "class", "field revive-split-medium");
            AddLabel(builder, 233, "Date Sold");
            builder.OpenElement(236, "div");
            builder.AddAttribute(237, "class", "verification-container");
            builder.OpenComponent<CustomDatePicker>(238);
            builder.AddComponentParameter(239, "Disabled", SetPermissions(ComplianceItem.AssetPropertyDateSold, AssetOwned.Id));
            builder.AddComponentParameter(240, "Class", "revive-picker");
            builder.AddComponentParameter(241, "AnchorOrigin", Origin.BottomRight);
            builder.AddComponentParameter(242, "TransformOrigin", Origin.TopRight);
            builder.AddComponentParameter(243, "DisableToolbar", true);
            builder.AddComponentParameter(244, "For", (Expression<Func<DateTime?>>)(() => AssetOwned.DateSold));
            builder.AddComponentParameter(245, "DateFormat", "dd/MM/yyyy");
            builder.AddComponentParameter(246, "Color", Color.Info);
            builder.AddComponentParameter(247, "Variant", Variant.Outlined);
            builder.AddComponentParameter(248, "Editable", true);
            // Dates after today cannot be picked, and the mask enforces day/month/year entry to
            // match the display format.
            builder.AddComponentParameter(249, "MaxDate", (DateTime?)DateTime.Today);
            builder.AddComponentParameter(250, "Mask", (IMask)new DateMask("dd/MM/yyyy", 'y', 'M', 'd'));
            builder.AddComponentParameter(251, "Placeholder", "dd/MM/yyyy");
            builder.AddComponentParameter(252, "Date", AssetOwned.DateSold);
            // The picked date is written to AssetOwned.DateSold, not to the Property object.
            builder.AddComponentParameter(253, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => AssetOwned.DateSold = value));
            builder.CloseComponent();
            AddVerificationTick(builder, 254, ComplianceItem.AssetPropertyDateSold, () => AssetOwned.DateSold);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(258, "div");
            builder.AddAttribute(259, "class", "field revive-split-medium");
            AddLabel(builder, 260, "Property Value");
            builder.OpenElement(263, "div");
            builder.AddAttribute(264, "class", "verification-container");
            AddCurrencyField(builder, 265, ComplianceItem.AssetPropertyValue, () => AssetOwned.Property.AssetValue,
                AssetOwned.Property.AssetValue, value => AssetOwned.Property.AssetValue = value);
            AddVerificationTick(builder, 278, ComplianceItem.AssetPropertyValue, () => AssetOwned.Property.AssetValue);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }

    private void BuildOtherAssetFields(RenderTreeBuilder builder)
    {
        // Motor vehicles skip this whole block because BuildVehicleFields supplies their value
        // field as resale value instead.
        if (AssetOwned.AssetType != AssetType.MotorVehicle)
        {
            builder.OpenElement(281, "div");
            builder.AddAttribute(282, "class", "revive-split-container");

            // Only Other assets ask who. The description field below covers Investment, Boat,
            // Other and Collectables. Every non-vehicle type, BankAccounts and HouseholdEffects
            // included, gets the value field.
            if (AssetOwned.AssetType == AssetType.Other)
            {
                builder.OpenElement(283, "div");
                builder.AddAttribute(284, "class", "field revive-split-medium");
                AddLabel(builder, 285, "Who");
                builder.OpenElement(288, "div");
                builder.AddAttribute(289, "class", "verification-container");
                AddTextField(builder, 290, ComplianceItem.AssetOwnedWho, () => AssetOwned.Name,
                    AssetOwned.Name, value => AssetOwned.Name = value);
                AddVerificationTick(builder, 297, ComplianceItem.AssetOwnedWho);
                builder.CloseElement();
                builder.CloseElement();
            }

            if (AssetOwned.AssetType is AssetType.Investment or AssetType.Boat or AssetType.Other or AssetType.Collectables)
            {
                builder.OpenElement(299, "div");
                builder.AddAttribute(300, "class", "field revive-split-medium");
                AddLabel(builder, 301, "Asset Description");
                builder.OpenElement(304, "div");
                builder.AddAttribute(305, "class", "verification-container");
                AddTextField(builder, 306, ComplianceItem.AssetDescription, () => AssetOwned.Description,
                    AssetOwned.Description, value => AssetOwned.Description = value);
                AddVerificationTick(builder, 313, ComplianceItem.AssetDescription);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(315, "div");
            builder.AddAttribute(316, "class", "field revive-split-medium");
            AddLabel(builder, 317, "Asset Value");
            builder.OpenElement(320, "div");
            builder.AddAttribute(321, "class", "verification-container");
            AddCurrencyField(builder, 322, ComplianceItem.AssetValue, () => AssetOwned.Value,
                AssetOwned.Value, value => AssetOwned.Value = value);
            AddVerificationTick(builder, 335, ComplianceItem.AssetValue);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        // The joint-owned row stays open across the optional percentage field, so the percentage
        // appears beside the question in the same split container.
        builder.OpenElement(337, "div");
        builder.AddAttribute(338, "class", "revive-split-container");
        builder.OpenElement(339, "div");
        builder.AddAttribute(340, "class", "field revive-split-medium");
        AddLabel(builder, 341, "Is this joint owned?");
        builder.OpenElement(344, "div");
        builder.AddAttribute(345, "class", "verification-container");
        AddYesNoRadioGroup(builder, 346, ComplianceItem.AssetJoint, () => AssetOwned.IsJointOwned,
            AssetOwned.IsJointOwned, EventCallback.Factory.Create<bool?>(this, value => AssetOwned.IsJointOwned = value));
        AddVerificationTick(builder, 361, ComplianceItem.AssetJoint);
        builder.CloseElement();
        AddValidationMessage<bool?>(builder, 364, () => AssetOwned.IsJointOwned);
        builder.CloseElement();

        // Percentage owned is shown only for an explicit yes; a no or null hides it.
        if (AssetOwned.IsJointOwned == true)
        {
            builder.OpenElement(366, "div");
            builder.AddAttribute(367, "class", "field revive-split-medium");
            builder.AddAttribute(368, "style", "width:200px;");
            AddLabel(builder, 369, "Percentage Owned");
            builder.OpenElement(372, "div");
            builder.AddAttribute(373, "class", "verification-container");
            builder.OpenComponent<CustomTextField<double?>>(374);
            builder.AddComponentParameter(375, "Disabled", SetPermissions(ComplianceItem.AssetPercentOwned, AssetOwned.Id));
            builder.AddComponentParameter(376, "For", (Expression<Func<double?>>)(() => AssetOwned.PercentOwned));
            builder.AddComponentParameter(377, "Variant", Variant.Outlined);
            // With Immediate off, the percentage is committed when the field loses focus rather
            // than on each keystroke.
            builder.AddComponentParameter(378, "Immediate", false);
            builder.AddComponentParameter(379, "Adornment", Adornment.End);
            builder.AddComponentParameter(380, "AdornmentIcon", "fa-solid fa-percent");
            builder.AddComponentParameter(381, "AdornmentColor", Color.Primary);
            builder.AddComponentParameter(382, "Value", AssetOwned.PercentOwned);
            builder.AddComponentParameter(383, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => AssetOwned.PercentOwned = value));
            builder.CloseComponent();
            AddVerificationTick(builder, 384, ComplianceItem.AssetPercentOwned);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();

        // Vehicle fields are appended after the joint-owned row, so for a MotorVehicle they appear
        // below it.
        if (AssetOwned.AssetType == AssetType.MotorVehicle)
            BuildVehicleFields(builder);
    }

    private void BuildVehicleFields(RenderTreeBuilder builder)
    {
        builder.OpenElement(386, "div");
        builder.AddAttribute(387, "class", "revive-split-container");
        builder.OpenElement(388, "div");
        builder.AddAttribute(389, "class", "field revive-split-medium");
        AddLabel(builder, 390, "Resale Value");
        builder.OpenElement(393, "div");
        builder.AddAttribute(394, "class", "verification-container");
        // Resale value writes AssetOwned.Value, the same field the generic value input uses for
        // other asset types.
        AddCurrencyField(builder, 395, ComplianceItem.AssetResaleValue, () => AssetOwned.Value,
            AssetOwned.Value, value => AssetOwned.Value = value);
        AddVerificationTick(builder, 408, ComplianceItem.AssetResaleValue);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(410, "div");
        builder.AddAttribute(411, "class", "revive-split-container grid");

        builder.OpenElement(412, "div");
        builder.AddAttribute(413, "class", "field revive-split-third");
        // The number passed to AddInfoHeading is the info-field key that InfoExpand receives for
        // this heading.
        AddInfoHeading(builder, 414, "Make", 5);
        builder.OpenElement(423, "div");
        builder.AddAttribute(424, "class", "verification-container");
        builder.OpenComponent<CustomAutocomplete<string>>(425);
        builder.AddComponentParameter(426, "Disabled", SetPermissions(ComplianceItem.AssetVehicleDetails, AssetOwned.Id));
        builder.AddComponentParameter(427, "For", (Expression<Func<string?>>)(() => AssetOwned.VehicleDescription.Make));
        builder.AddComponentParameter(428, "Immediate", false);
        // Suggestions come from AutoCompleteCar after one typed character, capped at 5 items.
        // CoerceText with CoerceValue off keeps the typed text aligned with the value.
        builder.AddComponentParameter(429, "SearchFunc", new Func<string?, CancellationToken, Task<IEnumerable<string?>>>((value, _) => AutoCompleteCar(value)));
        builder.AddComponentParameter(430, "Adornment", Adornment.None);
        builder.AddComponentParameter(431, "Variant", Variant.Outlined);
        builder.AddComponentParameter(432, "CoerceText", true);
        builder.AddComponentParameter(433, "CoerceValue", false);
        builder.AddComponentParameter(434, "MinCharacters", 1);
        builder.AddComponentParameter(435, "Clearable", false);
        builder.AddComponentParameter(436, "MaxItems", (int?)5);
        builder.AddComponentParameter(437, "Value", AssetOwned.VehicleDescription.Make);
        builder.AddComponentParameter(438, "ValueChanged", EventCallback.Factory.Create<string?>(this, value => AssetOwned.VehicleDescription.Make = value));
        builder.CloseComponent();
        AddVerificationTick(builder, 439, ComplianceItem.AssetVehicleDetails);
        builder.CloseElement();
        // The hint alert shows only while the model's MakeInfo flag is true. ModelInfo and
        // YearInfo play the same role for the next two fields.
        if (AssetOwned.VehicleDescription.MakeInfo)
            AddInfoAlert(builder, 441, "For example, Toyota, Mazda, Ford, Holden etc.");
        builder.CloseElement();

        builder.OpenElement(449, "div");
        builder.AddAttribute(450, "class", "field revive-split-third");
        AddInfoHeading(builder, 451, "Model", 6);
        // Model and Year share the AssetVehicleDetails item with Make, so all three are enabled or
        // disabled together.
        AddTextField(builder, 460, ComplianceItem.AssetVehicleDetails, () => AssetOwned.VehicleDescription.TypeOrModel,
            AssetOwned.VehicleDescription.TypeOrModel, value => AssetOwned.VehicleDescription.TypeOrModel = value);
        if (AssetOwned.VehicleDescription.ModelInfo)
            AddInfoAlert(builder, 467, "The name of the car product i.e Corolla, Golf, Landcruiser etc.");
        builder.CloseElement();

        builder.OpenElement(475, "div");
        builder.AddAttribute(476, "class", "field revive-split-third");
        AddInfoHeading(builder, 477, "Year", 4);
        AddTextField(builder, 486, ComplianceItem.AssetVehicleDetails, () => AssetOwned.VehicleDescription.Year,
            AssetOwned.VehicleDescription.Year, value => AssetOwned.VehicleDescription.Year = value);
        if (AssetOwned.VehicleDescription.YearInfo)
            AddInfoAlert(builder, 493, "The year your vehicle was made.");
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(500, "div");
        builder.AddAttribute(501, "class", "revive-split-container");
        builder.OpenElement(502, "div");
        builder.AddAttribute(503, "class", "field revive-split-medium");
        AddLabel(builder, 504, "Transmission");
        builder.OpenElement(507, "div");
        builder.AddAttribute(508, "class", "verification-container");
        builder.OpenComponent<CustomRadioGroup<Transmission>>(509);
        builder.AddComponentParameter(510, "Disabled", SetPermissions(ComplianceItem.AssetVehicleTransmission, AssetOwned.Id));
        builder.AddComponentParameter(511, "For", (Expression<Func<Transmission>>)(() => AssetOwned.VehicleDescription.Transmission));
        builder.AddComponentParameter(512, "SelectedOption", AssetOwned.VehicleDescription.Transmission);
        builder.AddComponentParameter(513, "SelectedOptionChanged", EventCallback.Factory.Create<Transmission>(this, value => AssetOwned.VehicleDescription.Transmission = value));
        builder.AddAttribute(514, "ChildContent", (RenderFragment)(options =>
        {
            // The radio labels are the enum member names themselves.
            AddRadioOption(options, 515, Transmission.Auto, Transmission.Auto.ToString());
            AddRadioOption(options, 520, Transmission.Manual, Transmission.Manual.ToString());
        }));
        builder.CloseComponent();
        AddVerificationTick(builder, 524, ComplianceItem.AssetVehicleTransmission);
        builder.CloseElement();
        AddValidationMessage<Transmission>(builder, 527, () => AssetOwned.VehicleDescription.Transmission);
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildAssetSecuredField(RenderTreeBuilder builder)
    {
        builder.OpenElement(529, "div");
        // The row carries an extra compliance class when IsCompliance is true; otherwise a
        // trailing space is left in the class list.
        builder.AddAttribute(530, "class", "revive-split-container " + (IsCompliance() ? "compliance" : ""));
        builder.OpenElement(531, "div");
        builder.AddAttribute(532, "class", "field revive-split-medium");
        // The question text depends on the asset type, so it changes wording when the type is
        // switched.
        AddLabel(builder, 533, AssetsAndDebtsContent.IsAssetSecured(AssetOwned.AssetType));
        builder.OpenElement(536, "div");
        builder.AddAttribute(537, "class", "verification-container");
        // Changes go through UpdateIsAssetSecured, so the new value applies only when
        // HandleSecuredDebtUpdateAsync allows it.
        AddYesNoRadioGroup(builder, 538, ComplianceItem.AssetSecured, () => AssetOwned.IsAssetSecured,
            AssetOwned.IsAssetSecured, EventCallback.Factory.Create<bool?>(this, UpdateIsAssetSecured));
        AddVerificationTick(builder, 553, ComplianceItem.AssetSecured);
        builder.CloseElement();
        AddValidationMessage<bool?>(builder, 556, () => AssetOwned.IsAssetSecured);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Uses sequence and sequence+1, so each call site reserves two numbers; the call sites leave a
    /// gap of three.
    /// </summary>
    private static void AddLabel(RenderTreeBuilder builder, int sequence, string? text)
    {
        builder.OpenElement(sequence, "p");
        builder.AddContent(sequence + 1, text);
        builder.CloseElement();
    }

    /// <summary>
    /// Uses base to base+7, with the label at +2 and +3. The click sends the field key, the asset's
    /// list index and 3 to InfoExpand; the list index is looked up at click time, not at render
    /// time.
    /// </summary>
    private void AddInfoHeading(RenderTreeBuilder builder, int sequence, string text, int infoField)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "appform-info-container");
        AddLabel(builder, sequence + 2, text);
        builder.OpenElement(sequence + 5, "i");
        builder.AddAttribute(sequence + 6, "class", "fa-solid fa-circle-info mud-ripple");
        builder.AddAttribute(sequence + 7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => InfoExpand((infoField, FormData.AssetsOwned.IndexOf(AssetOwned), 3))));
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Uses base to base+6, with the text added inside the alert's own child fragment.
    /// </summary>
    private static void AddInfoAlert(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenComponent<MudAlert>(sequence);
        builder.AddComponentParameter(sequence + 1, "Severity", Severity.Info);
        builder.AddComponentParameter(sequence + 2, "Icon", "fa-light fa-circle-info");
        builder.AddComponentParameter(sequence + 3, "Class", "appform-info-severity");
        builder.AddComponentParameter(sequence + 4, "Variant", Variant.Filled);
        builder.AddAttribute(sequence + 5, "ChildContent", (RenderFragment)(content => content.AddContent(sequence + 6, text)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Nothing is rendered when there is no compliance reference for this item and asset. The
    /// optional For is attached only when given; field lambdas of value types are boxed to fit
    /// Expression&lt;Func&lt;object?&gt;&gt;.
    /// </summary>
    private void AddVerificationTick(RenderTreeBuilder builder, int sequence, ComplianceItem item, Expression<Func<object?>>? forField = null)
    {
        var complianceRef = GetComplianceRef(item, AssetOwned.Id);
        if (complianceRef is null) return;

        builder.OpenComponent<VerificationTick>(sequence);
        builder.AddComponentParameter(sequence + 1, "Value", complianceRef);
        if (forField is not null)
            builder.AddComponentParameter(sequence + 2, "For", forField);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders a ValidationMessage for the given field. It depends on the cascaded EditContext of
    /// the surrounding EditForm.
    /// </summary>
    private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> forField)
    {
        builder.OpenComponent<ValidationMessage<TValue>>(sequence);
        builder.AddComponentParameter(sequence + 1, "For", forField);
        builder.CloseComponent();
    }

    /// <summary>
    /// When disabled is null, the Disabled parameter is left out entirely so the option's default
    /// applies; any supplied value, true or false, is passed as given.
    /// </summary>
    private static void AddSelectOption(RenderTreeBuilder builder, int sequence, AssetType option, bool? disabled = null)
    {
        builder.OpenComponent<CustomSelectOption<AssetType>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Option", option);
        if (disabled.HasValue)
            builder.AddComponentParameter(sequence + 2, "Disabled", disabled.Value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Uses base to base+3; the label text is rendered inside the radio's child content.
    /// </summary>
    private static void AddRadioOption<TValue>(RenderTreeBuilder builder, int sequence, TValue option, string text)
    {
        builder.OpenComponent<CustomRadio<TValue>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Option", option);
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(content => content.AddContent(sequence + 3, text)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Takes a block of 15 numbers. The group uses base to base+5, Yes takes +6 to +9 and No takes
    /// +11 to +14, which is why consecutive call sites sit 15 apart. A null selection leaves
    /// neither radio chosen.
    /// </summary>
    private void AddYesNoRadioGroup(RenderTreeBuilder builder, int sequence, ComplianceItem item, Expression<Func<bool?>> forField,
        bool? selected, EventCallback<bool?> selectedChanged)
    {
        builder.OpenComponent<CustomRadioGroup<bool?>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Disabled", SetPermissions(item, AssetOwned.Id));
        builder.AddComponentParameter(sequence + 2, "SelectedOption", selected);
        builder.AddComponentParameter(sequence + 3, "SelectedOptionChanged", selectedChanged);
        builder.AddComponentParameter(sequence + 4, "For", forField);
        builder.AddAttribute(sequence + 5, "ChildContent", (RenderFragment)(options =>
        {
            AddRadioOption<bool?>(options, sequence + 6, true, "Yes");
            AddRadioOption<bool?>(options, sequence + 11, false, "No");
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Every text field is disabled through SetPermissions for the given item and this asset's id.
    /// With Immediate off, values are written through setValue when the field commits, not on each
    /// keystroke.
    /// </summary>
    private void AddTextField(RenderTreeBuilder builder, int sequence, ComplianceItem item, Expression<Func<string?>> forField,
        string? value, Action<string?> setValue)
    {
        builder.OpenComponent<CustomTextField<string>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Disabled", SetPermissions(item, AssetOwned.Id));
        builder.AddComponentParameter(sequence + 2, "For", forField);
        builder.AddComponentParameter(sequence + 3, "Variant", Variant.Outlined);
        builder.AddComponentParameter(sequence + 4, "Immediate", false);
        builder.AddComponentParameter(sequence + 5, "Value", value);
        builder.AddComponentParameter(sequence + 6, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.CloseComponent();
    }

    /// <summary>
    /// A dollar-adorned numeric field shown with two decimals (N2) and 0.00 as placeholder. It uses
    /// base to base+12, so call sites sit 13 apart, and like the text field it commits on leaving
    /// the field.
    /// </summary>
    private void AddCurrencyField(RenderTreeBuilder builder, int sequence, ComplianceItem item, Expression<Func<double?>> forField,
        double? value, Action<double?> setValue)
    {
        builder.OpenComponent<CustomNumericField<double?>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Disabled", SetPermissions(item, AssetOwned.Id));
        builder.AddComponentParameter(sequence + 2, "For", forField);
        builder.AddComponentParameter(sequence + 3, "AdornmentIcon", "fa-solid fa-dollar-sign");
        builder.AddComponentParameter(sequence + 4, "AdornmentColor", Color.Info);
        builder.AddComponentParameter(sequence + 5, "Adornment", Adornment.Start);
        builder.AddComponentParameter(sequence + 6, "Variant", Variant.Outlined);
        builder.AddComponentParameter(sequence + 7, "HideSpinButtons", true);
        builder.AddComponentParameter(sequence + 8, "Placeholder", "0.00");
        builder.AddComponentParameter(sequence + 9, "Immediate", false);
        builder.AddComponentParameter(sequence + 10, "Format", "N2");
        builder.AddComponentParameter(sequence + 11, "Value", value);
        builder.AddComponentParameter(sequence + 12, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.CloseComponent();
    }
}
