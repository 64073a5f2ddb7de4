using Blazored.LocalStorage;
using GARRONOR.BlazorWasm.Helpers;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace GARRONOR.BlazorWasm;

public class Program
{
    public static async Task Main(string[] args)
    {
        var builder = WebAssemblyHostBuilder.CreateDefault(args);
        builder.RootComponents.Add<App>("#app");
        // The API shares the page's origin, so the client's base is the app's base address.
        ConfigureServices(builder.Services, new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
        await builder.Build().RunAsync();
    }

    /// <summary>
    /// The services that the components inject; the tests register them through here too.
    /// </summary>
    public static void ConfigureServices(IServiceCollection services, HttpClient http)
    {
        services.AddSingleton(http);
        services.AddSingleton<ApiClient>();
        services.AddSingleton<BralenoDataSetSingleton>();
        services.AddSingleton<BralenoDataSetHelper>();
        services.AddSingleton<LocalStorageHelper>();
        services.AddSingleton<PlaylistHelper>();
        services.AddBlazoredLocalStorageAsSingleton();
    }
}
