/*
 * Backs one collapsible panel of a CustomExpansionPanels group and reports toggle requests to that
 * group. A toggle raises NotifyIsExpandedChanged with the panel's Value. The parent updates its
 * selection and answers by calling Expand(false) or Collapse(false) on every panel, which sets the
 * state without raising the event again. The panel registers with the parent in OnInitialized and
 * unregisters in Dispose. It also asks the parent whether a priority move is allowed, drives
 * scrolling and error clearing through IJavascriptService, and splits its title text for display.
 */
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Client.Extensions;
using Prilaren.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using MudBlazor.Utilities;

#pragma warning disable 1591

namespace Prilaren.Client.Portal.Components;

public partial class CustomExpansionPanel<T> : MudComponentBase, IDisposable
{
    private bool _isExpanded;
    private bool _nextPanelExpanded;
    /// <summary>
    /// Trails _isExpanded: the IsExpanded setter copies it only after IsExpandedChanged completes
    /// and then re-renders, while Expand(false), Collapse(false) and OnInitialized set both fields
    /// together.
    /// </summary>
    private bool _collapseIsExpanded;

    [Parameter]
    public Guid Identifier { get; set; }
    
    /// <summary>
    /// DOM id built from Identifier, e.g. expansion-panel_ followed by the Guid;
    /// ClearValidationMessage prefixes it with # as a selector, while MoveTopOfScreen passes it
    /// bare.
    /// </summary>
    private string ComponentId => $"expansion-panel_{Identifier}";

    [Inject]
    protected IJavascriptService Javascript { get; set; } = null!;
    
    [CascadingParameter]
    private CustomExpansionPanels<T>? Parent { get; set; }

    // ReSharper disable once InconsistentlySynchronizedField
    private string Classname => new CssBuilder(Class)
        .AddClass("mud-expand-panel-border", Parent is not { DisableBorders: true })
            .AddClass(IsExpanded ? "opened" : "closed")
        .Build();

    /// <summary>
    /// The gutters and dense classes are added when either this panel or the parent sets the
    /// matching flag.
    /// </summary>
    private string PanelContentClassname => new CssBuilder("revive-expansion-panel-content")
            .AddClass("mud-expand-panel-gutters", DisableGutters || Parent is { DisableGutters: true })
            .AddClass("mud-expand-panel-dense", Dense || Parent is { Dense: true })
        .Build();
    
    private string IconClassname => new CssBuilder("fas fa-chevron-down animate-rotate")
            .AddClass(IsExpanded ? "opened" : "closed")
        .Build();

    [Parameter]
    public T Value { get; set; } = default!;
    
    [Parameter]
    public int? MaxHeight { get; set; }

    [Parameter]
    public RenderFragment? TitleContent { get; set; }
    
    [Parameter]
    public string? TitleClass { get; set; }
    
    [Parameter]
    public string Text { get; set; } = null!;
    
    /// <summary>
    /// Defaults to 0; the parent's CalcPanelAmountSum adds it to the group total whenever it has a
    /// value.
    /// </summary>
    [Parameter]
    public double? Amount { get; set; } = 0;

    [Parameter]
    public bool EnablePriorityManagement { get; set; }
    
    [Parameter]
    public EventCallback<bool> UpdatePriority { get; set; }
    
    [Parameter]
    public bool HideIcon { get; set; }
    
    [Parameter]
    public string? Icon { get; set; }

    [Parameter]
    public bool Dense { get; set; }

    [Parameter]
    public bool DisableGutters { get; set; }
    
    [Parameter]
    public bool MoveTopOnExpand { get; set; }
    
    [Parameter]
    public ComplianceReferenceBoxModel? VerificationTick { get; set; }
    
    [Parameter]
    public ReferenceName ReferenceName { get; set; }
    
    [Parameter]
    public ReferenceItem Item { get; set; }
    
    [Parameter]
    public ItemReference ItemRef { get; set; }
    
    [Parameter]
    public bool HideRemoveButton { get; set; }

    [Parameter]
    public EventCallback<bool> IsExpandedChanged { get; set; }

    /// <summary>
    /// Gets or sets the expanded state.
    /// </summary>
    [Parameter]
    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            // Equal values return early, so rebinding the same state raises no events.
            if (_isExpanded == value)
                return;
            _isExpanded = value;
            // The parent treats this as a toggle request for Value and may call Expand(false) or
            // Collapse(false) on this panel before the callback below runs.
            NotifyIsExpandedChanged?.Invoke(Value);
            // The continuation runs after the bound callback finishes and may run outside the
            // renderer's context, so StateHasChanged is dispatched through InvokeAsync.
            IsExpandedChanged.InvokeAsync(_isExpanded).ContinueWith(c =>
            {
                if (_collapseIsExpanded == _isExpanded) return;
                _collapseIsExpanded = _isExpanded;
                InvokeAsync(() => { StateHasChanged(); });
            });
        }
    }
    
    private async Task ToggleExpansion()
    {
        // The panel does not flip _isExpanded itself; the subscribed parent changes it through
        // Expand(false) or Collapse(false). The state is read after the 200 ms wait, and only an
        // opened panel with MoveTopOnExpand scrolls.
        NotifyIsExpandedChanged?.Invoke(Value);
        await Task.Delay(200);
        if (_isExpanded && MoveTopOnExpand)
        {
            await MoveTopOfScreen();
        }
    }

    public async Task ClearValidationMessage()
    {
        await Javascript.ClearExpansionPanelErrors($"#{ComponentId}");
    }

    public Task ToggleExpansionAsync()
    {
        // Disabled panels return a completed task and send no notification.
        return !Disabled ? ToggleExpansion() : Task.CompletedTask;
    }

    /// <summary>
    /// The initial state of the panel, default is false.
    /// </summary>
    [Parameter] 
    public bool IsInitiallyExpanded { get; set; }
    
    /// <summary>
    /// If true, expand panel can not be opened.
    /// </summary>
    [Parameter] 
    public bool Disabled { get; set; }
    
    [Parameter]
    public EventCallback<MouseEventArgs> RemoveOnClickHandler { get; set; }

    [Parameter] 
    public RenderFragment? ChildContent { get; set; }
    
    /// <summary>
    /// Set by the parent's UpdateAll to whether the panel after this one in registration order is
    /// expanded.
    /// </summary>
    public bool NextPanelExpanded
    {
        get => _nextPanelExpanded;
        set
        {
            if (_nextPanelExpanded != value)
            {
                _nextPanelExpanded = value;
            }
        }
    }
    internal event Action<T>? NotifyIsExpandedChanged;
    
    public void Close() => IsExpanded = false;
    
    /// <summary>
    /// With update_parent false, both state fields are set directly and only IsExpandedChanged is
    /// invoked. NotifyIsExpandedChanged is not raised, so the parent's
    /// UpdateSelectedExpansionPanels can call this without re-entering itself.
    /// </summary>
    public void Expand(bool update_parent = true)
    {
        if (update_parent)
        {
            IsExpanded = true;
        }
        else
        {
            _isExpanded = true;
            _collapseIsExpanded = true;
            IsExpandedChanged.InvokeAsync(_isExpanded);
        }
    }
    
    /// <summary>
    /// Mirrors Expand: false skips the parent notification.
    /// </summary>
    public void Collapse(bool update_parent = true)
    {
        if (update_parent)
        {
            IsExpanded = false;
        }
        else
        {
            _isExpanded = false;
            _collapseIsExpanded = false;
            IsExpandedChanged.InvokeAsync(_isExpanded);
        }
    }
    
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // A panel bound to IsExpanded=true keeps that state; otherwise IsInitiallyExpanded opens
        // it without notifying anyone. Registering with a parent then re-applies the parent's
        // selection, so under a parent the panel stays open only if its Value is selected.
        if (!IsExpanded && IsInitiallyExpanded)
        {
            _isExpanded = true;
            _collapseIsExpanded = true;
        }
        Parent?.AddPanel(this);
    }

    /// <summary>
    /// Unsubscribes the panel and drops it and its Value from the parent's selection.
    /// </summary>
    public void Dispose() => Parent?.RemovePanel(this);

    public async Task MoveTopOfScreen()
    {
        var componentId = ComponentId ?? "";
        // Scroll failures are logged rather than thrown, so a toggle does not fail because of the
        // script call.
        try
        {
            await Javascript.ScrollToElementWithOffsetInDiv($"{componentId}", 0);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Expansion Panel Error: ");
        }
        
    }
    
    public IEnumerable<string> SplitTextDisplay()
    {
        if (string.IsNullOrEmpty(Text))
            return Array.Empty<string>();

        // Splits on space-hyphen-space and drops empty parts: "Rent - Monthly" gives ["Rent",
        // "Monthly"], and " - Rent" gives ["Rent"].
        return Text.Split(" - ", StringSplitOptions.RemoveEmptyEntries);
    }

    public async Task UpdatePriorityTask(bool value)
    {
        await Task.Delay(200);

        // The parent blocks raising the first panel and lowering the last one; in those cases
        // UpdatePriority is not invoked.
        if (Parent.DisableIncreasePriority(this, value))
        {
            // dont call update priority 
            return;
        }
        
        await UpdatePriority.InvokeAsync(value);
    }
    
}
