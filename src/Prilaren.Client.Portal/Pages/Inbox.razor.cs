using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Pages
{
    /// <summary>
    /// The inbox tab; its markup is Inbox.razor.
    /// </summary>
    public partial class Inbox : ComponentBase
    {
    }
}
