using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Fx
{
    // The main scene as the start loads it, after its first frames.
    public static void StartGame()
    {
        UnityHost.Reset();
        StartScene.Load();
        UnityHost.Step(0.1f);
    }

    public static void NoErrors()
    {
        Assert.Empty(UnityHost.Errors);
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    // A private serialized field, as the inspector would set it.
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }

    public static void Click(string path)
    {
        UnityHost.Click(GameObject.Find(path));
        UnityHost.Frame();
    }
}
