// Stand-in for Blazor.Analytics (Google Analytics for Blazor, not served here): only the members the
// portal calls. Nothing is sent to Google; events and page views are written to the log.
// Callers: src/Prilaren.Client.Portal/PortalModelExtensions.cs (AddGoogleAnalytics) and
// Components/NavigationTracker.cs in this project (IAnalytics.TrackNavigation).
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Blazor.Analytics;

public interface IAnalytics
{
    Task TrackEvent(string eventName, object? eventData = null);
    Task TrackNavigation(string uri);
}

public class LoggingAnalytics : IAnalytics
{
    private readonly ILogger<LoggingAnalytics> _logger;
    private readonly string? _trackingId;

    public LoggingAnalytics(ILogger<LoggingAnalytics> logger, string? trackingId)
    {
        _logger = logger;
        _trackingId = trackingId;
    }

    public Task TrackEvent(string eventName, object? eventData = null)
    {
        _logger.LogInformation("Analytics stand-in ({TrackingId}): event {EventName} {EventData}", _trackingId, eventName, eventData);
        return Task.CompletedTask;
    }

    public Task TrackNavigation(string uri)
    {
        _logger.LogInformation("Analytics stand-in ({TrackingId}): page view {Uri}", _trackingId, uri);
        return Task.CompletedTask;
    }
}

public static class AnalyticsServiceCollectionExtensions
{
    public static IServiceCollection AddGoogleAnalytics(this IServiceCollection services, string? trackingId)
    {
        services.AddScoped<IAnalytics>(sp => new LoggingAnalytics(sp.GetRequiredService<ILogger<LoggingAnalytics>>(), trackingId));
        return services;
    }
}
