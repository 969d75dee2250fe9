// Stand-in for Mindscape.Raygun4Net (an error-reporting service, not served here): only the members
// the portal calls. Nothing is sent anywhere; SendAsync writes the exception, tags and custom data to
// the console. Callers: src/Prilaren.Client.Portal/PortalModelExtensions.cs (new RaygunSettings,
// new RaygunClient) and the portal's ReviveBlazorLoggerProvider (SendAsync).
using System.Collections;

namespace Mindscape.Raygun4Net;

public class RaygunSettings
{
    public string? ApiKey { get; set; }
}

public class RaygunClient
{
    private readonly RaygunSettings _settings;

    public RaygunClient(RaygunSettings settings)
    {
        _settings = settings ?? new RaygunSettings();
    }

    public Task SendAsync(Exception exception, IList<string>? tags = null, IDictionary? userCustomData = null)
    {
        Console.WriteLine($"[Raygun stand-in] {exception}");
        if (tags is { Count: > 0 })
        {
            Console.WriteLine($"[Raygun stand-in] tags: {string.Join(", ", tags)}");
        }
        if (userCustomData is not null)
        {
            foreach (DictionaryEntry entry in userCustomData)
            {
                Console.WriteLine($"[Raygun stand-in] {entry.Key}: {entry.Value}");
            }
        }
        return Task.CompletedTask;
    }
}
