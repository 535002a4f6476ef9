using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Fx
{
    // The main scene as the start loads it, after its first frames.
    public static void StartGame()
    {
        Reset();
        StartScene.Load();
        UnityHost.Step(0.1f);
    }

    // A new empty world, with the SDK stand-ins' answers back at their defaults.
    public static void Reset()
    {
        UnityHost.Reset();
        Random.InitState(1);
        VELMENEX.DevKit.TJCfg.adOpen = false;
        VELMENEX.DevKit.TJAds.freeAd = false;
        VELMENEX.DevKit.TJIap.Last = null;
        VELMENEX.DevKit.TJGsa.Events.Clear();
        VELMENEX.DevKit.TJSDKBase.Toasts.Clear();
    }

    public static void NoErrors()
    {
        Assert.True(UnityHost.Errors.Count == 0, string.Join("\n", UnityHost.Errors));
    }

    // A private serialized field, as the inspector would set it.
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }
}
