using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// Passes events by name between the scripts: StartListening adds a listener to a name, and
/// TriggerEvent calls that name's listeners in the order they were added. A name nobody listens to
/// does nothing. A listener whose object was destroyed, as a scene's objects are when another
/// scene loads, is passed over, and dropped when the name gets a new listener.
/// </summary>
public class EventManager
{
    private static Dictionary<string, List<UnityAction>> event_dictionary = new Dictionary<string, List<UnityAction>>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        List<UnityAction> listeners;
        if (!event_dictionary.TryGetValue(eventName, out listeners))
        {
            listeners = new List<UnityAction>();
            event_dictionary.Add(eventName, listeners);
        }
        listeners.RemoveAll(isGone);
        listeners.Add(listener);
    }

    public static void TriggerEvent(string eventName)
    {
        List<UnityAction> listeners;
        if (event_dictionary.TryGetValue(eventName, out listeners))
        {
            // Listeners added or dropped while the event runs count from the next one.
            foreach (UnityAction listener in listeners.ToArray())
            {
                if (!isGone(listener))
                {
                    listener();
                }
            }
        }
    }

    private static bool isGone(UnityAction listener)
    {
        return listener.Target is UnityEngine.Object owner && !owner;
    }
}
