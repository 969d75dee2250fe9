/*
 * MudBlazor-based button component that takes label text, a colour and a ShareData object.
 * ShareData starts as a new instance rather than null.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Prilaren.Client.Interfaces;

namespace Prilaren.Client.Portal.Controls
{
    public partial class ShareButton : MudComponentBase
    {
        [Parameter] public string Text { get; set; }

        [Parameter] public Color Color { get; set; }

        [Parameter]
        public ShareData ShareData { get; set; } = new ShareData();
    }
}
