/*
 * Holds the digging game's central state and drives its UI: upgrade grades, money, depth progress,
 * the bonus percentage meter, stage checkpoints and offline earnings. The work happens in property
 * setters, and each write refreshes texts, sliders and button states, so assigning a property its
 * own value re-runs those updates. Grade setters read stats and costs from
 * DataManger.dataObject[grade] and stage limits from dataBigShut[BigCheckpoint - 1], so
 * BigCheckpoint must be set first. Start adapts the layout and calls Init, which loads the save
 * and may offer offline earnings. SaveData writes the fields back on pause and quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.IO;

/// <summary>
/// 挖掘机数据
/// </summary>
public class DigData : MonoSingleton<DigData>
{
    #region 百分比相关参数
    public float selfAdaption;
    public float selfAdaption2;
    [Tooltip("开始界面UI")]
    public GameObject startUI;
    [Tooltip("场景界面UI")]
    public GameObject scenesUI;
    public static DigState _digState;
    /// <summary>
    /// Set by Percentage once the meter reaches 100 and not cleared anywhere in this class.
    /// </summary>
    public static bool isFullPercentage;
    public PepoleState pepoleState;
    [Tooltip("百分比增长的图片")]
    public Image percentageImage;
    [Tooltip("百分比整体GameObject")]
    public GameObject percentageGame;
    [Tooltip("百分比对应的位置")]
    public TextMeshProUGUI percentageText;
    /// <summary>
    /// Meter value from 0 to 100 that is shown as text and as image fill; percentage holds the
    /// pending increment.
    /// </summary>
    public float percentageValue;
    public GameObject doubleEarnimg;
    private float percentage;
    private WaitForSeconds wait;
    #endregion

    #region 进度条相关参数
    public Slider lengthSlider1;
    public Slider lengthSlider2;
    public TextMeshProUGUI passText;
    public TextMeshProUGUI nowText;
    private int nowLength;
    private int passLength;
    public GameObject lastLengthGame;
    public GameObject tempGame;
    private int lastLength;
    public TextMeshProUGUI lastLengthText;
    public TextMeshProUGUI pastLengthText;
    #endregion

    #region 底部按键参数
    public Button butLength;
    public Button butStep;
    public Button butOffline;
    public TextMeshProUGUI butStepNumText;
    public TextMeshProUGUI butLengthText;
    public TextMeshProUGUI butOfflineText;
    public Text chineseButStepNumText;
    public Text chineseButLengthText;
    public Text chineseButOfflineText;
    #endregion

    #region 三种挖掘机等级,数量最大值,离线金币参数
    private int lengthGrade;
    private int stepGrade;
    private int offlineGrade;
    private int length;
    private int maxStep;
    private float offline;
    #endregion

    #region 石头次数和金币
    private int stepNumber;
    private int money;
    private int holdMoney;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI moneyText1;
    public TextMeshProUGUI[] settleText;
    [Tooltip("等级1-7所增加的高度的比例")]
    public float[] assistanceLength = { 0.1f, 0.15f, 0.2f, 0.25f, 0.3f, 0.4f, 0.5f };
    [Tooltip("等级1-7所增加的百分比")]
    public int[] assistancePrcentage = { 10, 10, 10, 10, 15, 15, 20 };
    #endregion

    #region 三种挖掘机等级隐藏按钮显示出来的角标
    public GameObject lengthCornerMarker;
    public GameObject stepCornerMarker;
    public GameObject offlineCornerMarker;
    #endregion

    #region 三种挖掘机的等级
    public TextMeshProUGUI lengthLVNum;
    public TextMeshProUGUI stepLVNum;
    public TextMeshProUGUI offlineLVNum;
    #endregion
    #region 通关相关参数
    private int bigCheckpoint = 1;
    public Image bgBig;
    public Sprite[] bgSprite;
    public bool isPass;
    public GameObject setBut;
    private string timeStrLater;
    public GameObject offlinePanel;
    public TextMeshProUGUI offlineMoneyText;
    public TextMeshProUGUI collectText;
    public TextMeshProUGUI douleText;
    private int offlineMoney;
    private bool isPause;
    #endregion

    public Dictionary<int, int> holdResNumDic = new Dictionary<int, int>();
    public Dictionary<int, Sprite> holdResSpriteDic = new Dictionary<int, Sprite>();

    private string path = "Assets/Data/Save.text";
    private string pathHold = "Assets/Data/Hold.text";

    private void Start()
    {
        selfAdaption = GameObject.Find("Canvas").transform.localScale.x;
        // 0.5625 is 9/16, so a 1080x1920 screen gives 1, while a 1080x2340 screen gives 0.5625 /
        // 0.4615 ≈ 1.22.
        selfAdaption2 = 0.5625f/(Screen.width/(Screen.height *1f));
        // The new x is x * (2 - selfAdaption2), so at 1.22 the button sits at 0.78 of its x,
        // nearer the centre on taller screens.
        setBut.transform.localPosition = new Vector3( setBut.transform.localPosition.x+ setBut.transform.localPosition.x* (1f-selfAdaption2), setBut.transform.localPosition.y, 0);
        Init();
    }
    #region 百分比相关参数
    /// <summary>
    /// Static range values that Percentage raises from 3 and 5 to 6 and 10 when the meter fills.
    /// </summary>
    public static int minResCount=3;
    public static int maxResCount=5;
    public float Percentage
    {
        get { return percentage; }
        set
        {
            percentage = value;
            percentageGame.gameObject.SetActive(true);
            // Clamps the increment so the meter never passes 100: at percentageValue 95, adding 10
            // becomes 5 and switches on the full-meter mode.
            if (percentageValue + percentage >= 100)
            {
                percentage = 100 - percentageValue;
                minResCount = 6;
                maxResCount = 10;
                isFullPercentage = true;
                doubleEarnimg.SetActive(true);
            }
            percentageText.text = percentageValue + "%";
            percentageImage.fillAmount = percentageValue * 0.01f;
            // Each step waits 0.3 / percentage seconds, so the whole count-up takes about 0.3 s
            // (10 steps of 0.03 s). If clamping leaves 0, the result is infinite, but the count
            // loop then never yields it.
            wait = new WaitForSeconds(0.3f / percentage);
            StartCoroutine(AddPercentage(percentage));
        }
    }

    IEnumerator AddPercentage(float percentage)
    {
        float i = 0;
        // Pop effect: the scale grows by 0.05 per frame until it passes 1.1, then shrinks by 0.02
        // per frame until it is at or below 1.0.
        while (i < 1.1f)
        {
            i += 0.05f;
            percentageGame.transform.localScale = Vector3.one * i;
            yield return null;
        }
        while (i > 1.0f)
        {
            i -= 0.02f;
            percentageGame.transform.localScale = Vector3.one * i;
            yield return null;
        }
        i = 0;
        // Adds one point per step, so an increment of 10 takes 10 steps and 10 waits.
        while (i < percentage)
        {
            i++;
            percentageValue++;
            percentageText.text = percentageValue + "%";
            percentageImage.fillAmount = percentageValue * 0.01f;
            yield return wait;
        }
        yield return new WaitForSeconds(0.2f);

        // Once the meter is nearly full it restarts from 0 after the animation. The raised counts
        // and isFullPercentage stay as they are.
        if(percentageValue>=99)
        {
            percentageValue = 0;
        }
        percentageGame.gameObject.SetActive(false);
    }
    #endregion
    #region 进度条相关参数
    public int LastLength
    {
        get { return lastLength; }
        set
        {
            lastLength = value;
            // Zero or less hides the marker. A positive length also moves NowLength there and puts
            // the marker at tempGame's position.
            if (lastLength <= 0)
            {
                lastLengthGame.SetActive(false);
            }
            else
            {
                lastLengthGame.SetActive(true);
                lastLengthText.text = lastLength + " km";
                NowLength = lastLength;
                lastLengthGame.transform.localPosition = tempGame.transform.localPosition;
            }

        }
    }
    public int NowLength
    {
        get { return nowLength; }
        set
        {
            nowLength = value;
            // lengthSlider2 jumps straight to the new value. lengthSlider1 also jumps while
            // Player.isDown, and otherwise eases to it.
            lengthSlider2.value = nowLength;
            if (!MonoSingleton<Player>.Instance.isDown)
            {
                StartCoroutine(LengthSlider());
            }
            else
            {
                lengthSlider1.value = nowLength;
            }
            nowText.text = nowLength + "km";
        }
    }

    IEnumerator LengthSlider()
    {
        int i = 0;
        while (i < 20)
        {
            i++;
            // Each frame closes 1/(21 - i) of the remaining gap, which makes equal steps of a
            // twentieth: moving from 0 to 100 adds 5 per frame. The last frame divides by 1 and
            // lands exactly.
            lengthSlider1.value += (nowLength - lengthSlider1.value) / (21 - i);
            yield return null;
        }
    }
    public int PassLength
    {
        get { return passLength; }
        set
        {
            passLength = value;
            // Both sliders share this maximum, and both texts show it.
            lengthSlider1.maxValue = lengthSlider2.maxValue = passLength;
            passText.text = pastLengthText.text = passLength + "km";
        }
    }
    #endregion
    #region 底部按键参数
    public int LengthGrade
    {
        set
        {
            lengthGrade = value;
            // Cost rises by 10% per checkpoint after the first, truncated: a base cost of 200 at
            // checkpoint 3 becomes (int)(200 * 1.2) = 240.
            MonoSingleton<ButManager>.Instance.LengthCost = (int)(MonoSingleton<DataManger>.Instance.dataObject[lengthGrade].cost*(1+0.1f*(BigCheckpoint-1)));
            Length = MonoSingleton<DataManger>.Instance.dataObject[lengthGrade].length;
        }
        get { return lengthGrade; }
    }

    public int StepGrade
    {
        set
        {
            stepGrade = value;
            MaxStep = MonoSingleton<DataManger>.Instance.dataObject[stepGrade].digNumber;
            MonoSingleton<ButManager>.Instance.SetpCost = (int)(MonoSingleton<DataManger>.Instance.dataObject[stepGrade].cost * (1 + 0.1f * (BigCheckpoint - 1)));
        }
        get { return stepGrade; }
    }
    public int OfflineGrade
    {
        set
        {
            offlineGrade = value;
            Offline = MonoSingleton<DataManger>.Instance.dataObject[offlineGrade].offline;
            MonoSingleton<ButManager>.Instance.OfflineCost = (int)(MonoSingleton<DataManger>.Instance.dataObject[offlineGrade].cost * (1 + 0.1f * (BigCheckpoint - 1)));
        }
        get { return offlineGrade; }
    }

    public int MaxStep
    {
        get { return maxStep; }
        set
        {
            maxStep = value;
            butStepNumText.text = maxStep + "";
        }
    }
    public int StepNumber
    {
        get { return stepNumber; }
        set
        {
            stepNumber = value;
            MonoSingleton<Player>.Instance.textStep.text = stepNumber + "/" + MaxStep;
        }
    }
    public float Offline
    {
        get { return offline; }
        set
        {
            offline = value;
            butOfflineText.text = "$"+offline;
        }
    }
    public int Length
    {
        get { return length; }
        set
        {
            length = value;
            // At or past the stage's maxLvLength, the length button is disabled for good, because
            // ButtonIsOclick only re-enables it below that limit.
            if (length >= MonoSingleton<DataManger>.Instance.dataBigShut[BigCheckpoint - 1].maxLvLength)
            {
                butLength.interactable = false;
                lengthCornerMarker.SetActive(butLength.interactable);
                MonoSingleton<ButManager>.Instance.lengthCostText.text = "max Length";
            }
            butLengthText.text = length + "km";
        }
    }
    public void AddMoney(int money1)
    {
        StartCoroutine(AddMoneyItor(money1));
        // Also resets PassLength to the current stage's victoryLength.
        PassLength = MonoSingleton<DataManger>.Instance.dataBigShut[BigCheckpoint-1].victoryLength;
    }

    IEnumerator AddMoneyItor(int money1)
    {

        int tempAddMoney = money1;
        // Small amounts tick up one coin per frame. Larger ones move in 25 steps of money1 / 25:
        // for 110 that is 4 per frame over 28 frames, giving 112, and the final line takes back
        // the extra 2.
        if (money1 < 50)
        {
            while (tempAddMoney > 0)
            {
                MonoSingleton<Sound>.Instance.playEffect("Coins");
                tempAddMoney--;
                Money++;
                yield return null;
            }
        }
        else
        {
            while (tempAddMoney > 0)
            {
                MonoSingleton<Sound>.Instance.playEffect("Coins");
                tempAddMoney -= money1 / 25;
                Money += money1 / 25;
                yield return null;
            }
            // The steps of money1 / 25 can add more than money1; tempAddMoney is then below 0 and
            // takes the extra back.
            Money += tempAddMoney;
        }
    }
    public int Money
    {
        get
        {
            return money;
        }
        set
        {
            // Every change refreshes the money text and re-checks which upgrades are affordable.
            money = value;
            moneyText.text = "$" + money;
            ButtonIsOclick(money);
        }
    }

    public void ButtonIsOclick(int money)
    {
        if (length < MonoSingleton<DataManger>.Instance.dataBigShut[BigCheckpoint - 1].maxLvLength)
        {
            // A button enables only when money is strictly greater than its cost, so having
            // exactly the cost is not enough.
            butLength.interactable = money>MonoSingleton<ButManager>.Instance.LengthCost;
            lengthCornerMarker.SetActive(butLength.interactable);
        }
        butStep.interactable = money > MonoSingleton<ButManager>.Instance.SetpCost;
        stepCornerMarker.SetActive(butStep.interactable);
        butOffline.interactable = money > MonoSingleton<ButManager>.Instance.OfflineCost;
        offlineCornerMarker.SetActive(butOffline.interactable);

        int tempMoney = money;
        int temp = 0;
        // Counts how many grades in a row from the current one the money covers. Each cost is
        // subtracted until the money is zero or less, and the temp-- below drops the grade that
        // went over. With 300 money and costs 100, 150, 200, temp reaches 3 and the label shows 2.
        while (tempMoney > 0 && LengthGrade + temp < MonoSingleton<DataManger>.Instance.dataObject.Count)
        {
            // The loop reads ahead until the money or dataObject runs out.
            tempMoney -= MonoSingleton<DataManger>.Instance.dataObject[LengthGrade + temp].cost;
            if (MonoSingleton<DataManger>.Instance.dataObject[LengthGrade + temp].length > MonoSingleton<DataManger>.Instance.dataBigShut[BigCheckpoint - 1].maxLvLength)
            {
                // A grade whose length exceeds the stage limit ends the count without being added.
                break;
            }
            temp++;

        }
        temp--;
        // A count of 0 or 1 leaves the label unchanged.
        if (temp > 0)
        {
            lengthLVNum.text = temp + "";
        }
        temp = 0;
        tempMoney = money;
        while (tempMoney > 0 && StepGrade + temp < MonoSingleton<DataManger>.Instance.dataObject.Count)
        {
            tempMoney -= MonoSingleton<DataManger>.Instance.dataObject[StepGrade + temp].cost;
            temp++;
        }
        temp--;
        if (temp > 0)
        {
            stepLVNum.text = temp + "";
        }
        temp = 0;
        tempMoney = money;
        while (tempMoney > 0 && OfflineGrade + temp < MonoSingleton<DataManger>.Instance.dataObject.Count)
        {
            tempMoney -= MonoSingleton<DataManger>.Instance.dataObject[OfflineGrade + temp].cost;
            temp++;
        }
        temp--;
        if (temp > 0)
        {
            offlineLVNum.text = temp + "";
        }
    }

    public int HoldMoney
    {
        get
        {
            return holdMoney;
        }
        set
        {
            holdMoney = value;
            // The collect texts show the single and the doubled amount: 50 shows as "$ 50" and "$
            // 100".
            moneyText1.text = settleText[0].text = "$ " + holdMoney;
            settleText[1].text = "$ " + holdMoney * 2;
        }
    }
    #endregion
    #region 通关相关参数
    public int BigCheckpoint
    {
        set
        {
            // Stages are 1-based, so bigCheckpoint - 1 indexes dataBigShut and bgSprite. The
            // setter also refreshes PassLength and tells BigShut to change its images.
            bigCheckpoint = value;
            PassLength= MonoSingleton<DataManger>.Instance.dataBigShut[bigCheckpoint - 1].victoryLength;
            bgBig.sprite = bgSprite[bigCheckpoint - 1];
            MonoSingleton<BigShut>.Instance.PassChangeImage(bigCheckpoint);
        }
        get
        {
            return bigCheckpoint;
        }
    }



    public void PassBugShut()
    {
        BigCheckpoint++;
        // Replaces the PassLength the setter just set with the finished stage's victoryLength,
        // from index BigCheckpoint - 2.
        PassLength = MonoSingleton<DataManger>.Instance.dataBigShut[BigCheckpoint - 2].victoryLength;
        LengthGrade = 1;
        // Keeps the offline grade but re-assigns it so its cost is recomputed with the new
        // checkpoint's 10% step. Money = Money then re-checks the buttons against the new costs.
        OfflineGrade = OfflineGrade;
        StepGrade = 1;
        Money = Money;
    }
    #endregion
    #region 保存数据

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 初始化设置
    /// </summary>
    public void Init()
    {
        ReadData();
        // ReadData defaults timeStrLater to string.Empty when no time was saved, so only a
        // returning player gets offline earnings.
        if (timeStrLater != string.Empty)
        {
            OffineFunc();
        }
    }

    /// <summary>
    /// 离线收益
    /// </summary>
    public void OffineFunc()
    {
        int time = TimeQuit();
        // Earnings are minutes away times the Offline rate: 90 minutes at 2.5 gives 225, with 450
        // shown as the doubled option.
        if (time >= 1)
        {
            offlineMoney = (int)(time * Offline);
            offlinePanel.SetActive(true);
            offlineMoneyText.text = collectText.text = "$" + offlineMoney;
            douleText.text = "$" + offlineMoney * 2;
            HoldMoney = offlineMoney;
        }
    }
    /// <summary>
    /// 计算离线时间
    /// </summary>
    public int TimeQuit()
    {
        DateTime TimeNow = System.DateTime.Now;
        // Parses the text that SaveData wrote with DateTime.Now.ToString(), using the current
        // culture.
        DateTime TimeSave = Convert.ToDateTime(timeStrLater);
        TimeSpan Subtime = TimeNow - TimeSave;
        // Whole minutes from the span's parts: 1 day, 2 h and 5 min gives 5 + 26 * 60 = 1565,
        // which is capped at 1440 (24 h). A clock set back gives a negative span, which OffineFunc
        // ignores.
        int Addtime = Subtime.Minutes + (Subtime.Days * 24 + Subtime.Hours) * 60;
        Addtime = Addtime > 1440 ? 1440 : Addtime;
        return Addtime;
    }

    private void OnApplicationPause(bool paused)
    {
        // Saves on pause as well as on quit.
        if (paused)
        {
            isPause = true;
            SaveData();
        }
        else
        {
            if (isPause)
            {
                print("切进去广告计算");
            }
        }
    }
    private void OnApplicationQuit()
    {
        SaveData();
    }

    private void SaveData()
    {
        // Points both paths at persistentDataPath, replacing the field defaults.
        path = Application.persistentDataPath + "/Save.text";
        pathHold = Application.persistentDataPath + "/Hold.text";

        PlayerPrefs.SetString("Time", DateTime.Now.ToString());

        StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.UTF8);
        // Field order is LengthGrade, StepGrade, OfflineGrade, BigCheckpoint, Money,
        // percentageValue, LastLength. ReadData parses by these indexes 0 to 6.
        string str = LengthGrade + "," + StepGrade + ","
            + OfflineGrade + "," + BigCheckpoint + "," +Money+"," + percentageValue + ","+ LastLength;
        sw.Write(str);
        sw.Close();

        StreamWriter sw1 = new StreamWriter(pathHold, false, System.Text.Encoding.UTF8);
        string str1 = null;
        // Every id is followed by a comma, leaving a trailing empty entry that ReadData skips. An
        // empty list writes nothing, which reads back as a single empty entry.
        for (int i = 0; i < MonoSingleton<EndGame>.Instance.HoldID.Count; i++)
        {
            str1 += MonoSingleton<EndGame>.Instance.HoldID[i]+",";
        }
        sw1.Write(str1);
        sw1.Close();

        PlayerPrefs.SetInt("IsEffect", MonoSingleton<Sound>.Instance.IsEffect);
        PlayerPrefs.SetInt("IsBGSound", MonoSingleton<Sound>.Instance.IsBGSound);


    }
    private void ReadData()
    {
        path = Application.persistentDataPath + "/Save.text";
        pathHold = Application.persistentDataPath + "/Hold.text";
        if (File.Exists(path))
        {
            string[] str;
            using (StreamReader sr = new StreamReader(path))
            {
                string s = sr.ReadToEnd();
                str = s.Split(',');
                sr.Close();
            }
            // BigCheckpoint goes first because the grade setters need it for costs and length
            // limits. Money comes after the grades, so the button check sees the loaded costs.
            BigCheckpoint = int.Parse(str[3]);
            LengthGrade = int.Parse(str[0]);
            StepGrade = int.Parse(str[1]);
            OfflineGrade = int.Parse(str[2]);
            timeStrLater = PlayerPrefs.GetString("Time", string.Empty);
            Money = int.Parse(str[4]);
            percentageValue = int.Parse(str[5]);
            LastLength = int.Parse(str[6]);
        }
        else
        {
            // A new game starts at checkpoint 1 with every grade at 1 and 300 money.
            BigCheckpoint = 1;
            LengthGrade = 1;
            StepGrade = 1;
            OfflineGrade = 1;
            percentageValue = 0;
            timeStrLater = PlayerPrefs.GetString("Time", string.Empty);
            Money = 300;
            LastLength = 0;
        }
        if (File.Exists(pathHold))
        {
            string[] str;
            using (StreamReader sr = new StreamReader(pathHold))
            {
                string s = sr.ReadToEnd();
                str = s.Split(',');
                sr.Close();
            }
            for(int i=0;i<str.Length-1;i++)
            {
                // Appends to HoldID without clearing it first.
                MonoSingleton<EndGame>.Instance.HoldID.Add(int.Parse(str[i]));
            }
        }
        // Both sound settings default to 1 when no value is stored.
        MonoSingleton<Sound>.Instance.IsEffect = PlayerPrefs.GetInt("IsEffect",1);
        MonoSingleton<Sound>.Instance.IsBGSound = PlayerPrefs.GetInt("IsBGSound",1);

    }

    #endregion

}
