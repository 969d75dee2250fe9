/*
 * Replaces MudTablePager's rendering with one that reads paging state from a CustomTableBase
 * reached through the cascaded TableContext. On initialization it tells the context a pager
 * exists, hands over its StateHasChanged so the table can refresh it, and sets the starting page
 * size. The render builds a toolbar with optional alignment spacers, a rows-per-page select, a
 * range caption and four navigation buttons. The caption and the buttons' disabled states are
 * computed from the table's CurrentPage, RowsPerPage and filtered item count on each render.
 */
using Prilaren.Client.Portal.Components.Table;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.Components;

public class CustomTablePager : MudTablePager
{
    [CascadingParameter]
    public TableContext TableContext { get; set; }
    
    /// <summary>
    /// Null when there is no context or its table is not a CustomTableBase.
    /// </summary>
    public CustomTableBase CustomTable => TableContext?.Table as CustomTableBase;
    
    /// <summary>
    /// Fills {first_item}, {last_item} and {all_items} in InfoFormat, or in a default pattern when
    /// InfoFormat is empty, treating CurrentPage as zero-based. For page 2 with 10 rows and 25
    /// filtered items, first is 2*10+1 = 21 and last is min(30, 25) = 25, giving 21-25 of 25. With
    /// no items, first is forced to 0, so the caption reads 0-0 of 0.
    /// </summary>
    private string Info
    {
        get
        {
            var filteredItemsCount = CustomTable?.GetFilteredItemsCount() ?? 0;
            return CustomTable is not null
                    ? (string.IsNullOrEmpty(InfoFormat) ? "{first_item}-{last_item} of {all_items}" : InfoFormat).Replace("{first_item}", (0 == filteredItemsCount
                            ? 0 : CustomTable.CurrentPage * CustomTable.RowsPerPage + 1)
                        .ToString()).Replace("{last_item}", Math.Min(
                            (CustomTable.CurrentPage + 1) * CustomTable.RowsPerPage, filteredItemsCount).ToString())
                        .Replace("{all_items}", filteredItemsCount.ToString())
                    : "Table==null";
        }
    }

    private void SetRowsPerPage(int size) => CustomTable?.SetRowsPerPage(size);

    /// <summary>
    /// Back buttons are disabled only on the first page.
    /// </summary>
    private bool BackButtonsDisabled => CustomTable?.CurrentPage == 0;

    /// <summary>
    /// Disabled once the current page reaches the end of the filtered items. Page 2 with 10 rows
    /// covers up to 30, and 30 &gt;= 25 disables Next and Last. With the int.MaxValue all-items
    /// size on page 0, 1*int.MaxValue is at least any count.
    /// </summary>
    private bool ForwardButtonsDisabled =>
        ((CustomTable?.CurrentPage + 1) * CustomTable?.RowsPerPage) >= CustomTable?.GetFilteredItemsCount();

    protected override void OnInitialized()
    {
        base.OnInitialized();

        if (TableContext is not null)
        {
            TableContext.HasPager = true;
            // Lets the table re-render the pager after its paging state changes.
            TableContext.PagerStateHasChanged = StateHasChanged;
            // Prefers the table's own rows-per-page value; otherwise it uses the first page-size
            // option, or 0 if there is none.
            var defaultValue = CustomTable._rowsPerPage ?? PageSizeOptions.FirstOrDefault();
            SetRowsPerPage(defaultValue);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudToolBar>(0);
        builder.AddMultipleAttributes(1, UserAttributes);
        builder.AddComponentParameter(2, "Class", Classname);
        builder.AddComponentParameter(3, "Style", Style);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildToolBarContent);
        builder.CloseComponent();
    }

    private void BuildToolBarContent(RenderTreeBuilder builder)
    {
        // A spacer before the content pushes it toward the end. Because && binds tighter than ||,
        // Start and End count as left or right depending on RightToLeft. Center gets a spacer on
        // both sides.
        if (HorizontalAlignment == HorizontalAlignment.Right
            || HorizontalAlignment == HorizontalAlignment.End && !RightToLeft
            || HorizontalAlignment == HorizontalAlignment.Start && RightToLeft
            || HorizontalAlignment == HorizontalAlignment.Center)
        {
            builder.AddMarkupContent(5, "<div class=\"mud-table-pagination-spacer\"></div>");
        }

        if (!HideRowsPerPage)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", PaginationClassname);
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "mud-table-pagination-caption");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "mud-table-pagination-information");
            builder.AddContent(12, RowsPerPageString);
            builder.CloseElement();
            builder.CloseElement();
            // Cascading false under the name SubscribeToParentForm keeps the select from
            // registering with an enclosing MudForm.
            builder.OpenComponent<CascadingValue<bool>>(14);
            builder.AddComponentParameter(15, "Name", "SubscribeToParentForm");
            builder.AddComponentParameter(16, "Value", false);
            builder.AddComponentParameter(17, "IsFixed", true);
            builder.AddComponentParameter(18, "ChildContent", (RenderFragment)BuildRowsPerPageSelect);
            builder.CloseComponent();
            builder.CloseElement();
        }

        if (!HidePageNumber)
        {
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "mud-table-pagination-caption");
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "mud-table-page-number-information");
            builder.AddContent(38, Info);
            builder.CloseElement();
            builder.CloseElement();
        }

        if (!HidePagination)
        {
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "mud-table-pagination-actions");
            // Each button starts seven sequence numbers after the previous one. The region in
            // AddNavigationButton gives each button its own sequence space.
            AddNavigationButton(builder, 41, FirstIcon, BackButtonsDisabled, MudBlazor.Page.First, "First page");
            AddNavigationButton(builder, 48, BeforeIcon, BackButtonsDisabled, MudBlazor.Page.Previous, "Previous page");
            AddNavigationButton(builder, 55, NextIcon, ForwardButtonsDisabled, MudBlazor.Page.Next, "Next page");
            AddNavigationButton(builder, 62, LastIcon, ForwardButtonsDisabled, MudBlazor.Page.Last, "Last page");
            builder.CloseElement();
        }

        if (HorizontalAlignment == HorizontalAlignment.Left
            || HorizontalAlignment == HorizontalAlignment.Start && !RightToLeft
            || HorizontalAlignment == HorizontalAlignment.End && RightToLeft
            || HorizontalAlignment == HorizontalAlignment.Center)
        {
            builder.AddMarkupContent(68, "<div class=\"mud-table-pagination-spacer\"></div>");
        }
    }

    private void BuildRowsPerPageSelect(RenderTreeBuilder builder)
    {
        // Runs in its own fragment, so these sequence numbers do not clash with those of the
        // toolbar content.
        builder.OpenComponent<MudSelect<int>>(19);
        // A chosen size goes straight to the table. The select shows the table's RowsPerPage, or 0
        // when there is no table.
        builder.AddComponentParameter(20, "ValueChanged", EventCallback.Factory.Create<int>(this, SetRowsPerPage));
        builder.AddComponentParameter(21, "Value", CustomTable?.RowsPerPage ?? 0);
        builder.AddComponentParameter(22, "Class", "mud-table-pagination-select");
        builder.AddComponentParameter(23, "Underline", false);
        builder.AddComponentParameter(24, "Dense", true);
        builder.AddComponentParameter(25, "ChildContent", (RenderFragment)(optionsBuilder =>
        {
            foreach (var pageSize in PageSizeOptions)
            {
                optionsBuilder.OpenComponent<MudSelectItem<int>>(26);
                optionsBuilder.AddComponentParameter(27, "Value", pageSize);
                optionsBuilder.AddComponentParameter(28, "ChildContent", (RenderFragment)(itemBuilder =>
                    itemBuilder.AddContent(29, pageSize == int.MaxValue ? AllItemsText : pageSize.ToString().ToUpper())));
                optionsBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private void AddNavigationButton(RenderTreeBuilder builder, int sequence, string icon, bool disabled, MudBlazor.Page page, string label)
    {
        // The region lets every button reuse sequence numbers 0 to 5.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudIconButton>(0);
        builder.AddComponentParameter(1, "Class", "mud-flip-x-rtl");
        builder.AddComponentParameter(2, "Icon", icon);
        builder.AddComponentParameter(3, "Disabled", disabled);
        // The page is captured per button, and the table is looked up only when the button is
        // clicked.
        builder.AddComponentParameter(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CustomTable.NavigateTo(page)));
        builder.AddComponentParameter(5, "aria-label", label);
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
