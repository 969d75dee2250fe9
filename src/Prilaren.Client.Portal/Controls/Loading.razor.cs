/*
 * Code-behind that exposes a Style string and a Message text as parameters for the component's
 * markup.
 */
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Controls
{
    public partial class Loading : ComponentBase
    {
        [Parameter] public string Style { get; set; }
        [Parameter] public string Message { get; set; }
    }
}
