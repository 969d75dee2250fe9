/*
 * Coordinates a group of CustomExpansionPanel<T> children keyed by each panel's Value. Panels
 * register in AddPanel and subscribe their NotifyIsExpandedChanged event to
 * HandlePanelExpansionChanged. That handler updates the selection set (one value, or many when
 * MultiExpansion is on) and raises the matching changed callback. UpdateSelectedExpansionPanels
 * then pushes the selection to every panel with Expand(false) or Collapse(false) and schedules
 * UpdateAll, which refreshes each panel's NextPanelExpanded flag and re-renders. Registration
 * order also decides which panels may change priority.
 */
using Prilaren.Abstractions.Constants;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

public partial class CustomExpansionPanels<T> : MudComponentBase
{
    [Parameter]
    public bool TableView { get; set; }
    
    [Parameter]
    public bool CompactHeadings { get; set; }
    
    [Parameter]
    public bool IsAdmin { get; set; }

    private bool AnyPanelShowsRemoveButton { get; set; }
    
    [Parameter]
    public bool ShowRemoveButton { get; set; }
    
    [Parameter]
    public int Elevation { get; set; } = 1;

    protected string Classname =>
        new CssBuilder("mud-expansion-panels")
            .AddClass("mud-expansion-panels-square", Square)
            .AddClass("mud-expansion-panels-borders", Outlined)
            .AddClass(TableView ? "table-view" : "")
            .AddClass(Class)
            .Build();        
    
    /// <summary>
    /// Ignored unless MultiExpansion is on. The incoming sequence is rebuilt with the current
    /// comparer, and callbacks fire only when membership differs: current {A, B} and new [B, A, A]
    /// compare equal, so nothing happens.
    /// </summary>
    [Parameter]
    public IEnumerable<T> SelectedValues
    {
        get => _selectedValues;
        set
        {
            if (!MultiExpansion)
                return;
            var newSelectedValues = new HashSet<T>(value ?? [], _comparer);
            if (!_selectedValues.SetEquals(newSelectedValues))
            {
                _selectedValues = newSelectedValues;
                SelectedValuesChanged.InvokeAsync(_selectedValues);
                UpdateSelectedExpansionPanels();
            }
        }
    }

    /// <summary>
    /// Used only in single-expansion mode; the getter returns the first element the set yields. An
    /// unchanged value returns before any callback, and a null value leaves the set empty.
    /// </summary>
    [Parameter]
    public T SelectedValue
    {
        get => _selectedValues.FirstOrDefault();
        set
        {
            if (MultiExpansion)
                return;
            if (_comparer.Equals(SelectedValue, value))
                return;
            _selectedValues.Clear();
            if (value != null)
                _selectedValues.Add(value);
            SelectedValueChanged.InvokeAsync(value);
            UpdateSelectedExpansionPanels();
        }
    }

    [Parameter]
    public EventCallback<T> SelectedValueChanged { get; set; }

    [Parameter]
    public EventCallback<IEnumerable<T>> SelectedValuesChanged { get; set; }

    [Parameter]
    public IEqualityComparer<T> Comparer
    {
        get => _comparer;
        set
        {
            _comparer = value;
            // Rebuilds the set so existing values are rehashed under the new comparer, in either
            // expansion mode.
            _selectedValues = new HashSet<T>(_selectedValues, _comparer);
        }
    }
    
    [Parameter]
    public bool Square { get; set; }

    /// <summary>
    /// Draws borders between the panels (MudBlazor 7's name for the borders switch).
    /// </summary>
    [Parameter]
    public bool Outlined { get; set; }

    /// <summary>
    /// Shows a button above the panels that opens or closes them all at once.
    /// </summary>
    [Parameter]
    public bool ShowExpandAll { get; set; }

    [Parameter]
    public bool MultiExpansion { get; set; }

    [Parameter]
    public bool Dense { get; set; }
    
    [Parameter]
    public bool DisableGutters { get; set; }

    [Parameter]
    public bool DisableBorders { get; set; }

    [Parameter] 
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Selected panel values, hashed with _comparer; both selection properties read and write this
    /// one set.
    /// </summary>
    private HashSet<T> _selectedValues = [];
    /// <summary>
    /// Kept in registration order, which UpdateAll and DisableIncreasePriority rely on.
    /// </summary>
    private readonly List<CustomExpansionPanel<T>> _panels = [];
    private IEqualityComparer<T> _comparer = EqualityComparer<T>.Default;

    /// <summary>
    /// Uses the false overloads, so panels change state without notifying back into
    /// HandlePanelExpansionChanged; the NextPanelExpanded pass and the re-render are queued through
    /// InvokeAsync.
    /// </summary>
    private void UpdateSelectedExpansionPanels()
    {
        foreach (var panel in _panels)
        {
            if (_selectedValues.Contains(panel.Value))
            {
                panel.Expand(false);
            }
            else
            {
                panel.Collapse(false);
            }
        }

        InvokeAsync(UpdateAll);
    }

    /// <summary>
    /// A new panel is opened or closed right away to match the current selection.
    /// </summary>
    internal void AddPanel(CustomExpansionPanel<T> panel)
    {
        panel.NotifyIsExpandedChanged += HandlePanelExpansionChanged;
        _panels.Add(panel);
        UpdateSelectedExpansionPanels();
    }

    public void RemovePanel(CustomExpansionPanel<T> panel)
    {
        // Unsubscribes first, then removes the panel's value from the selection without raising
        // either changed callback. Selection is re-applied while the panel is still listed, so it
        // ends collapsed.
        panel.NotifyIsExpandedChanged -= HandlePanelExpansionChanged;
        ClearPanel(panel.Value);
        UpdateSelectedExpansionPanels();
        _panels.Remove(panel);
        try
        {
            // StateHasChanged throws InvalidOperationException when called outside the renderer's
            // dispatcher or before a render handle is assigned; that case is ignored during
            // removal.
            StateHasChanged();
        }
        catch (InvalidOperationException)
        {
            
        }
    }

    private void ClearPanel(T value)
    {
        if (_selectedValues.Contains(value))
        {
            _selectedValues.Remove(value);
        }
    }
    
    /// <summary>
    /// Treats each notification as a toggle for value. In multi mode, Remove returns false for an
    /// absent value, which is then added: selection {A} with B gives {A, B}, and with A gives {}.
    /// </summary>
    internal void HandlePanelExpansionChanged(T value)
    {
        if (!MultiExpansion)
        {
            // if the panel is currently expanded and we are collapsing it we need to reset the selected value
            if (_panels.Any(x => _comparer.Equals(x.Value, value) && x.IsExpanded))
            {
                // Assigning default goes through the SelectedValue setter; for a reference T this
                // empties the set, so every panel collapses.
                SelectedValue = default;
            }
            else
                SelectedValue = value;
        }
        else
        {
            if (!_selectedValues.Remove(value))
                _selectedValues.Add(value);
            SelectedValuesChanged.InvokeAsync(_selectedValues);
            UpdateSelectedExpansionPanels();
        }
    }

    /// <summary>
    /// Links neighbours in list order: with panels A open, B closed and C open, A gets false and B
    /// gets true, while the last panel's flag is left as it was.
    /// </summary>
    private void UpdateAll()
    {
        CustomExpansionPanel<T>? prev = null;
        foreach (var panel in _panels)
        {
            if (prev != null)
                prev.NextPanelExpanded = panel.IsExpanded;
            prev = panel;
        }
        StateHasChanged();
    }

    /// <summary>
    /// Collapses all panels in the Multi-Expansion mode except the panel provided as the parameter.
    /// </summary>
    /// <param name="panel">Panel to exclude from collapse.</param>
    public void CollapseAllExcept(CustomExpansionPanel<T> panel)
    {
        // Uses Collapse(false), so the selection set and the changed callbacks are left untouched.
        foreach (CustomExpansionPanel<T> p in _panels)
        {
            if (p != panel)
                p.Collapse(false);
        }
        InvokeAsync(UpdateAll);
    }

    public void CollapseAll()
    {
        foreach (CustomExpansionPanel<T> p in _panels)
        {
            p.Collapse(false);
        }
        InvokeAsync(UpdateAll);
    }

    /// <summary>
    /// Like CollapseAll, opens panels without updating the selection set.
    /// </summary>
    public void ExpandAll()
    {
        foreach (CustomExpansionPanel<T> p in _panels)
        {
            p.Expand(false);
        }
        InvokeAsync(UpdateAll);
    }

    /// <summary>
    /// Skips panels without an amount: 10, null and 2.5 give 12.5, and an empty group gives 0.
    /// </summary>
    public double? CalcPanelAmountSum()
    {
        double? total = 0;
        
        foreach (CustomExpansionPanel<T> p in _panels)
        {
            if (p.Amount.HasValue)
            {
                total += p.Amount;
            }
        }

        return total;
    }

    /// <summary>
    /// True blocks the move, which covers raising the panel at index 0 or lowering the one at the
    /// last index. With three panels, index 1 is never blocked.
    /// </summary>
    public bool DisableIncreasePriority(CustomExpansionPanel<T> panel, bool isIncreasePriority)
    {
        var index = _panels.IndexOf(panel);

        if (index == 0 
            && isIncreasePriority)
        {
            return true;
        }
        
        if (index == _panels.Count - 1
            && !isIncreasePriority)
        {
            return true;
        }

        return false;
    }
}
