/*
 * Drives separate parts of the game through the Play harness: the prize wheel, event dispatch in
 * the MVC classes, the Android bridge, the older and newer object pools, the bomb, and clearing of
 * the terrain. The nested Score, AddScore and ScoreView classes are small doubles that let the MVC
 * test see the order in which a controller and views run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : Play
{
    [Fact]
    public void TheWheelLaysOutItsSlicesAndSpinsToAWeightedPick()
    {
        Turntable wheel = Scene.Named("wheel").GetComponent<Turntable>();
        GameObject[] slices = Under("wheel").Where(g => g.name == "slice(Clone)").ToArray();
        Assert.Equal(4, slices.Length);
        Assert.Equal("Fuel", slices[1].GetComponentInChildren<Text>().text);
        Assert.Equal("fuel", slices[1].GetComponentInChildren<Image>().sprite.name);
        // Slice 1 is expected at a world z of 360 - 90 - 45, that is 225 degrees.
        Assert.Equal(360 - 90 - 45, slices[1].transform.eulerAngles.z, 3);
        for (int i = 0; i < 6; i++)
        {
            output.GetStringBuilder().Clear();
            Run("click spin");
            Assert.False(wheel.but.gameObject.activeSelf);
            Run("wait 8");
            Assert.True(wheel.but.gameObject.activeSelf);
            // Output was cleared before the spin, so it holds just the printed pick; a pick of 2
            // must leave the wheel at 180 degrees.
            int pick = int.Parse(output.ToString().Trim());
            Assert.InRange(pick, 0, 2);
            Assert.Equal(pick * 90, wheel.transform.eulerAngles.z, 3);
        }
    }

    class Score : Model
    {
        public int value;
        public override string Name => "Score";
    }

    class AddScore : Controller
    {
        public override void Execute(object data)
        {
            GetModel<Score>().value += (int)data;
        }
    }

    class ScoreView : View
    {
        public object seen;
        public override string Name => "ScoreView";

        public override void RegisterAttentionEvent()
        {
            AttentionList.Add(Consts.E_Start);
        }

        public override void HandleEvent(string name, object data)
        {
            seen = GetModel<Score>().value;
        }
    }

    [Fact]
    public void AnEventRunsItsControllerThenTheViewsThatListen()
    {
        MVC.RegisterModel(new Score());
        MVC.RegisterController(Consts.E_Start, typeof(AddScore));
        GameObject go = new GameObject("views");
        ScoreView first = go.AddComponent<ScoreView>();
        ScoreView second = go.AddComponent<ScoreView>();
        MVC.RegisterView(first);
        MVC.RegisterView(second);
        MVC.SendEvent(Consts.E_Start, 5);
        Assert.Equal(5, MVC.GetModel<Score>().value);
        // The view reads 5, not 0, so the controller must have run before the view handled the
        // event.
        Assert.Equal(5, second.seen);
        // Both views report the Name "ScoreView"; only the one registered second is reached, and
        // GetView returns it.
        Assert.Null(first.seen);
        Assert.Same(second, MVC.GetView<ScoreView>());
    }

    [Fact]
    public void AndroidCallsReachTheActivityOnlyOnAndroidAndFailuresAreWarnings()
    {
        AndroidNative.ScheduleLocalNotification("Fuel is full", 60, 1);
        // The platform starts as LinuxPlayer, so this call must write nothing to the activity.
        Assert.DoesNotContain("activity:", output.ToString());
        Application.platform = RuntimePlatform.Android;
        AndroidNative.ScheduleLocalNotification("Fuel is full", 60, 1);
        AndroidNative.callLoginMethod("login");
        AndroidNative.callLoginMethod("");
        Assert.Contains("activity: ScheduleLocalNotification(Fuel is full, 60, 1)", output.ToString());
        Assert.Contains("activity: login()", output.ToString());
        // The empty name makes the stub's activity throw; the bridge must turn that into a logged
        // warning.
        Assert.Contains("Warning: java.lang.NoSuchMethodError", output.ToString());
    }

    [Fact]
    public void TheOlderPoolReusesCopiesKeptUnderPoolFather()
    {
        objectPool pool = objectPool.GetInstance();
        Assert.Same(pool, objectPool.GetInstance());
        GameObject prefab = Of<ObjectPool>().prefabs.First(p => p.name == "Masonry1");
        GameObject copy = pool._Instantiate(prefab);
        Assert.True(copy.activeSelf);
        // After _Destory the copy is inactive under PoolFather; the next _Instantiate reuses it
        // and the one after makes a new copy.
        pool._Destory(copy);
        Assert.False(copy.activeSelf);
        Assert.Same(Scene.Named("PoolFather").transform, copy.transform.parent);
        Assert.Same(copy, pool._Instantiate(prefab));
        Assert.NotSame(copy, pool._Instantiate(prefab));
    }

    [Fact]
    public void ABombHidesTheFloorItTouchesTakesItsPickupsAndReturnsToThePool()
    {
        ObjectPool pool = Of<ObjectPool>();
        GameObject template = new GameObject("Bomb");
        template.AddComponent<Image>();
        template.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
        template.AddComponent<BombObject>();
        // The bomb template joins the pool's prefabs before Launch, ahead of the Ahead("Bomb") and
        // Spawn("Bomb") calls below.
        pool.prefabs = pool.prefabs.Append(Host.Prefab(template)).ToArray();
        Launch();
        Clear();
        GameObject bomb = Ahead("Bomb");
        Ahead("Masonry2", 212, 212);
        // The floor cell sought lies within 30 units of the player's position offset by the same
        // (212, 212) given for Masonry2.
        GameObject cell = Under("TerrainALL").First(g => g.tag == Tag.Floor && Vector3.Distance(g.transform.position, Of<Player>().transform.position + new Vector3(212, 212)) < 30);
        Run("frames 1");
        bomb.GetComponent<BombObject>().Bomb();
        // The image goes off at once; the bomb and cell deactivation and the pickup count are
        // checked only after ten more frames.
        Assert.False(bomb.GetComponent<Image>().enabled);
        Run("frames 10");
        Assert.False(bomb.activeSelf);
        Assert.False(cell.activeSelf);
        Assert.Equal(1, Of<DigData>().holdResNumDic[2]);

        // Spawning again gives back this same bomb, with its image enabled and its scale at 1.
        Assert.Same(bomb, pool.Spawn("Bomb", cell.transform.parent));
        Assert.True(bomb.GetComponent<Image>().enabled);
        Assert.Equal(1, bomb.transform.localScale.x);
    }

    [Fact]
    public void ClearingTheTerrainReturnsEveryTileAndItsItems()
    {
        Run("frames 2");
        // Items are active objects with a ReusableObject component that is not a TerrainObject.
        GameObject[] items = Under("TerrainALL").Where(g => g.activeInHierarchy && g.GetComponent<ReusableObject>() is not null and not TerrainObject).ToArray();
        Assert.NotEmpty(items);
        TerrainMono.ClearTerrain();
        Assert.DoesNotContain(Under("TerrainALL"), g => g.activeSelf && g.tag == Tag.terrain);
        Assert.All(items, item => Assert.False(item.activeSelf));
        Assert.Empty(TerrainMono.TerrainV2);
    }
}
