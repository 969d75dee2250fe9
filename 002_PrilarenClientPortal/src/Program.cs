using Prilaren.Abstractions;
using Prilaren.Client.Portal;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

var reviveConfig = builder.Configuration.GetSection(nameof(ReviveConfig)).Get<ReviveConfig>() ?? new ReviveConfig();
builder.Services.ConfigureBlazorServices(builder.Configuration, reviveConfig);

await builder.Build().RunAsync();
