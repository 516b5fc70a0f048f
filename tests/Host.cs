using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The App singleton, the event listeners and the engine stand-in are shared, so each test starts
/// them clean, in MainScene of the build, and the tests run one at a time.
/// </summary>
public abstract class GameTest
{
    protected static App app => App.getInstance;

    static readonly FieldInfo events = typeof(EventManager).GetField("event_dictionary", BindingFlags.NonPublic | BindingFlags.Static);

    protected GameTest()
    {
        EngineHost.Reset();
        typeof(App).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        events.SetValue(null, new Dictionary<string, List<UnityAction>>());
        EngineHost.buildScenes = MainScene.buildScenes;
        EngineHost.SetScene("MainScene");
    }

    /// <summary>How many listeners the event holds.</summary>
    protected static int Listeners(string eventName) =>
        ((Dictionary<string, List<UnityAction>>)events.GetValue(null))[eventName].Count;

    protected class Count { public int n; }

    /// <summary>Counts the times the event is raised.</summary>
    protected static Count Heard(string eventName)
    {
        var count = new Count();
        EventManager.StartListening(eventName, () => count.n++);
        return count;
    }
}
