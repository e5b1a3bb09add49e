using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics, as the engine does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the example's scenes and plays them through its commands.</summary>
public abstract class SceneTest
{
    /// <summary>A new launch of the program, up to GameScene. Fresh: as a first install.</summary>
    protected static void Launch(bool fresh = true, bool android = false, float seconds = 1.1f)
    {
        if (fresh)
            PlayerPrefs.DeleteAll();
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Launch(android);
        UnityEngine.Random.InitState(7);
        Host.Wait(seconds);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(Host.Run(command), command);
    }

    protected static GameObject Find(string name) => Scenes.Find(name);

    protected static string Text(string name) => Find(name).GetComponent<Text>().text;

    protected static bool FadedIn(string panel) => Find(panel).GetComponent<Animator>().GetBool("FadeIn");
}
