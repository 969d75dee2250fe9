using Prilaren.Abstractions;
using Prilaren.Client.Portal;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

// A missing ReviveConfig section falls back to a default instance, so ConfigureBlazorServices
// never receives null.
var reviveConfig = builder.Configuration.GetSection(nameof(ReviveConfig)).Get<ReviveConfig>() ?? new ReviveConfig();
builder.Services.ConfigureBlazorServices(builder.Configuration, reviveConfig);

var host = builder.Build();
// Restoring before RunAsync means the root components first render with the stored user already
// loaded.
await host.Services.GetRequiredService<UserManager>().RestoreFromLocalStorage();
await host.RunAsync();
