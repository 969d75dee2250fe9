// Stand-in for Blazor-ApexCharts' chart options (a chart renderer, not served here): only the option
// classes and properties the portal sets, in
// src/Prilaren.Client.Portal/PortalModelExtensions.cs (SetColorOptions) and
// src/Prilaren.Client.Portal/CreditorPages/DebtorSummary.razor.cs (new ApexChartOptions<ChartPoint>).
// The plain-list chart keeps them but draws nothing with them.
namespace ApexCharts;

public class ApexChartOptions<TItem>
{
    public Fill? Fill { get; set; }
    public Markers? Markers { get; set; }
    public DataLabels? DataLabels { get; set; }
    public Tooltip? Tooltip { get; set; }
    public List<string>? Colors { get; set; }
    public Stroke? Stroke { get; set; }
}

public class Fill
{
    public List<string>? Colors { get; set; }
}

public class Markers
{
    public List<string>? Colors { get; set; }
}

public class DataLabels
{
    public DataLabelsStyle? Style { get; set; }
}

public class DataLabelsStyle
{
    public List<string>? Colors { get; set; }
}

public class Tooltip
{
    public TooltipMarker? Marker { get; set; }
}

public class TooltipMarker
{
    public List<string>? FillColors { get; set; }
}

public class Stroke
{
    public bool? Show { get; set; }
}

public enum SeriesType
{
    Line
}
