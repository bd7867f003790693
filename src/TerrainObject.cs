/*
 * A pooled map tile whose first 25 children form a fixed 5-by-5 cell grid, onto which it scatters
 * pooled pickups and bricks each time it is spawned. OnSpawn clears the occupied-cell list, resets
 * the transform and draws a target count, then a coroutine fills cells row by row, using
 * JudgeAccord for spacing and JudgeIndex for brick type, and starts again while the count is
 * short. OnUnSpawn resets the base cells, returns the children beyond the first 25 to ObjectPool
 * and removes the tile's key from TerrainMono.TerrainV2. listFloor holds the filled cells as
 * (column, row) and carries over between fill passes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 现实世界UI树，用于对象池对某个物体回收
/// </summary>
///
public class TerrainObject : ReusableObject//物体类，继承可复用物体类
{
    /// <summary>
    /// Grid column and row set by TerrainMono.StartBrithTerrain; they form this tile's TerrainV2
    /// key and feed the distance sum in JudgeIndex.
    /// </summary>
    public int x;
    public int y;
    public int childCount;
    private Image selfImage;
    //存储地块二维坐标
    public List<Vector2Int> listFloor = new List<Vector2Int>();
    //当前砖块索引是几
    private int masonryIndex = 1;
    private int c;
    private void Awake()
    {
        // 25 matches the 5-by-5 grid scanned in OnSpawnInstance, where the cell at column j, row i
        // is child i * 5 + j.
        childCount = 25; //默认子对象数量
        selfImage = GetComponent<Image>(); //基础地块图片组件
    }
    public override void OnSpawn() //激活方法 需要子物体重新渲染
    {
        // Cleared here and in OnUnSpawn but not in OnSpawnFunc, so a retry pass keeps the cells
        // already filled and adds to them.
        listFloor.Clear();
        //初始化缩放和角度
        transform.localScale = Vector3.one;
        // After these resets, c is drawn with the integer Random.Range, whose upper bound is
        // exclusive, so it runs from minResCount to maxResCount - 1.
        transform.localEulerAngles = Vector3.zero;
        //获取数量
        c = UnityEngine.Random.Range(DigData.minResCount, DigData.maxResCount);
        //激活后添加子物体
        OnSpawnFunc(c);
    }

    /// <summary>
    /// Also the retry entry point: OnSpawnInstance calls it again with the same c when a pass ends
    /// short, starting a new coroutine over the same listFloor.
    /// </summary>
    public void OnSpawnFunc(int c)
    {
        //开始协程实现激活
        StartCoroutine(OnSpawnInstance(c));
    }

    private IEnumerator OnSpawnInstance(int c) ////激活时操作，需要子物体显示并渲染
    {
        // Waits one frame before setting the sprite and reading children. BigCheckpoint is used
        // one-based for bgSprite, so checkpoint 1 takes bgSprite[0], while JudgeIndex indexes
        // birth by BigCheckpoint directly.
        yield return null;
        //赋值图片
        selfImage.sprite = DigData.Instance.bgSprite[DigData.Instance.BigCheckpoint - 1];
        //第一层循环，根据竖边判断
        for (int i = 0; i < 5; i++)
        {
            //第二层循环，根据横边判断
            for (int j = 0; j < 5; j++)
            {
                //根据规则探测是否可以添加
                if (!JudgeAccord(new Vector2Int(j, i)))
                {
                    continue;
                }
                //判断是否为特殊地块 up概率判断
                int type = Random.Range(0, 4);
                // Random.Range(0, 4) yields 0 to 3, so an allowed cell gets an item one time in
                // four; a skipped cell stays open for a later pass.
                if (type == 1)
                {
                    //根据不同地块类型是不同游戏物体，需要用对象池激活
                    GameObject go;
                    // Values 0, 1 and 2 each pick one pickup and 3 to 19 pick a brick, so per
                    // allowed cell a magnet appears with chance 1/4 × 1/20 = 1/80 and a brick with
                    // 17/80.
                    int randomSpecial = Random.Range(0, 20);
                    if (randomSpecial <= 2)
                    {
                        if (randomSpecial == 0) //5%概率磁力
                        {
                            go = ObjectPool.Instance.Spawn("Magnet", this.transform);
                            go.transform.parent = this.transform;
                            // Copies the placement of the base cell under it, e.g. row 2, column 3
                            // is child 13.
                            go.transform.localPosition = this.transform.GetChild(i * 5 + j).localPosition;
                            go.transform.localEulerAngles = this.transform.GetChild(i * 5 + j).localEulerAngles;
                            go.transform.localScale = Vector3.one;
                            listFloor.Add(new Vector2Int(j, i));
                        }
                        else if (randomSpecial == 1) //5%概率加速卡
                        {
                            go = ObjectPool.Instance.Spawn("Sprint", this.transform);
                            go.transform.parent = this.transform;
                            go.transform.localPosition = this.transform.GetChild(i * 5 + j).localPosition;
                            go.transform.localEulerAngles = this.transform.GetChild(i * 5 + j).localEulerAngles;
                            go.transform.localScale = Vector3.one;
                            listFloor.Add(new Vector2Int(j, i));
                        }
                        else  //5%概率油量
                        {
                            go = ObjectPool.Instance.Spawn("Fuel", this.transform);
                            go.transform.parent = this.transform;
                            go.transform.localPosition = this.transform.GetChild(i * 5 + j).localPosition;
                            go.transform.localEulerAngles = this.transform.GetChild(i * 5 + j).localEulerAngles;
                            go.transform.localScale = Vector3.one;
                            listFloor.Add(new Vector2Int(j, i));
                        }
                    }
                    else //85%概率砖块：三种
                    {
                        // JudgeIndex receives (column, row) and its result is appended to the pool
                        // name, so 2 gives "Masonry2".
                        go = ObjectPool.Instance.Spawn("Masonry" + JudgeIndex(j, i), this.transform);
                        go.transform.parent = this.transform;
                        go.transform.localPosition = this.transform.GetChild(i * 5 + j).localPosition;
                        go.transform.localEulerAngles = this.transform.GetChild(i * 5 + j).localEulerAngles;
                        go.transform.localScale = Vector3.one;
                        listFloor.Add(new Vector2Int(j, i));
                    }
                    if (listFloor.Count >= c) //如果地块数量满足 退出
                    {
                        break;
                    }
                }
                if (listFloor.Count >= c) //如果地块数量满足 退出
                {
                    break;
                }
            }
        }
        // Since listFloor is kept, the new pass only adds cells that still pass JudgeAccord beside
        // the ones already placed.
        if (listFloor.Count < c) //数量不够则再次创建
        {
            OnSpawnFunc(c);
        }
    }

    /// <summary>
    /// 生成时需要判断所有地块是否是成功规则的
    /// </summary>
    /// <param name="v2"></param>
    /// <returns></returns>
    private bool JudgeAccord(Vector2Int v2)
    {
        // With isFullPercentage set, only an already-filled cell is refused, so side-by-side items
        // are allowed.
        if (DigData.isFullPercentage)
        {
            //如果允许使用整页，不需要上一个地块的判断
            if (listFloor.Contains(new Vector2Int(v2.x, v2.y)))
            {
                return false;
            }
            return true;
        }
        // Diagonal neighbours are not checked, so (1,1) and (2,2) can both hold items. As the scan
        // runs left to right and top to bottom, right and lower neighbours can only be filled from
        // an earlier pass.
        if (listFloor.Contains(new Vector2Int(v2.x - 1, v2.y)) || listFloor.Contains(new Vector2Int(v2.x, v2.y - 1)) || listFloor.Contains(new Vector2Int(v2.x, v2.y + 1)) || listFloor.Contains(new Vector2Int(v2.x + 1, v2.y)) || listFloor.Contains(new Vector2Int(v2.x, v2.y)))
        {
            //如果地块本身或上下左右已有地块 则不能生成
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断生成哪种砖块
    /// </summary>
    /// <returns></returns>
    private int JudgeIndex(int i,int j)
    {
        //判断概率需要知道现在走了多远了
        int[] birthArray = DataManger.Instance.birth[DigData.Instance.BigCheckpoint];
        // Example: tile x = 1, y = 2, cell column 3, row 4 gives 5 + 3 + 10 + 4 - 14 = 8, plus
        // lessLength.
        int length =  x * 5 + i + y * 5 + j - 14 + Player.Instance.lessLength;
        // The run is cut into birthArray.Length + 2 equal sections; with 5 entries and PassLength
        // 70 that is 7 sections of 10, so length 8 falls in section 0.
        int ALLPecent = birthArray.Length + 2;
        int allLengh = DigData.Instance.PassLength / ALLPecent;
        int NowPrecent = length / allLengh;
        // Sections 0 to 2 draw from the first three entries, the last three sections from the last
        // three entries, and the sections between from a window ending at their own index. The
        // first-three test runs first, so it wins when sections are few; a negative length divides
        // to zero or below and counts as section 0.
        if (NowPrecent <= 2) //如果处于前三段进度
        {
            if (NowPrecent <= 0) //第一段进度
            {
                int val = Random.Range(0, 100);
                int masonryType=0;
                // Section 0 leans 60/25/15 toward the first entry; sections 1 and 2 shift to
                // 40/40/20 and 20/55/25.
                if (val < 60)
                {
                    masonryType = birthArray[0];
                }
                else if (val >= 60 && val < 85)
                {
                    masonryType = birthArray[1];
                }
                else
                {
                    masonryType = birthArray[2];
                }
                return masonryType;
            }
            else if (NowPrecent == 1) //第二段进度
            {
                int val = Random.Range(0, 100);
                int masonryType = 0;
                if (val < 40)
                {
                    masonryType = birthArray[0];
                }
                else if (val >= 40 && val < 80)
                {
                    masonryType = birthArray[1];
                }
                else
                {
                    masonryType = birthArray[2];
                }
                return masonryType;
            }
            else if (NowPrecent == 2) //第三段进度
            {
                int val = Random.Range(0, 100);
                int masonryType = 0;
                if (val < 20)
                {
                    masonryType = birthArray[0];
                }
                else if (val >= 20 && val < 75)
                {
                    masonryType = birthArray[1];
                }
                else
                {
                    masonryType = birthArray[2];
                }
                return masonryType;
            }
        }
        else if (NowPrecent >= ALLPecent-3) //如果处于最后三段进度
        {
            // Also catches lengths past PassLength. The final section leans 15/25/60 toward the
            // last entry; the two before it use 20/40/40 and 25/55/20.
            if (NowPrecent >= ALLPecent-1) //最后一段进度
            {
                int val = Random.Range(0, 100);
                int masonryType = 0;
                if (val < 15)
                {
                    masonryType = birthArray[birthArray.Length - 3];
                }
                else if (val >= 15 && val < 40)
                {
                    masonryType = birthArray[birthArray.Length - 2];
                }
                else
                {
                    masonryType = birthArray[birthArray.Length - 1];
                }
                return masonryType;
            }
            else if (NowPrecent==ALLPecent-2)//倒数第二段进度
            {
                int val = Random.Range(0, 100);
                int masonryType = 0;
                if (val < 20)
                {
                    masonryType = birthArray[birthArray.Length - 3];
                }
                else if (val >= 20 && val < 60)
                {
                    masonryType = birthArray[birthArray.Length - 2];
                }
                else
                {
                    masonryType = birthArray[birthArray.Length - 1];
                }
                return masonryType;
            }
            else if(NowPrecent == ALLPecent - 3)//倒数第三段进度
            {
                int val = Random.Range(0, 100);
                int masonryType = 0;
                if (val < 25)
                {
                    masonryType = birthArray[birthArray.Length - 3];
                }
                else if (val >= 25 && val < 80)
                {
                    masonryType = birthArray[birthArray.Length - 2];
                }
                else
                {
                    masonryType = birthArray[birthArray.Length - 1];
                }
                return masonryType;
            }
        }
        else
        {
            int val = Random.Range(0, 100);
            int masonryType = 0;
            // Middle sections split 35/45/20 over entries NowPrecent - 2, NowPrecent - 1 and
            // NowPrecent; with 7 sections, section 3 draws from entries 1, 2 and 3.
            if (val < 35)
            {
                masonryType = birthArray[NowPrecent - 2];
            }
            else if (val >= 35 && val < 80)
            {
                masonryType = birthArray[NowPrecent - 1];
            }
            else
            {
                masonryType = birthArray[NowPrecent];
            }
            return masonryType;
        }
        return 0;
    }

    /// <summary>
    /// The dictionary key is x and y as text with a comma, e.g. x = 1, y = 2 gives "1,2".
    /// </summary>
    public override void OnUnSpawn() //回收方法
    {
        listFloor.Clear(); //清空集合
        //碰撞体启用
        GetComponent<Collider2D>().enabled = true;
        //回收时移除字典中的索引
        TerrainMono.TerrainV2.Remove(this.x+","+this.y);
        int c = transform.childCount;
        //如果有子对象 说明需要回收
        //根据默认子对象轮询并实现回收
        for (int i = 0; i < childCount; i++)
        {
            // Makes every base cell visible with its collider on again, so a reused tile starts
            // whole.
            transform.GetChild(i).gameObject.SetActive(true);
            transform.GetChild(i).gameObject.GetComponent<Collider2D>().enabled = true;
        }
        for (int i = childCount; i < c; i++)
        {
            // Children from index 25 up are the items OnSpawnInstance parented to this tile; they
            // go back to ObjectPool.
            ObjectPool.Instance.Unspawn(transform.GetChild(i).gameObject);
        }
    }

   
}
