/*
 * Routes in-process messages from publishers to the handlers registered for each message type, and
 * returns integer ids so a handler can be removed later.
 */
namespace Prilaren.Client.Portal.Services;

public class EventAggregator
{
    /// <summary>
    /// Keyed by the exact generic type argument, so Publish&lt;Base&gt; reaches only Base
    /// subscribers, not those of derived types.
    /// </summary>
    private readonly Dictionary<Type, Dictionary<int, Action<object>>> _subscriptions = [];

    private int _nextId = 0;
    /// <summary>
    /// The first id is 1, and ids are unique across all message types.
    /// </summary>
    private int GetNextId() => Interlocked.Increment(ref _nextId);

    public int Subscribe<TMessage>(Action<TMessage> handler)
    {
        Type messageType = typeof(TMessage);

        if (!_subscriptions.TryGetValue(messageType, out var handlers))
        {
            handlers = [];
            _subscriptions[messageType] = handlers;
        }

        int id = GetNextId();
        // Stores a wrapper that casts back to TMessage, so handlers of different types share one
        // table.
        handlers[id] = msg => handler((TMessage)msg);

        return id;
    }

    public void Unsubscribe<TMessage>(int subscriptionId)
    {
        Type messageType = typeof(TMessage);

        if (_subscriptions.TryGetValue(messageType, out Dictionary<int, Action<object>>? value))
        {
            value.Remove(subscriptionId);

            // Drops an inner table once it is empty; an unknown type or id is ignored.
            if (value.Count == 0)
            {
                _subscriptions.Remove(messageType);
            }
        }
    }

    public void Publish<TMessage>(TMessage message)
    {
        Type messageType = typeof(TMessage);

        if (_subscriptions.TryGetValue(messageType, out Dictionary<int, Action<object>>? handlers))
        {
            foreach (Action<object> handler in handlers.Values)
            {
                // Handlers run synchronously inside the publisher's call, and with no subscribers
                // nothing happens.
                handler(message!);
            }
        }
    }
}

// Message to communicate the update status
public class UpdateMessageEvent(string message)
{
    public string Content { get; } = message;
}
