/*
 * Lays out the application form: a tab bar, sub-tabs, footer links and a progress figure. It works
 * from the shared form state it inherits and the route state kept by Fluxor. Any route-state
 * change re-renders the layout. On first render it scrolls to the first required section that is
 * still incomplete. When the form is editable, it then hands the section order to a JavaScript
 * helper. Child form pages reach this layout through a cascading parameter and route their busy
 * flag and progress updates to it.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Components.ApplicationForm;
using Prilaren.Client.Portal.Models;
using Prilaren.Client.Services;

using Fluxor;
using Fluxor.Blazor.Web.Components;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;

using MudBlazor;

using System.Diagnostics.CodeAnalysis;

using Prilaren.Client.Portal.Models.PageRouteFlux;

namespace Prilaren.Client.Portal.Layouts
{
    public partial class ApplicationFormLayout : BaseApplicationFormLayout
    {
        [Inject] public required IDispatcher Dispatcher { get; set; }
        [Inject] public required IState<PageRouteState> PageRouteState { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            PageRouteState.StateChanged += OnStateChanged;
        }

        public void Dispose()
        {
            PageRouteState.StateChanged -= OnStateChanged;
        }

        /// <summary>
        /// Unlike the header, there is no equality check here, so every route notification triggers
        /// a render.
        /// </summary>
        private void OnStateChanged(object? sender, EventArgs e)
        {
            StateHasChanged();
        }

        // ReSharper disable once HeapView.BoxingAllocation
        [SuppressMessage("ReSharper", "HeapView.BoxingAllocation", Justification = "Fix in MudBlazor 8.0")]
        // ReSharper disable once HeapView.ClosureAllocation
        [SuppressMessage("ReSharper", "HeapView.ClosureAllocation", Justification = "Fix in MudBlazor 8.0")]
        public Task PageRouteTabChanged(PageRoutes pageRoute)
        {
            Dispatcher.Dispatch(new SetPageRouteAction(pageRoute));
            return Services.App.NavigateToPageAsync(pageRoute.GetDestination());
        }

        /// <summary>
        /// Recomputed on each access from the current user and the store, so it follows role or
        /// store changes without caching.
        /// </summary>
        public List<PageRoutes> SubTabs => Services.JwtStore.GetCurrentUser().GetSubTabRoutes(Store);

        /// <summary>
        /// Evaluates to "Body", giving other code a name-checked key for this parameter.
        /// </summary>
        internal const string BodyPropertyName = nameof(Body);

        [Parameter]
        public RenderFragment? Body { get; set; }

        /// <summary>
        /// DynamicDependency keeps LayoutComponentBase.SetParametersAsync from being removed by
        /// trimming; the override only forwards to the base.
        /// </summary>
        [DynamicDependency(nameof(SetParametersAsync), typeof(LayoutComponentBase))]
        public override Task SetParametersAsync(ParameterView parameters)
        {
            return base.SetParametersAsync(parameters);
        }

        /// <summary>
        /// Footer links shown as breadcrumb items; the third argument leaves each item enabled.
        /// </summary>
        private readonly List<BreadcrumbItem> FooterRedirects = new List<BreadcrumbItem> {
            new("Privacy Policy", "https://debt-help.example/privacy-policy/", false),
            new("Terms of Use", "https://debt-help.example/terms-of-use-online-portal-service/", false)
        };

        /// <summary>
        /// Each tab from the current user's tab bar is wrapped with the "laptop" CSS class.
        /// </summary>
        private List<MenuItemCustomization> GetCustomizedMenuItem =>
            Services.JwtStore.GetCurrentUser().GetTabBarList(Store).Select(x => new MenuItemCustomization
            {
                PageRoute = x,
                CustomClass = "laptop"
            }).ToList();


        /// <summary>
        /// Returns a ratio from 0 to 1, not a percentage, and only required sections count. For
        /// example, with required weights 2, 3 and 5 where the first two are complete, the result
        /// is 5 / 10 = 0.5.
        /// </summary>
        private float ProgressPercentage()
        {
            var completedWeight = FormProgress.Where(x => CheckIsRequired(x.Id) && x.IsCompleted).Sum(x => x.Weighting);
            var requiredWeight = FormProgress.Where(x => CheckIsRequired(x.Id)).Sum(x => x.Weighting);

            return completedWeight / requiredWeight;
        }


        /// <summary>
        /// Section order handed to the navigation script. string.Join turns it into
        /// "YourDetails,YourCircumstances,AssetsDebts,YourIncome,Review".
        /// </summary>
        private static readonly ProgressAppForm[] NavArray = [
            ProgressAppForm.YourDetails,
            ProgressAppForm.YourCircumstances,
            ProgressAppForm.AssetsDebts,
            ProgressAppForm.YourIncome,
            ProgressAppForm.Review
        ];

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender)
            {
                try
                {
                    // Scrolling runs after the first render so the target section exists in the
                    // DOM.
                    await GoToDefault();
                    if (CanEdit)
                    {
                        // Yields briefly before the script call, which runs only when the form is
                        // editable.
                        await Task.Delay(10);
                        await Services.Javascript.ApplicationFormNavigation(string.Join(",", NavArray));
                    }
                }
                catch (Exception e)
                {
                    Services.Logger.LogError(e, "Application Form Layout Error");
                }
            }
        }

        protected async Task GoToDefault()
        {
            // Falls back to Review when every required section is complete or the progress list is
            // empty.
            var firstItem = FormProgress.FirstOrDefault(x => CheckIsRequired(x.Id) && !x.IsCompleted)?.Id ?? ProgressAppForm.Review;
            await ScrollTo(firstItem);
        }
    }
}
