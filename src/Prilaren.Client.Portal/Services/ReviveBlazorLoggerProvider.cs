using System.Collections;
using Prilaren.Abstractions.Dtos;
using Mindscape.Raygun4Net;

namespace Prilaren.Client.Portal.Services;

/// <summary>
/// Sends errors to the error-reporting service, tagged with the logger's category and the
/// customer's client folder id from the shared store.
/// </summary>
public class ReviveBlazorLoggerProvider(RaygunClient raygun, ReviveDataStoreDto store) : ILoggerProvider
{
    public ILogger CreateLogger(string categoryName) => new RaygunLogger(raygun, store, categoryName);

    public void Dispose()
    {
    }

    private class RaygunLogger(RaygunClient raygun, ReviveDataStoreDto store, string category) : ILogger
    {
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

        /// <summary>
        /// Only Error and Critical reach the reporting service; lower levels are dropped both here
        /// and in Log.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Error;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }
            var data = new Hashtable { ["Message"] = formatter(state, exception), ["ClnFldId"] = store.Contact?.ClnFldId };
            // The send is not awaited, so logging does not hold up the caller. When there is no
            // exception, one is built from the formatted message so the report still carries the
            // text as an exception.
            _ = raygun.SendAsync(exception ?? new Exception(formatter(state, exception)), [category], data);
        }
    }
}
