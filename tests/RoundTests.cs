using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : Play
{
    [Fact]
    public void PointerSetsTheHelperLevelAndTheStartButtonLaunchesOnce()
    {
        Pointer pointer = Of<Pointer>();
        DigData data = Of<DigData>();
        Run("frames 40");
        int level = pointer.Assistance;
        Assert.InRange(level, 2, 7);
        Assert.Equal(level + 5, pointer.speed);

        float delivery = Of<Player>().delivery.transform.localPosition.x;
        Run("click start", "frames 1", "click start");
        Assert.False(pointer.isSpeed);
        Assert.True(data.percentageGame.activeSelf);
        Assert.Equal(data.assistancePrcentage[level - 1], data.Percentage);
        Run("tap 900", "wait 6");
        Assert.Equal(0, data.StepNumber);
        Assert.Equal(delivery - 600, Of<Player>().delivery.transform.localPosition.x);
        Assert.True(data.scenesUI.activeSelf);
        int half = (int)((data.assistanceLength[level - 1] + 1) * data.Length) / 2;
        Assert.Equal(half * 2 + 1 + " kM", Label("textLength"));
        Run("tap 900", "wait 0.5");
        Assert.Equal("1/" + data.MaxStep, Label("textStep"));
    }

    [Fact]
    public void TapsDigThatWayOneCellAStepAndAreIgnoredDuringAMove()
    {
        Player player = Of<Player>();
        Launch();
        Clear();
        Vector3 ui = player.UI.transform.localPosition;
        int depth = player.Length;
        Run("tap 900", "frames 6", "tap 900", "wait 0.5");
        Assert.Equal(1, Of<DigData>().StepNumber);
        Assert.Equal(ui.x - 106, player.UI.transform.localPosition.x);
        Assert.Equal(depth + 1, player.Length);
        GameObject pace = Under("Paces").Single(g => g.activeSelf);
        Assert.Equal(player.transform.position, pace.transform.position);
        Assert.Equal(LeftOrRight.Right, player.leftOrRight);

        ui = player.UI.transform.localPosition;
        Run("tap 200", "wait 0.5");
        Assert.Equal(ui + new Vector3(106, -106), player.UI.transform.localPosition);
        Assert.Equal(LeftOrRight.Left, player.leftOrRight);
        Assert.Equal("2/" + Of<DigData>().MaxStep, Label("textStep"));
        Assert.Equal(depth + 2 + "km", Scene.Named("nowText").GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void TerrainStreamsAheadWithSpacedOresOfTheStageSoALongRoundKeepsDigging()
    {
        Player player = Of<Player>();
        DigData data = Of<DigData>();
        Launch();
        data.MaxStep = 70;
        data.PassLength = 1000;
        for (int i = 1; i <= 60; i++)
        {
            Run(i % 3 == 0 ? "tap 200" : "tap 900", "wait 0.4");
            Assert.Equal(i, data.StepNumber);
            Assert.False(player.isMove);
        }
        Assert.True(player.Length >= 60 + 13);
        GameObject[] tiles = Under("TerrainALL").Where(g => g.activeSelf && g.tag == Tag.terrain).ToArray();
        Assert.InRange(tiles.Length, 9, 20);
        Assert.Contains(tiles, t => t.GetComponent<TerrainObject>().x >= 6);
        int[] stageOres = Of<DataManger>().birth[1];
        foreach (TerrainObject tile in tiles.Select(t => t.GetComponent<TerrainObject>()))
        {
            Assert.All(tile.listFloor, a => Assert.DoesNotContain(tile.listFloor, b => System.Math.Abs(a.x - b.x) + System.Math.Abs(a.y - b.y) == 1));
            Assert.All(Under("TerrainALL").Select(g => g.GetComponent<Masonry>()).Where(m => m != null), m => Assert.Contains(m.ID, stageOres));
        }
    }
}
