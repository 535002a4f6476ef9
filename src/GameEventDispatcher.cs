/*
 * Hands game events to listeners by event type (ChallengeHitHead.EventDispatcher): listeners are
 * kept per type name, and DispatchEventWith wraps its two values in a GameEvent<T, U> for each
 * listener of that type.
 */
using System;
using System.Collections.Generic;

public class GameEventDispatcher
{
    private readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

    public void AddEventListener<T>(string type, Action<T> handler) where T : GameEvent
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(type, out list))
        {
            list = new List<Delegate>();
            listeners[type] = list;
        }
        list.Add(handler);
    }

    public void RemoveEventListener<T>(string type, Action<T> handler) where T : GameEvent
    {
        List<Delegate> list;
        if (listeners.TryGetValue(type, out list))
        {
            list.Remove(handler);
        }
    }

    public void DispatchEventWith<T, U>(string type, T first, U second)
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(type, out list))
        {
            return;
        }
        GameEvent<T, U> evt = new GameEvent<T, U>(type, first, second);
        foreach (Delegate handler in list.ToArray())
        {
            Action<GameEvent<T, U>> action = handler as Action<GameEvent<T, U>>;
            if (action != null)
            {
                action(evt);
            }
        }
    }
}
