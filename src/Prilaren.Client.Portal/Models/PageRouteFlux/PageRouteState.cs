/*
 * Fluxor feature state that holds the current page route as an immutable record.
 */
using Prilaren.Abstractions.Forms;
using Fluxor;

namespace Prilaren.Client.Portal.Models.PageRouteFlux;

[FeatureState]
public record PageRouteState
{
    public PageRoutes PageRoute { get; init; }
}
