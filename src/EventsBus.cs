using System;
using System.Collections.Generic;

/// <summary>
/// Marks the classes that travel on EventsBus.
/// </summary>
public interface IEvent
{
}

public enum DeferredActions
{
    Publish,
    Remove
}

/// <summary>
/// A bus call made while a dispatch runs, carried out when the dispatch ends.
/// </summary>
public interface IDeferredAction
{
    DeferredActions ActionType();
}

/// <summary>
/// Static publish/subscribe bus. An event goes to the listeners added for its exact type, in the
/// order they were added. A publish or a removal made by a listener while a dispatch runs is queued
/// and carried out, in order, once the dispatch ends.
/// </summary>
public static class EventsBus
{
    public delegate void Handler(IEvent e);

    private static Dictionary<Type, List<Handler>> _listeners = new Dictionary<Type, List<Handler>>();
    private static List<IDeferredAction> _deferredActions = new List<IDeferredAction>();
    private static bool _isDispatching;

    public static void AddEventListener(Type eventType, Handler handler)
    {
        List<Handler> handlers;
        if (!_listeners.TryGetValue(eventType, out handlers))
        {
            handlers = new List<Handler>();
            _listeners[eventType] = handlers;
        }
        handlers.Add(handler);
    }

    /// <summary>
    /// Removes the handler from every event type it listens to.
    /// </summary>
    public static void RemoveEventListener(Handler handler)
    {
        if (_isDispatching)
        {
            _deferredActions.Add(new RemoveDeferredAction(handler));
            return;
        }
        foreach (List<Handler> handlers in _listeners.Values)
        {
            handlers.RemoveAll(h => h == handler);
        }
    }

    public static void Publish(IEvent e)
    {
        if (_isDispatching)
        {
            _deferredActions.Add(new PublishDeferredAction(e));
            return;
        }
        List<Handler> handlers;
        if (_listeners.TryGetValue(e.GetType(), out handlers))
        {
            _isDispatching = true;
            try
            {
                foreach (Handler handler in handlers.ToArray())
                {
                    handler(e);
                }
            }
            finally
            {
                _isDispatching = false;
            }
        }
        while (_deferredActions.Count > 0)
        {
            IDeferredAction action = _deferredActions[0];
            _deferredActions.RemoveAt(0);
            if (action.ActionType() == DeferredActions.Publish)
            {
                Publish(((PublishDeferredAction)action).Event);
            }
            else
            {
                RemoveEventListener(((RemoveDeferredAction)action).HandlerToRemove);
            }
        }
    }

    /// <summary>
    /// Drops every listener and every queued action.
    /// </summary>
    public static void Clear()
    {
        _listeners.Clear();
        _deferredActions.Clear();
    }
}
