using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Pages
{
    /// <summary>
    /// Inbox has no route and no markup, so it renders nothing.
    /// </summary>
    public class Inbox : ComponentBase
    {
    }
}
