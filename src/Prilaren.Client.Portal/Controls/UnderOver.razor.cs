/*
 * Holds the display parameters for a titled value: link, tooltip text or content, icon,
 * typography, colours, alignment, styling and a command. The only derived member is the CSS class,
 * which follows IsNumber.
 */
using System.Windows.Input;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Prilaren.Client.Portal.Controls
{
    public partial class UnderOver : ComponentBase
    {
        /// <summary>
        /// Starts as "-" rather than empty, which is the same default as Value.
        /// </summary>
        [Parameter]
        public string Title { get; set; } = "-";

        [Parameter]
        public string Link { get; set; } = string.Empty;

        [Parameter]
        public string Tip { get; set; }

        [Parameter]
        public string Value { get; set; } = "-";

        /// <summary>
        /// Gives "number" when IsNumber is true and an empty string otherwise, so numeric values
        /// can be styled separately.
        /// </summary>
        private string Class => IsNumber ? "number" : string.Empty;

        [Parameter]
        public bool IsNumber { get; set; }

        [Parameter]
        public Color TextColor { get; set; }

        [Parameter]
        public ICommand Command { get; set; }

        [Parameter]
        public string Icon { get; set; } = "fa-solid fa-circle-info";

        /// <summary>
        /// Typography for the value, which defaults to h6, while TitleTypo defaults to subtitle1.
        /// </summary>
        [Parameter]
        public Typo Typo { get; set; } = Typo.h6;

        [Parameter]
        public Typo TitleTypo { get; set; } = Typo.subtitle1;

        [Parameter]
        public Align Align { get; set; }

        [Parameter]
        public string Style { get; set; } = string.Empty;

        [Parameter]
        public Color TitleColor { get; set; } = Color.Primary;

        [Parameter]
        public Color IconColor { get; set; } = Color.Info;

        [Parameter]
        public Placement TipPlacement { get; set; } = Placement.Left;

        [Parameter]
        public string CustomClass { get; set; } = "";

        /// <summary>
        /// Optional rich tooltip content that is null unless supplied, kept separate from the plain
        /// Tip string.
        /// </summary>
        [Parameter]
        public RenderFragment ToolTipContent { get; set; }

    }
}
