global using System.Net.Http;
global using System.Net.Http.Json;
global using Microsoft.AspNetCore.Authorization;
global using Microsoft.AspNetCore.Components.Authorization;
global using Microsoft.AspNetCore.Components.Forms;
global using Microsoft.AspNetCore.Components.Routing;
global using Microsoft.AspNetCore.Components.Web;
global using Microsoft.AspNetCore.Components.Web.Virtualization;
global using Microsoft.JSInterop;

global using MudBlazor;
global using MvvmHelpers;

global using Prilaren.AO;
global using Prilaren.Embedded;
global using Prilaren.Models;
global using Prilaren.Portal;
global using Prilaren.Portal.Extensions;

global using Prilaren.Client;
global using Prilaren.Client.Utilities;
global using Prilaren.Client.Services;

global using Prilaren.Client.Portal;
global using Prilaren.Client.Portal.Layouts;
global using Prilaren.Client.Portal.Controls;
global using Prilaren.Client.Portal.Pages;
global using Prilaren.Client.Portal.Components;
global using Prilaren.Client.Portal.Modals;
global using Prilaren.Shared.Extensions;
global using Prilaren.Portal.Replay.Models;
global using Prilaren.Portal.Replay.Contracts;
global using Prilaren.Services.AO.Packets;
global using Prilaren.Services.AO.Interactions;
global using Prilaren.Services.AO.Interactions.Attributes;
global using Prilaren.Services.AO.Interactions.AccountInfo;
global using Prilaren.Services.AO.Constants;
global using Fluxor.Blazor.Web.Components;
global using Prilaren.Client.Portal.Stores;
global using Prilaren.Client.Services.Stores;
global using Prilaren.Client.Services.Stores.JwtStore;
global using Prilaren.Client.Services.Stores.EnumsStore;
global using Prilaren.Client.Services.Controllers;
global using Prilaren.Client.Services.Controllers.UserController;
global using Prilaren.Client.Services.Controllers.CreditorController;
global using Prilaren.Client.Portal.AdminControls;
global using Prilaren.Client.Portal.Controls.LetterTemplates;
global using Prilaren.Client.Services.Stores.JwtStore.Tokens;
global using Humanizer;
global using Prilaren.Portal.Client.Models;
global using Prilaren.Client.Services.Stores.AuthenticationStore;
global using Prilaren.Client.Services.Stores.AuthenticationStore.State;
global using Prilaren.Client.Services.Stores.FilterStore;
global using Prilaren.Client.Services.Stores.SkipTraceStore;
global using Prilaren.Client.Services.Stores.UserStore;
global using Prilaren.Client.Services.Stores.UserStore.State;
global using Prilaren.Client.Services.Utilities;
global using Prilaren.Portal.Client.Models.Pagination;
global using Jacko1394.Json;
global using Prilaren.AO.Embed.Models;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal;

/// <summary>
/// Holds the project-wide global usings. It renders nothing, so placing it anywhere in a tree has
/// no visible effect.
/// </summary>
public class _Imports : ComponentBase
{
    /// <summary>
    /// The body is left empty on purpose; any output added here would show up wherever this
    /// component is used.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }
}
