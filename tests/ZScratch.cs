using UnityEngine;
using Xunit;
public class ZScratch
{
    void Run(System.Action a)
    {
        try { a(); } catch (System.Exception e) { System.Console.WriteLine("EXC: " + e.Message + e.StackTrace); }
        foreach (string e in UnityHost.Errors) if (!e.Contains("ChallengePanel.Awake")) System.Console.WriteLine("ERR: " + e);
    }
    [Fact] public void S6() { Run(new LevelTests().A6_Play); }
    [Fact] public void S8() { Run(new LevelTests().A8_Pass); }
    [Fact] public void S8b() { Run(new LevelTests().A8_StarsFromInkLeft); }
    [Fact] public void S10() { Run(new LevelTests().A10_ReplaySkip); }
    [Fact] public void S11() { Run(new LevelTests().A11_Chapters); }
    [Fact] public void S12() { Run(new LevelTests().A12_Levels); }
    [Fact] public void S13() { Run(new LevelTests().A13_LuckWheel); }
    [Fact] public void S15() { Run(new LevelTests().A15_ChallengeUnlock); }
}
