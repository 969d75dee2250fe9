// Stand-in for Blazor-ApexCharts' ApexChart and ApexPointSeries components (a chart renderer, not
// served here): no chart is drawn. ApexChart renders a div of the given size holding its series, and
// each series renders its points as a plain list of "X: Y".
// Caller: src/Prilaren.Client.Portal/CreditorPages/DebtorSummary.razor.cs (RenderPaymentHistory, AddSeries).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ApexCharts;

public class ApexChart<TItem> : ComponentBase
{
    [Parameter] public string? Width { get; set; }
    [Parameter] public string? Height { get; set; }
    [Parameter] public ApexChartOptions<TItem>? Options { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "apexcharts-stand-in");
        builder.AddAttribute(2, "style", $"width: {Width}; height: {Height}; overflow: auto;");
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}

public class ApexPointSeries<TItem> : ComponentBase
{
    [Parameter] public IEnumerable<TItem>? Items { get; set; }
    [Parameter] public string? Name { get; set; }
    [Parameter] public SeriesType SeriesType { get; set; }
    [Parameter] public Func<TItem, object>? XValue { get; set; }
    [Parameter] public Func<TItem, decimal?>? YValue { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "strong");
        builder.AddContent(1, Name);
        builder.CloseElement();
        builder.OpenElement(2, "ul");
        builder.AddAttribute(3, "title", Name);
        foreach (var item in Items ?? [])
        {
            builder.OpenElement(4, "li");
            builder.AddContent(5, $"{XValue?.Invoke(item)}: {YValue?.Invoke(item)}");
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
