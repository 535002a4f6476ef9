using UnityEngine;
using Xunit;
public class ScratchMain
{
    [Fact]
    public void Tip()
    {
        Fx.StartGame();
        UnityHost.Step(1.2f);
        PlayPanel p = GameFacade.Instance.playPanel;
        UnityHost.Click(p.transform.Find("Top/HintBtn").gameObject);
        UnityHost.Frame();
        Assert.True(p.transform.Find("TipWindow").gameObject.activeSelf);
        UnityHost.Click(p.transform.Find("TipWindow/CloseBtn").gameObject);
        Assert.False(p.transform.Find("TipWindow").gameObject.activeSelf);
        UnityHost.Click(p.transform.Find("Top/HintBtn").gameObject);
        Assert.True(p.transform.Find("TipWindow").gameObject.activeSelf);
        Assert.Single(UnityHost.Errors);
    }
}
