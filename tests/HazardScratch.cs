using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class HazardScratch : GameTest
{
    readonly ITestOutputHelper o;
    public HazardScratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Walk()
    {
        Host.Boot();
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1");
        GameData.Instance.Level = 3;
        Run("tap Canvas/PanelMainMenu/BtnPlay", "wait 1");
        o.WriteLine(Host.Show("CreatDataMission"));
        var p = PlayerController.Ins;
        Run("press Canvas/Controls/BtnRight");
        for (int i = 0; i < 60; i++)
        {
            Host.Run("wait 0.5");
            o.WriteLine($"t={i*0.5f:0.0} x={p.transform.position.x:0.00} y={p.transform.position.y:0.00} hp={p.HpValue} ground={p.PlayerMovement.IsGrounded} parent={p.transform.parent?.name}");
        }
        o.WriteLine(Host.Show("CreatDataMission"));
    }
}
