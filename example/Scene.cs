// The host's part (what the Unity editor's scene and player would do): builds the scene that the
// game's scripts expect, with the values the inspector would hold, then runs frames and takes the
// typed commands listed in shared/DESIGN.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Builds a fresh scene; the game's static state starts anew as on a scene load.
    /// </summary>
    public static void Build()
    {
        Host.Reset();
        TerrainMono.TerrainV2.Clear();
        DigData.isFullPercentage = false;
        DigData.minResCount = 3;
        DigData.maxResCount = 5;
        Auto.isAuto = false;
        MVC.Models.Clear();
        MVC.Views.Clear();
        MVC.CommandMap.Clear();

        GameObject canvas = Make("Canvas", null);
        canvas.transform.localPosition = new Vector3(540, 960);
        GameObject regDev = Make("RightDev", canvas);
        GameObject ui = Make("UI", regDev);
        Make("TerrainALL", ui).transform.localPosition = new Vector3(-2, -1584);
        Make("PoolFather", canvas);
        GameObject paces = Make("Paces", ui);
        GameObject addMoney = Make("addMoneyParent", ui);

        GameObject rocket = Make("Player", regDev, tag: Tag.Player);
        rocket.transform.localPosition = new Vector3(-2, -100);
        Box(rocket, 100);
        Player player = rocket.AddComponent<Player>();
        Auto auto = rocket.AddComponent<Auto>();
        GameObject digObject = Make("Dig", rocket, tag: Tag.Dig);
        Box(digObject, 40);
        Dig dig = digObject.AddComponent<Dig>();
        GameObject ship = Make("ship", rocket);
        ship.AddComponent<shipFrameAnimation>();
        GameObject location = Make("Location", ui, false);
        Box(location, 500);
        location.AddComponent<Location>();

        GameObject managers = Make("Managers", canvas);
        DigData digData = managers.AddComponent<DigData>();
        ButManager butManager = managers.AddComponent<ButManager>();
        DataManger dataManger = managers.AddComponent<DataManger>();
        Game game = managers.AddComponent<Game>();
        Sound sound = managers.AddComponent<Sound>();
        ObjectPool pool = managers.AddComponent<ObjectPool>();
        BigShut bigShut = managers.AddComponent<BigShut>();
        EndGame endGame = managers.AddComponent<EndGame>();

        GameObject startUI = Make("startUI", canvas);
        GameObject lvBut = Make("lvBut", startUI);
        GameObject track = Make("track", startUI);
        track.transform.localPosition = new Vector3(0, 500);
        for (int i = 1; i <= 7; i++)
        {
            GameObject trigger = Make(i.ToString(), track, tag: Tag.Assistance);
            trigger.transform.localPosition = new Vector3(-400 + i * 100, 0);
            Box(trigger, 100);
        }
        GameObject pointerObject = Make("pointer", track);
        pointerObject.transform.localPosition = new Vector3(-300, 0);
        Box(pointerObject, 10);
        Pointer pointer = pointerObject.AddComponent<Pointer>();
        pointer.wight = 700;
        pointer.speed = 6;
        pointer.lvBut = lvBut;
        pointer.pepole1 = Make("pepole1", startUI);
        pointer.pepole1.transform.localPosition = new Vector3(100, -300);
        pointer.pepole2 = Make("pepole2", startUI);
        pointer.pepole2.transform.localPosition = new Vector3(-100, -300);

        GameObject scenesUI = Make("scenesUI", canvas);
        GameObject harvestPanel = Make("harvestPanel", canvas);
        GameObject rewardUIPanel = Make("rewardUIPanel", canvas);
        GameObject offlinePanel = Make("offlinePanel", canvas);
        GameObject newShut = Make("newShut", canvas);
        newShut.AddComponent<NewShut>();
        GameObject bigBG = Make("bigBG", ui);
        BigShutUI bigShutUI = bigBG.AddComponent<BigShutUI>();
        GameObject ball = Make("ball", bigBG, tag: Tag.Ball);
        ball.transform.localPosition = new Vector3(0, 800);
        Box(ball, 200);
        bigShutUI.ball = ball.GetComponent<Image>();

        player.UI = ui;
        player.regDev = regDev;
        player.dig = digObject;
        player.Location = location;
        player.addMoneyParent = addMoney.transform;
        player.reference = Make("reference", ui).transform;
        player.shipImg = ship.GetComponent<Image>();
        player.harvestPanel = harvestPanel;
        player.rewardUIPanel = rewardUIPanel;
        player.rewardPepole = Make("rewardPepole", harvestPanel);
        foreach (string name in new[] { "flame", "tailFlame", "flameMove" })
        {
            GameObject flame = Make(name, rocket);
            typeof(Player).GetField(name).SetValue(player, flame);
            if (name == "tailFlame")
            {
                flame.AddComponent<TailFrameAnimation>();
            }
            else
            {
                flame.AddComponent<FrameAnimation>();
            }
        }
        foreach (GameObject figure in new[] { pointer.pepole1, pointer.pepole2, player.rewardPepole })
        {
            figure.AddComponent<PepoleFrameAnimation>();
        }
        auto.player = rocket.transform;
        dig.paceParent = paces.transform;
        digData.startUI = startUI;
        digData.scenesUI = scenesUI;
        digData.offlinePanel = offlinePanel;
        butManager.gameNewShut = newShut;
        bigShut.player = rocket;
        bigShut.bigBG = bigBG;
        endGame.HarvestParent = Make("HarvestParent", harvestPanel).transform;

        Data(dataManger, game);
        sound.effectClips = new[] { "按钮Buttom", "起飞Taking off", "获得物品Optain", "火箭掉头Turning", "降落Landing", "conveyer", "结算Result", "Coins" }
            .Select(n => new AudioClip { name = n }).ToArray();
        pool.prefabs = Prefabs(dataManger);

        GameObject wheel = Make("wheel", canvas);
        wheel.transform.localPosition = new Vector3(0, -700);
        Turntable turntable = wheel.AddComponent<Turntable>();
        GameObject slice = new GameObject("slice");
        Make("image", slice);
        Make("text", slice).AddComponent<Text>();
        turntable.prefab = Host.Prefab(slice);
        turntable.datas = new List<Data>
        {
            new Data { Explain = "$100", probability = 3, sprite = new Sprite { name = "coins" } },
            new Data { Explain = "Fuel", probability = 2, sprite = new Sprite { name = "fuel" } },
            new Data { Explain = "Magnet", probability = 1, sprite = new Sprite { name = "magnet" } },
            new Data { Explain = "Nothing", probability = 0, sprite = new Sprite { name = "empty" } },
        };

        auto.autoBut = Button("auto", scenesUI, auto.OclickAuto).gameObject;
        Button("tap", scenesUI, player.UpdateStep);
        Button("start", startUI, pointer.StartDig);
        Button("collect", rewardUIPanel, () => butManager.AddMoneyOclick(1));
        Button("double", rewardUIPanel, () => butManager.AddMoneyOclick(2));
        Button("offlineCollect", offlinePanel, () => butManager.AddMoneyOclick(1));
        Button("offlineDouble", offlinePanel, () => butManager.AddMoneyOclick(2));
        Button("ok", newShut, newShut.GetComponent<NewShut>().OnClick);

        foreach (MonoBehaviour script in Live(canvas).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
        {
            Fill(script);
        }

        Under(digData.percentageGame, digData.percentageText.gameObject, digData.percentageImage.gameObject);
        Under(rewardUIPanel, digData.settleText[0].gameObject, digData.settleText[1].gameObject);
        Under(offlinePanel, digData.offlineMoneyText.gameObject, digData.collectText.gameObject, digData.douleText.gameObject);
        Under(endGame.newPanel, endGame.rewardMoneyText.gameObject, endGame.newMasonryText.gameObject, endGame.newMasonryImg.gameObject);
        Under(scenesUI, player.textLength.gameObject, player.textStep.gameObject, digData.moneyText1.gameObject,
            player.partitionLine.gameObject, player.lineDownText.gameObject);
        Under(lvBut, digData.butLength.gameObject, digData.butStep.gameObject, digData.butOffline.gameObject);
        Under(startUI, digData.setBut);
        Under(harvestPanel, endGame.allMoneyText.gameObject, endGame.youCollect.gameObject, player.rewardShip, player.ShipShadow,
            player.rewardTailflame, player.rewardGood, player.delivery, player.profit);
        Wire(digData.butLength, butManager.LvLengthOclick);
        Wire(digData.butStep, butManager.LvStepOclick);
        Wire(digData.butOffline, butManager.LvOfflineOclick);
        Wire(digData.setBut.AddComponent<Button>(), sound.OclickSet);
        Wire(turntable.but, turntable.OnClickLuckdraw);
        turntable.but.name = "spin";

        foreach (GameObject panel in new[] { offlinePanel, harvestPanel, rewardUIPanel, newShut, bigBG, player.shelter,
            digData.percentageGame, digData.doubleEarnimg, scenesUI, location, player.flame, player.tailFlame, player.flameMove,
            endGame.newPanel, endGame.newbg, endGame.youCollect.gameObject, endGame.allMoneyText.gameObject, sound.setPanel })
        {
            panel.SetActive(false);
        }
    }

    static GameObject Make(string name, GameObject parent, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.AddComponent<Image>();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float size)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = true;
        return box;
    }

    static void Under(GameObject parent, params GameObject[] children)
    {
        foreach (GameObject child in children)
        {
            child.transform.SetParent(parent.transform);
        }
    }

    static Button Button(string name, GameObject parent, UnityEngine.Events.UnityAction handler)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        Wire(button, handler);
        return button;
    }

    static void Wire(Button button, UnityEngine.Events.UnityAction handler)
    {
        button.onClick.AddListener(handler);
    }

    /// <summary>
    /// Gives each still-empty UnityEngine field of a script a blank object named after the field,
    /// and each sprite or image array blank entries, enough for every stage and helper level.
    /// </summary>
    static void Fill(MonoBehaviour script)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            Type type = field.FieldType;
            Type element = type.IsArray ? type.GetElementType() : type;
            bool shown = field.IsPublic || field.IsDefined(typeof(SerializeField));
            if (!shown || !typeof(UnityEngine.Object).IsAssignableFrom(element) || field.GetValue(script) != null)
            {
                continue;
            }
            int count = element == typeof(Sprite) ? 8 : element == typeof(GameObject) ? 0 : 2;
            Array values = Array.CreateInstance(element, type.IsArray ? count : 1);
            for (int i = 0; i < values.Length; i++)
            {
                string name = type.IsArray ? field.Name + i : field.Name;
                values.SetValue(element == typeof(Sprite) ? new Sprite { name = name } : Blank(name, element, script.gameObject), i);
            }
            field.SetValue(script, type.IsArray ? values : values.GetValue(0));
        }
    }

    static object Blank(string name, Type type, GameObject parent)
    {
        GameObject go = Make(name, parent);
        if (type == typeof(GameObject))
        {
            return go;
        }
        return go.GetComponent(type) ?? go.AddComponent(type);
    }

    static object GetComponent(this GameObject go, Type type) => go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);

    /// <summary>
    /// Upgrade grades, stages and ores as the inspector would hold them, and the tile centres.
    /// </summary>
    static void Data(DataManger data, Game game)
    {
        for (int i = 0; i < 150; i++)
        {
            data.dataObject.Add(new DataObject(i, 8 + 4 * i, 50 + 30 * i + 2 * i * i, 8 + 2 * i, 1 + 0.5f * i));
        }
        int[][] stages = { new[] { 60, 40 }, new[] { 100, 70 }, new[] { 150, 110 }, new[] { 220, 160 }, new[] { 300, 230 }, new[] { 400, 320 } };
        foreach (int[] stage in stages)
        {
            data.dataBigShut.Add(new DataBigShut(stage[0], stage[1]));
        }
        string[] names = { "Coal", "Copper", "Iron", "Silver", "Gold", "Ruby", "Sapphire", "Emerald", "Diamond", "Crystal" };
        int[] prices = { 5, 8, 12, 18, 25, 35, 50, 70, 100, 150 };
        for (int i = 0; i < names.Length; i++)
        {
            data.masonryData.Add(new MasonryData(i, names[i], prices[i]));
        }
        for (int x = 0; x < 60; x++)
        {
            TerrainPositionItem item = new TerrainPositionItem();
            for (int y = 0; y < 60; y++)
            {
                item.AllTerrain.Add(new Vector3((x - y) * 530, (x + y) * 530 + 424));
            }
            game.AllTerrainPositionItem.Add(item);
        }
    }

    /// <summary>
    /// The pooled prefab templates, by the names the scripts spawn them with.
    /// </summary>
    static GameObject[] Prefabs(DataManger data)
    {
        List<GameObject> prefabs = new List<GameObject>();
        GameObject terrain = Make("terrain", null, tag: Tag.terrain);
        Box(terrain, 1060);
        terrain.AddComponent<TerrainObject>();
        for (int row = 0; row < 5; row++)
        {
            for (int col = 0; col < 5; col++)
            {
                GameObject cell = Make("Floor", terrain, tag: Tag.Floor);
                cell.transform.localPosition = new Vector3((col - row) * 106, (col + row - 4) * 106);
                Box(cell, 100);
                Floor floor = cell.AddComponent<Floor>();
                floor.x = col;
                floor.y = row;
            }
        }
        prefabs.Add(terrain);
        GameObject pace = Make("Pace", null);
        pace.AddComponent<Pace>();
        prefabs.Add(pace);
        GameObject digjiaqian = new GameObject("digjiaqian");
        digjiaqian.AddComponent<Text>();
        digjiaqian.AddComponent<DigAddMoney>();
        Make("icon", digjiaqian);
        prefabs.Add(digjiaqian);
        GameObject harvest = Make("Harvest", null);
        Make("frame", harvest);
        Make("price", harvest).AddComponent<TextMeshProUGUI>();
        Make("count", harvest).AddComponent<TextMeshProUGUI>();
        prefabs.Add(harvest);
        GameObject reward = new GameObject("RewardAddMoney");
        reward.AddComponent<TextMeshProUGUI>();
        reward.AddComponent<RewardAddMoney>();
        prefabs.Add(reward);
        GameObject magnet = Item("Magnet", Tag.Magnet);
        magnet.AddComponent<MagnetObject>();
        GameObject field = Make("field", magnet, false);
        Box(field, 700);
        field.AddComponent<Magnet>();
        Make("icon", magnet);
        prefabs.Add(magnet);
        prefabs.Add(Item("Sprint", Tag.Sprint));
        prefabs.Add(Item("Fuel", Tag.Fuel));
        foreach (MasonryData ore in data.masonryData)
        {
            GameObject masonry = Item("Masonry" + ore.ID, Tag.Masonry);
            masonry.layer = 9;
            Masonry script = masonry.AddComponent<Masonry>();
            script.ID = ore.ID;
            script.BuyPrice = ore.BuyPrice;
            Make("icon", masonry).GetComponent<Image>().sprite = new Sprite { name = ore.Name };
            prefabs.Add(masonry);
        }
        return prefabs.Select(Host.Prefab).ToArray();
    }

    static GameObject Item(string name, string tag)
    {
        GameObject item = Make(name, null, tag: tag);
        Box(item, 80);
        return item;
    }

    static IEnumerable<GameObject> Live(GameObject go)
    {
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            foreach (GameObject child in Live(go.transform.GetChild(i).gameObject))
            {
                yield return child;
            }
        }
    }

    public static GameObject Named(string name) => Live(GameObject.Find("Canvas")).FirstOrDefault(g => g.name == name);

    /// <summary>
    /// Runs one typed command; returns false on quit.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(arg));
                break;
            case "wait":
                Frames((int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) * 60));
                break;
            case "click":
                Click(arg);
                break;
            case "tap":
                Input.mousePosition = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 960);
                Click("tap");
                break;
            case "show":
                Show(arg);
                break;
            case "pause":
            case "resume":
                Host.Send("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                Host.Send("OnApplicationQuit");
                return false;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }

    /// <summary>
    /// Ignored unless the object is active in the hierarchy and its button interactable, as Unity's
    /// event system does.
    /// </summary>
    static void Click(string name)
    {
        Button button = Named(name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("no button " + name);
        }
        else if (button.gameObject.activeInHierarchy && button.interactable)
        {
            button.onClick.Invoke();
        }
    }

    static void Show(string name)
    {
        if (name != null)
        {
            GameObject go = Named(name);
            Console.WriteLine(go == null ? "no object " + name : $"{go.name}: active {go.activeInHierarchy}, position {go.transform.position}, " +
                $"sprite {go.GetComponent<Image>()?.sprite?.name}, text {go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>()?.text}");
            return;
        }
        foreach (GameObject go in Live(GameObject.Find("Canvas")).Where(g => g.activeInHierarchy))
        {
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>()?.text;
            if (go.GetComponent<Text>() != null || go.GetComponent<TextMeshProUGUI>() != null)
            {
                Console.WriteLine(go.name + ": " + text);
            }
        }
    }
}
