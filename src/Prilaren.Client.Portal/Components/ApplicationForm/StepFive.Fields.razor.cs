/*
 * Holds the fifth application step's state: calculation constants, an occupation description, and
 * a validation table that overrides the base page's.
 */
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.Layouts;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class StepFive : BaseApplicationFormPages
{
    /// <summary>
    /// Created up front so the first read finds an object, not null.
    /// </summary>
    private SolutionCalcConstants CalcConstants { get; set; } = new();
    private string OccupationCodeDescription = string.Empty;

    /// <summary>
    /// Starts empty, so the step has no progress checks until entries are added.
    /// </summary>
    protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = new();

}
