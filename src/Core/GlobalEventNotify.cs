using System.Collections.Generic;

/// <summary>
/// The event bus between the managers and the screens: handlers by event number, called with the
/// event's data.
/// </summary>
public class GlobalEventNotify : LMMonoSingleton<GlobalEventNotify>
{
    /// <summary>
    /// Named event numbers; the player's coins changing is event 18, which the lobby header takes,
    /// and the language chosen on the login page changing is event 5, which the Gaple labels take.
    /// </summary>
    public enum EVENT_TYPE
    {
        LanguageChanged = 5,
        GameCounterInfoChanged = 18,
        StoreGoldChanged = 100,
        NET_ON_DISCONNECT = 102,
    }

    public delegate void EventHandler(int eventId, object param);

    private readonly Dictionary<int, List<EventHandler>> handlers = new Dictionary<int, List<EventHandler>>();

    public void AddEvent(int eventId, EventHandler handler)
    {
        List<EventHandler> list;
        if (!handlers.TryGetValue(eventId, out list))
        {
            list = new List<EventHandler>();
            handlers[eventId] = list;
        }
        list.Add(handler);
    }

    public void RemoveEvent(int eventId, EventHandler handler)
    {
        List<EventHandler> list;
        if (handlers.TryGetValue(eventId, out list))
        {
            list.Remove(handler);
        }
    }

    public void Notify(int eventId, object param)
    {
        List<EventHandler> list;
        if (handlers.TryGetValue(eventId, out list))
        {
            foreach (EventHandler handler in list.ToArray())
            {
                handler(eventId, param);
            }
        }
    }
}
