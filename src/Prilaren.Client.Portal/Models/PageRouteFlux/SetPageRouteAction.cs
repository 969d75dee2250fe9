/*
 * When a SetPageRouteAction is dispatched, Fluxor calls the reducer, which returns a copy of the
 * state with the action's route.
 */
using Prilaren.Abstractions.Forms;
using Fluxor;

namespace Prilaren.Client.Portal.Models.PageRouteFlux;

public record SetPageRouteAction(PageRoutes PageRoute);

public static class PageRouteReducer
{
    [ReducerMethod]
    public static PageRouteState ReduceSetPageRouteAction(PageRouteState state, SetPageRouteAction action) => 
        state with { PageRoute = action.PageRoute };
}
