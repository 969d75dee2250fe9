using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Controls
{
    public partial class LoadingTertiary : ComponentBase
    {
    }
}
