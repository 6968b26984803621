/*
 * Boots the example WebAssembly app by mounting App and HeadOutlet, registering services and then
 * running the host.
 */
using Jalnovik.IxlaLix.Core.UserPreferences;
using Jalnovik.IxlaLix.Inputs.Example;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

builder.Services.AddMudServices();
// In WebAssembly, a scoped service lives as long as the app.
builder.Services.AddScoped<UserUIPreferences>();

await builder.Build().RunAsync();
