/*
 * Shows the end-of-run harvest and its rewards. HarvestShow resets the auto and big-level flags,
 * sets the resource counts back to 3 and 5, and spreads half a second across the held resources.
 * ResShow then spawns a pooled tile per resource and adds price times count to a running total. It
 * also queues any resource whose ID is not yet in HoldID. NewMasonry shows each queued mineral in
 * a panel and pays ten times its price into DigData.HoldMoney. After that it opens the reward
 * panel, starts terrain generation and calls Pointer.OverPepole.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndGame : MonoSingleton<EndGame>
{
    /// <summary>
    /// An ID is added the first time it shows up in a harvest. While it stays here, that mineral
    /// earns no new-mineral reward again.
    /// </summary>
    public List<int> HoldID = new List<int>();
    /// <summary>
    /// NewSprite and NewID are parallel queues: index 0 is shown next, and both lose index 0
    /// together.
    /// </summary>
    private List<Sprite> NewSprite = new List<Sprite>();
    private List<int> NewID = new List<int>();
    public GameObject newPanel;
    public GameObject newbg;
    public TextMeshProUGUI rewardMoneyText;
    public Image newMasonryImg;
    public TextMeshProUGUI newMasonryText;
    public Transform rewardAddMoneyPos;
    public TextMeshProUGUI youCollect;
    public Transform HarvestParent;
    public TextMeshProUGUI allMoneyText;
    private WaitForSeconds wait;
    private int holdMoney;
    public void HarvestShow()
    {
        MonoSingleton<BigShut>.Instance.isBall = false;
        MonoSingleton<BigShut>.Instance.bigBG.SetActive(false);
        Auto.isAuto = false;
        DigData.isFullPercentage = false;
        MonoSingleton<Auto>.Instance.autoBut.SetActive(true);
        MonoSingleton<DigData>.Instance.StepGrade = MonoSingleton<DigData>.Instance.StepGrade;
        DigData.minResCount = 3;
        DigData.maxResCount = 5;
        holdMoney = 0;
        // The interval per resource keeps the whole list near 0.5 s, e.g. 4 kinds wait 0.125 s
        // each. An empty dictionary gives infinity here, but ResShow then never waits on it.
        float time = .5f / MonoSingleton<DigData>.Instance.holdResNumDic.Count;
        wait = new WaitForSeconds(time);
        StartCoroutine(ResShow());
    }

    private IEnumerator ResShow()
    {
        allMoneyText.gameObject.SetActive(true);
        foreach (var item in MonoSingleton<DigData>.Instance.holdResNumDic)
        {
            GameObject go = MonoSingleton<ObjectPool>.Instance.Spawn("Harvest", HarvestParent);
            go.transform.localScale = Vector3.one;
            // masonryData is indexed by the resource ID, so every held ID must be a valid list
            // index. Child 1 shows the unit price now, and child 2 shows the count after the wait.
            go.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "$" + MonoSingleton<DataManger>.Instance.masonryData[item.Key].BuyPrice;
            go.GetComponent<Image>().sprite = MonoSingleton<DigData>.Instance.holdResSpriteDic[item.Key];
            GameObject addMoney = MonoSingleton<ObjectPool>.Instance.Spawn("RewardAddMoney", rewardAddMoneyPos);
            addMoney.transform.position = rewardAddMoneyPos.position;
            addMoney.GetComponent<TextMeshProUGUI>().text = "+$" + (MonoSingleton<DataManger>.Instance.masonryData[item.Key].BuyPrice * item.Value);
            // The total runs across resources, e.g. price 5 with count 3, then price 2 with count
            // 4, shows $15 and then $23.
            holdMoney += MonoSingleton<DataManger>.Instance.masonryData[item.Key].BuyPrice * item.Value;
            allMoneyText.text = "$" + holdMoney;
            yield return wait;
            go.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "x " + item.Value;
            if (!HoldID.Contains(item.Key))
            {
                HoldID.Add(item.Key);
                NewID.Add(item.Key);
                NewSprite.Add(MonoSingleton<DigData>.Instance.holdResSpriteDic[item.Key]);
            }
        }
        yield return new WaitForSeconds(0.2f);
        youCollect.gameObject.SetActive(true);
        youCollect.text = allMoneyText.text;
        yield return new WaitForSeconds(0.5f);
        allMoneyText.gameObject.SetActive(false);
        youCollect.gameObject.SetActive(false);
        StartCoroutine(NewMasonry());
    }

    private IEnumerator NewMasonry()
    {
        // i equals 1 only on the first pass, so only the first new mineral opens the panel with a
        // grow animation. Later minerals swap image and text in the open panel.
        int i = 0;
        while (NewID.Count > 0)
        {
            newMasonryImg.sprite = NewSprite[0];
            // The reward is ten times the mineral's price and is added to HoldMoney when that
            // mineral is shown.
            int money = MonoSingleton<DataManger>.Instance.masonryData[NewID[0]].BuyPrice * 10;
            rewardMoneyText.text = "$" + money;
            newMasonryText.text = MonoSingleton<DataManger>.Instance.masonryData[NewID[0]].Name;
            MonoSingleton<DigData>.Instance.HoldMoney += money;
            i++;
            if (i == 1)
            {
                newbg.SetActive(true);
                newPanel.SetActive(true);
                // The scale grows in 0.05 steps to about 1.1, then shrinks in 0.02 steps until it
                // is at or just below 1, giving a short overshoot.
                float o = 0;
                while (o < 1.1f)
                {
                    o += 0.05f;
                    newPanel.transform.localScale = Vector3.one * o;
                    yield return null;
                }
                while (o > 1)
                {
                    o -= 0.02f;
                    newPanel.transform.localScale = Vector3.one * o;
                    yield return null;
                }
            }
            yield return new WaitForSeconds(1f);
            NewID.RemoveAt(0);
            NewSprite.RemoveAt(0);
        }
        newbg.SetActive(false);
        newPanel.SetActive(false);
        // The reward panel coroutine runs on its own; terrain generation and the pointer start in
        // this same frame.
        StartCoroutine(rewardUIPanel());

        TerrainMono.StartBrithTerrain();
        MonoSingleton<Pointer>.Instance.isSpeed = true;
        MonoSingleton<Pointer>.Instance.OverPepole();
    }
    /// <summary>
    /// Plays the result sound, then gives Player's reward panel the same grow-then-settle scaling
    /// as the new-mineral panel.
    /// </summary>
    private IEnumerator rewardUIPanel()
    {
        MonoSingleton<Sound>.Instance.playEffect("结算Result");
        MonoSingleton<Player>.Instance.rewardUIPanel.SetActive(true);
        float x = 0;
        while (x < 1.1f)
        {
            x += 0.05f;
            MonoSingleton<Player>.Instance.rewardUIPanel.transform.localScale = Vector3.one * x;
            yield return null;
        }
        while (x > 1)
        {
            x -= 0.02f;
            MonoSingleton<Player>.Instance.rewardUIPanel.transform.localScale = Vector3.one * x;
            yield return null;
        }
    }
}
