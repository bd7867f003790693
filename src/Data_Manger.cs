/*
 * Holds lookup tables filled in the inspector for upgrade levels, big levels and minerals. At
 * Start it also parses the Data/MasonryLaw text asset into birth, a list of int arrays. Slot 0 of
 * birth is a null placeholder, so the first data row after the header lands at index 1. The three
 * serializable classes are plain records, each with a public constructor and a private
 * parameterless one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据管理类
/// </summary>
public class DataManger : MonoSingleton<DataManger>
{
    [Tooltip("还原数据时的初始金币")]
    public int testMoney;

    [Tooltip("升级的数据")]
    public List<DataObject> dataObject = new List<DataObject>();

    [Tooltip("大关的数据")]
    public List<DataBigShut> dataBigShut = new List<DataBigShut>();

    [Tooltip("矿物数据")]
    public List<MasonryData> masonryData = new List<MasonryData>();

    /// <summary>
    /// Index 0 is null; entries from index 1 on come from the file's data rows in order.
    /// </summary>
    public List<int[]> birth=new List<int[]>();

    private void Start()
    {
        birth.Clear();
        birth.Add(null);
        var textAsset = Resources.Load("Data/MasonryLaw", typeof(TextAsset)) as TextAsset;
        string[] b;
        string str = textAsset.text;
        // Lines are split on '\r' only. Starting at 1 skips the header, and stopping before the
        // last piece drops what follows the final '\r'. With "\r\n" endings every later line keeps
        // a leading '\n' in column 0, which is never parsed.
        string[] lineText = str.Split('\r');
        for (int i = 1; i < lineText.Length - 1; i++)
        {
            b = lineText[i].Split(',');
            // Column 1 holds the count. Columns 2 to count+1 each lose their first character
            // before parsing, e.g. the row "r,2,#5,#7" gives {5, 7}.
            int num = int.Parse(b[1]);
            int[] p = new int[num];
            for (int j = 0; j < num; j++)
            {
                p[j] = int.Parse(b[j + 2].Substring(1));
            }
            birth.Add(p);
        }
    }

}
/// <summary>
/// 升级数据类
/// </summary>
[System.Serializable]
public class DataObject
{
    [Tooltip("升级等级")]
    public int grade;
    [Tooltip("等级对应的助力高度")]
    public int length;
    [Tooltip("等级对应需要的消费")]
    public int cost;
    [Tooltip("等级对应挖的次数")]
    public int digNumber;
    [Tooltip("等级对应离线收益")]
    public float offline;

    public DataObject(int grade, int length, int cost,int digNumber,float offline)
    {
        this.grade = grade;
        this.length = length;
        this.cost = cost;
        this.digNumber = digNumber;
        this.offline= offline;
    }
    DataObject() { }
}
/// <summary>
/// 大关数据类
/// </summary>
[System.Serializable]
public class DataBigShut
{
    [Tooltip("过关高度")]
    public int victoryLength;
    [Tooltip("最大助力高度")]
    public int maxLvLength;

    public DataBigShut(int victoryLength,int maxLvLength)
    {
        this.victoryLength = victoryLength;
        this.maxLvLength = maxLvLength;
    }
    DataBigShut() { }
}
/// <summary>
/// 矿物数据类
/// </summary>
[System.Serializable]
public class MasonryData
{
    [Tooltip("矿物ID")]
    public int ID;
    [Tooltip("矿物名字")]
    public string Name;
    [Tooltip("矿物价格")]
    public int BuyPrice;

    public MasonryData(int id,string name,int buyPrice)
    {
        ID = id;
        Name = name;
        BuyPrice = buyPrice;
    }
    MasonryData() { }
}
