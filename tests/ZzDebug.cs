using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzDebug
{
    private readonly ITestOutputHelper o;
    public ZzDebug(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Dbg()
    {
        Fx.StartGame();
        UnityHost.Step(1.2f);
        foreach (var e in UnityHost.Errors) o.WriteLine(e.Substring(0, System.Math.Min(600, e.Length)));
        Assert.Empty(UnityHost.Errors);
    }
}
