/*
 * Shows a boolean through one of two icon class strings, with a separate colour for each state and
 * optional tooltip text. The markup gets the icon class from GetIcon.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Prilaren.Client.Portal.Controls
{
    public partial class MudYesNoIcon : ComponentBase
    {
        [Parameter] public bool Value { get; set; }

        [Parameter]
        public Color YesColor { get; set; } = Color.Warning;

        [Parameter]
        public Color NoColour { get; set; } = Color.Primary;

        [Parameter]
        public string YesIcon { get; set; } = "fa-solid fa-square-check";

        [Parameter]
        public string NoIcon { get; set; } = "fa-regular fa-square";

        [Parameter]
        public string Tip { get; set; }

        /// <summary>
        /// With the default parameters, true returns "fa-solid fa-square-check" and false returns
        /// "fa-regular fa-square".
        /// </summary>
        private string GetIcon(bool val)
        {
            return val ? YesIcon : NoIcon;
        }
    }
}
