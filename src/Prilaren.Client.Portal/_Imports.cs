/*
 * Uses global using directives to bring the framework, UI, MVVM, state, JSON, text-helper and
 * project namespaces into scope for every C# file in the project. The plain using directives
 * further down apply only to this file, where the empty BuildRenderTree needs the render-tree
 * types.
 */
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


global using Prilaren.Client;
global using Prilaren.Client.Services;

global using Prilaren.Client.Portal;
global using Prilaren.Client.Portal.Layouts;
global using Prilaren.Client.Portal.Controls;
global using Prilaren.Client.Portal.Pages;
global using Prilaren.Client.Portal.Components;
global using Fluxor.Blazor.Web.Components;
global using Prilaren.Client.Portal.AdminControls;
global using Humanizer;
global using Jacko1394.Json;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal;

/// <summary>
/// Holds the project-wide global usings; the other half of this class is generated from
/// _Imports.razor. It renders nothing.
/// </summary>
public partial class _Imports
{
    protected void BuildRenderTree(RenderTreeBuilder builder)
    {
    }
}
