/*
 * Tests of upgrades, stage passing, double earnings, saving and offline pay. Each test class
 * derives from Play, so each test gets a freshly built scene seeded with 3 and its own
 * persistentDataPath, and fails in Dispose if the scripts logged any error. Tests drive the game
 * through Run command lines ("click", "wait", "frames", "tap", "pause", "quit") and also write
 * singleton fields directly, then assert on DigData fields and label texts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : Play
{
    [Fact]
    public void UpgradesTakeTheirCostWithinTheirLimits()
    {
        DigData data = Of<DigData>();
        ButManager buttons = Of<ButManager>();
        Assert.Equal("2", Label("stepLVNum"));
        Run("click butStep");
        Assert.Equal(2, data.StepGrade);
        Assert.Equal(300 - 82, data.Money);
        Assert.Equal(12, data.MaxStep);
        // Money starts at 300 and each first upgrade costs 82, so three purchases leave 300 - 246
        // = 54.
        Run("click butLength", "click butOffline");
        Assert.Equal(2, data.LengthGrade);
        Assert.Equal(2, data.OfflineGrade);
        Assert.Equal(300 - 3 * 82, data.Money);

        // Even money exactly equal to SetpCost leaves the step grade at 2.
        data.Money = buttons.SetpCost;
        Run("click butStep");
        Assert.Equal(2, data.StepGrade);
        data.Money = buttons.SetpCost - 1;
        // The handlers are also called directly, so the refusal is checked without going through
        // the button click.
        buttons.LvStepOclick();
        Assert.Equal(2, data.StepGrade);
        data.Money = buttons.LengthCost - 1;
        buttons.LvLengthOclick();
        data.Money = buttons.OfflineCost - 1;
        buttons.LvOfflineOclick();
        Assert.Equal((2, 2), (data.LengthGrade, data.OfflineGrade));

        // With money to spare, only the grade limits stop a purchase: length grade 8 stays at 8
        // and its cost label reads "max Length", and offline grade 87 stays at 87.
        data.Money = 100000;
        data.LengthGrade = 8;
        Run("click butLength");
        Assert.Equal(8, data.LengthGrade);
        Assert.Equal("max Length", Label("lengthCostText"));
        data.OfflineGrade = 87;
        Run("click butOffline");
        Assert.Equal(87, data.OfflineGrade);
        data.Money = 10000000;
        // The label is read without advancing a frame and shows the whole amount after "$" with no
        // separators.
        Assert.Equal("$10000000", Label("moneyText"));

        data.BigCheckpoint = 3;
        data.StepGrade = 1;
        // At checkpoint 3 and step grade 1 the cost is 82 * 1.2 = 98.4, which the int cast
        // truncates to 98.
        Assert.Equal((int)(82 * 1.2f), buttons.SetpCost);
    }
}

public class StageTests : Play
{
    [Fact]
    public void ReachingThePassLengthPassesTheStageAndCollectOpensTheNewStage()
    {
        DigData data = Of<DigData>();
        // High length and step grades let auto-dig reach the pass length within the 8 seconds that
        // follow.
        data.LengthGrade = 8;
        data.StepGrade = 20;
        Launch();
        Run("click auto", "wait 8");
        Assert.True(data.isPass);
        Assert.Equal(2, data.BigCheckpoint);
        Assert.Equal(1, data.LengthGrade);
        Assert.Equal(1, data.StepGrade);
        Assert.Equal(60, data.PassLength);
        Assert.True(Of<BigShut>().bigBG.activeSelf);
        Assert.Equal("groundBGs1", Of<BigShut>().groundBG.sprite.name);

        // The reward panel appears after 30 more seconds, and collecting then shows the new stage
        // panel until "ok" is clicked.
        Run("wait 30");
        Assert.True(Of<Player>().rewardUIPanel.activeSelf);
        Run("click collect", "wait 1");
        Assert.True(Of<ButManager>().gameNewShut.activeSelf);
        Assert.Equal("100ly", Label("NewShutPassLength"));
        Assert.Equal("newShutSprite0", Scene.Named("newShutShow").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Run("click ok");
        Assert.False(Of<ButManager>().gameNewShut.activeSelf);
        Assert.False(data.isPass);

        // Every active ore on the new terrain must take its ID from birth[2], the list at index 2,
        // matching BigCheckpoint 2.
        Assert.All(Under("TerrainALL").Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Masonry>()).Where(m => m != null),
            m => Assert.Contains(m.ID, Of<DataManger>().birth[2]));
    }
}

public class EarningsTests : Play
{
    [Fact]
    public void AFullPercentageGivesDoubleEarningsAndFullTilesForOneRound()
    {
        DigData data = Of<DigData>();
        data.percentageValue = 95;
        // Starting from 95, the round's Percentage reads 5 and the full flag is set, showing the
        // double earnings marker; after the walk, percentageValue is back to 0.
        Run("click start", "frames 30");
        Assert.Equal(5, data.Percentage);
        Assert.True(DigData.isFullPercentage);
        Assert.True(data.doubleEarnimg.activeSelf);
        Run("wait 6");
        Assert.Equal(0, data.percentageValue);
        Assert.True(data.scenesUI.activeSelf);
        // Takes the first streamed tile with x + y >= 5, which during a full round must hold 6 to
        // 9 floor items.
        TerrainObject late = TerrainMono.TerrainV2.Values.Select(t => t.GetComponent<TerrainObject>()).First(t => t.x + t.y >= 5);
        Assert.InRange(late.listFloor.Count, 6, 9);

        // MaxStep 1 makes one tap end the round; afterwards the flag and marker are off and
        // minResCount is 3.
        data.MaxStep = 1;
        Run("tap 900", "wait 16");
        Assert.False(DigData.isFullPercentage);
        Assert.False(data.doubleEarnimg.activeSelf);
        Assert.Equal(3, DigData.minResCount);
    }

    [Fact]
    public void PauseAndQuitSaveTheGameAndTheNextStartReadsItBack()
    {
        DigData data = Of<DigData>();
        Run("click butStep");
        Of<EndGame>().HoldID.Add(4);
        Of<Sound>().IsEffect = 0;
        data.percentageValue = 30;
        // Pausing writes Save.text into this test's persistentDataPath.
        Run("pause");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Save.text")));
        // LastLength changes after the pause and is still read back, so quitting saves as well.
        data.LastLength = 21;
        Run("quit");

        Start();
        // Fetched again because Start rebuilds the scene.
        data = Of<DigData>();
        Assert.Equal(2, data.StepGrade);
        Assert.Equal(1, data.LengthGrade);
        Assert.Equal(1, data.BigCheckpoint);
        Assert.Equal(300 - 82, data.Money);
        Assert.Equal(30, data.percentageValue);
        Assert.Equal(21, data.LastLength);
        Assert.Equal(new[] { 4 }, Of<EndGame>().HoldID);
        Assert.Equal(0, Of<Sound>().IsEffect);
        // With no time away, the offline panel stays hidden.
        Assert.False(data.offlinePanel.activeSelf);
    }

    [Fact]
    public void MinutesAwayPayOfflineEarningsUpToOneDayOnce()
    {
        Run("quit");
        // The stored time is written with DateTime.ToString, 30.5 minutes in the past.
        PlayerPrefs.SetString("Time", DateTime.Now.AddMinutes(-30.5).ToString());
        Start();
        DigData data = Of<DigData>();
        Assert.True(data.offlinePanel.activeSelf);
        // Only the 30 whole minutes count: 30 * 1.5 = 45.
        Assert.Equal("$" + (int)(30 * 1.5f), Label("offlineMoneyText"));
        Run("click offlineDouble", "wait 2");
        // Doubling pays 2 * 45 = 90, giving 390.
        Assert.Equal(300 + 2 * 45, data.Money);
        Assert.False(data.offlinePanel.activeSelf);
        // A second click pays nothing more.
        Run("click offlineDouble", "wait 2");
        Assert.Equal(390, data.Money);

        PlayerPrefs.SetString("Time", DateTime.Now.AddDays(-3).ToString());
        Start();
        // Three days away are capped at 1440 minutes, one day: 1440 * 1.5 = 2160.
        Assert.Equal("$" + (int)(1440 * 1.5f), Label("offlineMoneyText"));
    }
}
