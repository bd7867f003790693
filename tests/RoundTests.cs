/*
 * Tests of a single round, from the helper pointer before launch through taps, streamed terrain,
 * pickups, auto-dig and the end-of-round harvest, down to sprite animations. They use Play's
 * helpers: Launch clicks start and waits out the walk and climb, Clear hides every terrain item,
 * Ahead places an item on a floor cell at an offset from the rocket, and Under walks a hierarchy.
 * In these tests "tap 900" digs to the right and "tap 200" to the left, one 106-unit cell along
 * each axis per step.
 */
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
        // After 40 frames the pointer has settled on a helper level from 2 to 7, and its speed is
        // that level plus 5.
        Run("frames 40");
        int level = pointer.Assistance;
        Assert.InRange(level, 2, 7);
        Assert.Equal(level + 5, pointer.speed);

        float delivery = Of<Player>().delivery.transform.localPosition.x;
        // The second start click, one frame later, must not launch again.
        Run("click start", "frames 1", "click start");
        Assert.False(pointer.isSpeed);
        Assert.True(data.percentageGame.activeSelf);
        // assistancePrcentage is indexed from zero, so level n reads entry n - 1.
        Assert.Equal(data.assistancePrcentage[level - 1], data.Percentage);
        // The tap made during the walk and climb is not counted as a step, and the delivery moves
        // 600 units left.
        Run("tap 900", "wait 6");
        Assert.Equal(0, data.StepNumber);
        Assert.Equal(delivery - 600, Of<Player>().delivery.transform.localPosition.x);
        Assert.True(data.scenesUI.activeSelf);
        // The integer division makes the shown length odd: a product of 24 or 25 gives half = 12
        // and "25 kM".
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
        // The second tap, six frames after the first, arrives mid-move and is ignored, so only one
        // step counts.
        Run("tap 900", "frames 6", "tap 900", "wait 0.5");
        Assert.Equal(1, Of<DigData>().StepNumber);
        // A right dig moves the UI 106 units left and adds 1 to the depth; exactly one pace marker
        // is active, at the rocket's position.
        Assert.Equal(ui.x - 106, player.UI.transform.localPosition.x);
        Assert.Equal(depth + 1, player.Length);
        GameObject pace = Under("Paces").Single(g => g.activeSelf);
        Assert.Equal(player.transform.position, pace.transform.position);
        Assert.Equal(LeftOrRight.Right, player.leftOrRight);

        ui = player.UI.transform.localPosition;
        Run("tap 200", "wait 0.5");
        // A left dig moves the UI by (+106, -106).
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
        // Raised step and pass limits keep 60 steps from ending the round or passing the stage.
        data.MaxStep = 70;
        data.PassLength = 1000;
        for (int i = 1; i <= 60; i++)
        {
            // Every third tap digs left, the rest right; after each 0.4-second wait the step must
            // have counted and the move must have finished.
            Run(i % 3 == 0 ? "tap 200" : "tap 900", "wait 0.4");
            Assert.Equal(i, data.StepNumber);
            Assert.False(player.isMove);
        }
        Assert.True(player.Length >= 60 + 13);
        GameObject[] tiles = Under("TerrainALL").Where(g => g.activeSelf && g.tag == Tag.terrain).ToArray();
        // Between 9 and 20 tiles stay active while tiles with x of 6 or more have streamed in
        // ahead.
        Assert.InRange(tiles.Length, 9, 20);
        Assert.Contains(tiles, t => t.GetComponent<TerrainObject>().x >= 6);
        int[] stageOres = Of<DataManger>().birth[1];
        foreach (TerrainObject tile in tiles.Select(t => t.GetComponent<TerrainObject>()))
        {
            // No two floor items on one tile may be grid neighbours, that is, at Manhattan
            // distance 1.
            Assert.All(tile.listFloor, a => Assert.DoesNotContain(tile.listFloor, b => System.Math.Abs(a.x - b.x) + System.Math.Abs(a.y - b.y) == 1));
        }
        // Every ore under the terrain, hidden or not, must take its ID from the stage 1 list.
        Assert.All(Under("TerrainALL").Select(g => g.GetComponent<Masonry>()).Where(m => m != null), m => Assert.Contains(m.ID, stageOres));
    }
}

public class PickupAndEndTests : Play
{
    [Fact]
    public void LocationHidesItemsAtTheLandingSpotAndPickupsPayCountPullAndRefuel()
    {
        Player player = Of<Player>();
        DigData data = Of<DigData>();
        Run("click start", "wait 2.5");
        Vector3 landing = player.Location.transform.position;
        // The offset from the rocket to the landing marker places the Masonry3 item on the landing
        // spot, and two frames later it has been hidden.
        GameObject hidden = Ahead("Masonry3", landing.x - player.transform.position.x, landing.y - player.transform.position.y);
        Run("frames 2");
        Assert.False(hidden.activeSelf);
        Run("wait 3.5");

        Clear();
        Ahead("Masonry2");
        Run("tap 900", "wait 0.5");
        // A Masonry2 pickup pays 12, is counted under key 2 and shows a "+$12" popup.
        Assert.Equal(12, data.HoldMoney);
        Assert.Equal(1, data.holdResNumDic[2]);
        Assert.Equal("+$12", Under("addMoneyParent").Single(g => g.activeSelf && g.name == "digjiaqian(Clone)").GetComponent<Text>().text);

        Ahead("Fuel");
        Run("tap 900", "wait 0.5");
        // Fuel raises MaxStep to 15, and the label reads "2/15" after two steps.
        Assert.Equal(15, data.MaxStep);
        Assert.Equal("2/15", Label("textStep"));

        int depth = player.Length;
        Ahead("Sprint");
        Run("tap 900", "wait 1");
        // Sprint turns the rocket upward and adds 5 to the depth.
        Assert.Equal(LeftOrRight.Up, player.leftOrRight);
        Assert.Equal(depth + 5, player.Length);

        Ahead("Magnet");
        // The Masonry4 item is off the dig line at (-106, 318), so only the magnet brings it in;
        // its 25 adds to the earlier 12.
        Ahead("Masonry4", -106, 318);
        Run("tap 900", "wait 3");
        Assert.Equal(1, data.holdResNumDic[4]);
        Assert.Equal(12 + 25, data.HoldMoney);
    }

    [Fact]
    public void AutoDigTakesTheNearestOresSideAndChainsStepsUntilTheyRunOut()
    {
        DigData data = Of<DigData>();
        Launch();
        Run("tap 200", "wait 0.5", "tap 900", "wait 0.5");
        Clear();
        // One ore sits straight up two cells, the other on the right dig cell, and MinDisRes picks
        // Right.
        Ahead("Masonry1", 0, 212);
        Ahead("Masonry1");
        Assert.Equal(LeftOrRight.Right, Of<Auto>().MinDisRes());

        Run("click auto", "wait 5");
        // Auto-dig keeps stepping until all steps are spent, then the rocket goes down.
        Assert.Equal(data.MaxStep, data.StepNumber);
        Assert.True(Of<Player>().isDown);
    }

    [Fact]
    public void SpentStepsEndTheRoundWithTheHarvestAndCollectStartsTheNext()
    {
        Player player = Of<Player>();
        DigData data = Of<DigData>();
        Launch();
        data.MaxStep = 1;
        Clear();
        Ahead("Masonry2");
        // A single tap spends the only step, and the 16-second wait covers the end of the round.
        Run("tap 900", "wait 16");
        Assert.Equal(player.Length, data.LastLength);
        Assert.DoesNotContain(Under("Paces"), g => g.activeSelf);
        Assert.Contains("2,2", TerrainMono.TerrainV2.Keys);
        Assert.True(TerrainMono.TerrainV2.Values.All(t => t.activeSelf && t.transform.parent.name == "TerrainALL"));
        Assert.Equal("$12", Label("price"));
        Assert.Equal("x 1", Label("count"));
        Assert.Equal("$12", Label("allMoneyText"));
        // HoldMoney reads 12 + 12 * 10 = 132.
        Assert.Equal(12 + 12 * 10, data.HoldMoney);
        Assert.True(player.rewardUIPanel.activeSelf);
        Assert.True(Of<Pointer>().isSpeed);

        Run("click collect", "frames 5", "click butStep", "wait 2");
        // Collecting the 132 and buying one step grade gives 300 + 132 - 82 = 350.
        Assert.Equal(300 + 132 - 82, data.Money);
        Assert.False(player.harvestPanel.activeSelf);
        Launch();
        Assert.False(player.isDown);
        // The next launch resets the descent flag and the step count.
        Assert.Equal(0, data.StepNumber);
    }

    [Fact]
    public void FrameAnimationsFollowTheDigSideAndKeepTheirPace()
    {
        Player player = Of<Player>();
        Run("click start", "frames 40");
        // While it moves, the pointer figure shows a spriteMove frame.
        Assert.StartsWith("spriteMove", Of<Pointer>().pepole1.GetComponent<Image>().sprite.name);
        Run("wait 6", "tap 900", "wait 0.5");
        // The ship sprite follows the side of the last dig.
        Assert.StartsWith("rightSprite", player.shipImg.sprite.name);
        Run("tap 200", "wait 0.5");
        Assert.StartsWith("leftSprite", player.shipImg.sprite.name);

        Image flame = player.flameMove.GetComponent<Image>();
        player.flameMove.SetActive(true);
        int changes = 0;
        // Counts the flame's sprite changes over 60 frames, which must fall between 5 and 8.
        for (int i = 0; i < 60; i++)
        {
            Sprite last = flame.sprite;
            Scene.Frames(1);
            changes += flame.sprite == last ? 0 : 1;
        }
        Assert.InRange(changes, 5, 8);
    }
}
