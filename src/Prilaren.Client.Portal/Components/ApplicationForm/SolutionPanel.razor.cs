/*
 * Declares the values a parent passes to this Blazor component: display text, an image, a
 * suggestion and an async callback taking a suggestion.
 */
using Prilaren.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class SolutionPanel : ComponentBase
{
    [Parameter]
    public string? Title { get; set; }
    [Parameter]
    public required Func<ReviveSuggestion, Task> SubmitFunctionality { get; set; }
    [Parameter]
    public ReviveSuggestion Solution { get; set; }
    [Parameter]
    public string? Image { get; set; }
    [Parameter]
    public string? Description { get; set; }
    /// <summary>
    /// Starts as an empty list, so it is never null when the parent passes none.
    /// </summary>
    [Parameter]
    public List<string> DescriptionList { get; set; } = [];
}
