/*
 * Keeps the three upgrade prices, writing each one into its label as "$ n" when it is set, and
 * handles the upgrade and collect-money buttons. Each upgrade button plays a click, refuses when
 * DigData money is below the price, and otherwise raises the grade before taking the cost. The
 * collect button pays out held money times a multiplier, then clears held money and the run's
 * length.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ButManager : MonoSingleton<ButManager>
{

    public TextMeshProUGUI lengthCostText;
    public TextMeshProUGUI setpCostText;
    public TextMeshProUGUI offlineCostText;

    int setpCost;
    int lengthCost;

    int offlineCost;

    /// <summary>
    /// The label is refreshed only through the setter, not the field, so setpCostText must be
    /// assigned before any set.
    /// </summary>
    public int SetpCost
    {
        get 
        { 
            return setpCost; 
        }
        set 
        { 
            setpCost = value;
            setpCostText.text = "$ " + setpCost;

        }
    }


    public int LengthCost
    {
        get { return lengthCost; }
        set
        {
            lengthCost = value;
            lengthCostText.text = "$ " + lengthCost;

        }
    }

    public int OfflineCost
    {
        get { return offlineCost; }
        set
        {
            offlineCost = value;
            offlineCostText.text = "$ " + offlineCost;

        }
    }

    public GameObject gameNewShut;

    private void Start()
    {
        
    }
    public void LvStepOclick()
    {
        MonoSingleton<Sound>.Instance.playEffect("按钮Buttom");
        // Each upgrade is refused when money is short.
        if (MonoSingleton<DigData>.Instance.Money < SetpCost)
        {
            return;
        }
        // The price is copied before StepGrade changes. The amount charged is therefore the one
        // compared against Money, even if the grade change updates SetpCost.
        int cost =SetpCost;
        MonoSingleton<DigData>.Instance.StepGrade++;
        MonoSingleton<DigData>.Instance.Money -= cost;
        
    }

    public void LvLengthOclick()
    {
        MonoSingleton<Sound>.Instance.playEffect("按钮Buttom");
        if (MonoSingleton<DigData>.Instance.Money < LengthCost)
        {
            return;
        }
        int cost = LengthCost;
        MonoSingleton<DigData>.Instance.LengthGrade++;
        MonoSingleton<DigData>.Instance.Money -= cost;
    }

    public void LvOfflineOclick()
    {
        MonoSingleton<Sound>.Instance.playEffect("按钮Buttom");
        // Offline upgrades stop at grade 87. This cap is checked before money.
        if (MonoSingleton<DigData>.Instance.OfflineGrade >= 87)
       {
            return;
        }
        if (MonoSingleton<DigData>.Instance.Money < OfflineCost)
        {
            return;
        }
        int cost = OfflineCost;
        MonoSingleton<DigData>.Instance.OfflineGrade++;
        MonoSingleton<DigData>.Instance.Money -= cost;
    }

    public void AddMoneyOclick(int i)
    {
        MonoSingleton<Sound>.Instance.playEffect("按钮Buttom");
        if (MonoSingleton<DigData>.Instance.isPass)
        {
            gameNewShut.SetActive(true);
            MonoSingleton<DigData>.Instance.isPass = false;
        }
        // Example: HoldMoney 300 with i = 2 adds 600. HoldMoney is read here and zeroed only
        // afterwards.
        MonoSingleton<DigData>.Instance.AddMoney(MonoSingleton<DigData>.Instance.HoldMoney * i);
        MonoSingleton<Player>.Instance.harvestPanel.SetActive(false);
        MonoSingleton<DigData>.Instance.HoldMoney = 0;
       
        MonoSingleton<Player>.Instance.Length = 0;
        MonoSingleton<DigData>.Instance.NowLength = 0;


        MonoSingleton<DigData>.Instance.offlinePanel.SetActive(false);
    }
}
