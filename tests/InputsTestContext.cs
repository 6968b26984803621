using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;

// MudBlazor finishes some picks on the thread pool: test classes run one at a time so that its waits are not starved on a small machine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalnovik.IxlaLix.Inputs.Tests;

/// <summary>
/// Renders the library's components as a host would: MudBlazor's services, UserUIPreferences and loose JS interop.
/// MudBlazor's services are disposed asynchronously, so xunit disposes the context through IAsyncLifetime.
/// </summary>
public abstract class InputsTestContext : BunitContext, IAsyncLifetime
{
    protected InputsTestContext()
    {
        // In loose mode, JS calls with no planned result return defaults instead of failing the
        // render.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddMudServices();
        Services.AddScoped<UserUIPreferences>();
    }

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

    protected UserUIPreferences Preferences => Services.GetRequiredService<UserUIPreferences>();

    /// <summary>
    /// The MudPopoverProvider that RenderWithPopovers rendered: menus and pickers open into it.
    /// </summary>
    protected IRenderedComponent<MudPopoverProvider> Popovers => popovers!;

    /// <summary>
    /// This stays null until RenderWithPopovers runs, so Popovers returns null before that.
    /// </summary>
    private IRenderedComponent<MudPopoverProvider>? popovers;

    /// <summary>
    /// Renders the component beside a MudPopoverProvider, as the host's layout does.
    /// </summary>
    protected IRenderedComponent<TComponent> RenderWithPopovers<TComponent>(Action<ComponentParameterCollectionBuilder<TComponent>> parameters)
        where TComponent : IComponent
    {
        // One provider serves every component a test renders. Later calls reuse it, so Popovers
        // holds whatever each of them has opened.
        popovers ??= Render<MudPopoverProvider>();
        return Render(parameters);
    }
}
