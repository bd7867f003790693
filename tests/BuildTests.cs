/*
 * Exercises the pool's reuse and reset of spawned copies, the sound setting that gates effects,
 * and the settings button that shows and hides its panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildTests : Play
{
    [Fact]
    public void PoolReusesReturnedCopiesRunsTheHooksAndNeverHandsOutOneTwice()
    {
        ObjectPool pool = Of<ObjectPool>();
        Transform parent = Scene.Named("Paces").transform;
        GameObject pace = pool.Spawn("Pace", parent);
        pace.transform.localScale = Vector3.one * 3;
        pool.Unspawn(pace);
        // A second return of the same copy must not queue it twice: after one reuse, the next
        // Spawn must give a new object.
        pool.Unspawn(pace);
        Assert.False(pace.activeSelf);
        Assert.Same(parent, pace.transform.parent);
        Assert.Same(pace, pool.Spawn("Pace", parent));
        Assert.Equal(1, pace.transform.localScale.x);
        Assert.NotSame(pace, pool.Spawn("Pace", parent));

        GameObject magnet = pool.Spawn("Magnet", parent);
        // The Image and first child are changed before UnspawnAll so the checks below can see the
        // pool put both back.
        magnet.GetComponent<Image>().enabled = false;
        magnet.transform.GetChild(0).gameObject.SetActive(true);
        pool.UnspawnAll();
        Assert.False(pace.activeSelf);
        Assert.False(magnet.activeSelf);
        Assert.True(magnet.GetComponent<Image>().enabled);
        Assert.False(magnet.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void EffectsFollowTheirSettingAndTheSettingsButtonTogglesThePanel()
    {
        Sound sound = Of<Sound>();
        sound.playEffect("Coins");
        Assert.Contains("sound: Coins", output.ToString());
        sound.IsEffect = 0;
        // Clearing the buffer makes the next check see only the call made with effects off.
        output.GetStringBuilder().Clear();
        sound.playEffect("Coins");
        Assert.DoesNotContain("sound:", output.ToString());

        Run("click setBut");
        Assert.True(sound.isSet);
        Assert.True(sound.setPanel.activeSelf);
        Run("click setBut");
        Assert.False(sound.setPanel.activeSelf);
    }
}
