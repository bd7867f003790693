/*
 * Runs the digging ship for a whole run. StartGame prepares the level and flies the UI container
 * down to the start depth. UpdateStep turns a tap into a left or right dig through Dig, and Move
 * animates the UI by the step vector while trigger contacts are routed through PlayerTrigger. When
 * steps run out, OverOneGame chains a U-turn, a fade and a reward sequence that restores the saved
 * positions and shows the harvest panel. The flags isDig, isMove, isDown and isMax decide which
 * taps and contacts are acted on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Player : MonoSingleton<Player>
{
    public GameObject UI;
    public RectTransform Elevator;
    GameObject Parent;
    public LeftOrRight leftOrRight;
    public GameObject dig;
    public bool isMove;
    Collider2D playerCollider2D;
    public TextMeshProUGUI textLength;
    public TextMeshProUGUI textStep;
    public GameObject shelter;
    public GameObject harvestPanel;
    public GameObject profit;
    public GameObject flame;
    /// <summary>
    /// Vertical UI distance between lastPlayerY and the position after the latest move.
    /// </summary>
    float oneStepY;
    public bool isDown=true;
    /// <summary>
    /// UI y at the last length count. OneStep seeds it on the first step.
    /// </summary>
    float lastPlayerY;
    Vector3 lastPlayerV3;
    int length;
    int StartLength;
    /// <summary>
    /// startPos, regDevStartPos and UIStartPos are captured in Start and restored by OverOneIenum
    /// at the end of each run.
    /// </summary>
    Vector3 startPos;
    Vector3 regDevStartPos;
    Vector3 UIStartPos;
    /// <summary>
    /// Rotation the U-turn ends on: 180 degrees about z.
    /// </summary>
    Vector3 turnEulg = new Vector3(0, 0, 180);

    List<LeftOrRight> saveStep = new List<LeftOrRight>();
    /// <summary>
    /// Setting Length writes the label and DigData.NowLength. Any set at or beyond LastLength
    /// starts lastImageFade, which ends by hiding lastGame.
    /// </summary>
    public int Length
    {
        get { return length; }
        set
        {           
            length = value;
            textLength.text = length + " kM";
            MonoSingleton<DigData>.Instance.NowLength = length;

            if (length >= MonoSingleton<DigData>.Instance.LastLength)
            {
                StartCoroutine(lastImageFade());
            }

        }
    }

   /// <summary>
   /// Lowers alpha by 0.05 per frame for about 20 frames, then hides lastGame and puts the image
   /// back at full alpha.
   /// </summary>
   IEnumerator lastImageFade()
    {
     
        float i = 1;
        while (i> 0)
        {
            i -= 0.05f;
            lastImage.color = new Color(1, 1, 1, i);
            yield return null;
        }
        lastGame.gameObject.SetActive(false);
        lastImage.color = new Color(1, 1, 1, 1);
    }

    public void StartGame()
    {
        rewardTailflame.SetActive(true);
        // These offsets cancel the end-of-run coroutines. ProfitMove moves delivery and
        // rewardPepole 5×120 = 600 and profit 10×60 = 600. ShipDownMove lowers rewardShip 20×100 =
        // 2000 and grows ShipShadow by 0.01×100 = 1. CameraMove shifts harvestPanel 10×40 = 400.
        delivery.transform.localPosition -= Vector3.right * 600;
        rewardPepole.transform.localPosition -= Vector3.right * 600;
        profit.transform.localPosition -= Vector3.right * 600;
        rewardGood.SetActive(false);
        rewardShip.transform.localPosition += Vector3.up * 2000;
        harvestPanel.transform.localPosition+=Vector3.right * 400;
        rewardUIPanel.SetActive(false);
        ShipShadow.transform.localScale = Vector3.zero;
        MonoSingleton<DigData>.Instance.pepoleState = PepoleState.stand;

        // The collider keeps this offset during the start flight; PlayerStart sets it to (1,1)
        // when the flight ends.
        GetComponent<Collider2D>().offset = new Vector2(-120, 0);
        Vector3 v3 = reference.localPosition + UIStartPos;
        // The held-resource tallies are cleared for each run, and DigMasonry fills them again.
        MonoSingleton<DigData>.Instance.holdResNumDic.Clear();
        MonoSingleton<DigData>.Instance.holdResSpriteDic.Clear();
        int num = MonoSingleton<Pointer>.Instance.Assistance;
        // Assistance 7 adds a quarter to MaxStep, so 40 becomes 50. Integer division drops any
        // remainder.
        if (num == 7)
        {
            MonoSingleton<DigData>.Instance.MaxStep += MonoSingleton<DigData>.Instance.MaxStep / 4;
        }
        // assistanceLength is indexed by Assistance − 1, so Assistance must be at least 1.
        // Example: an entry of 2 and Length 10 give halflength (3×10)/2 = 15 and StartLength 31.
        int halflength = (int)((MonoSingleton<DigData>.Instance.assistanceLength[num - 1]+1) * MonoSingleton<DigData>.Instance.Length)/2;
        MonoSingleton<DigData>.Instance.StepNumber=0;
        StartLength = halflength * 2 + 1;
        // ir counts whole 20s in StartLength. Example: StartLength 61 gives ir 3, tempLength 40,
        // lessLength 21 and an offset of (30+1−20)×150×1.414. StartLength 31 gives ir 1 and the
        // full (15+1)×150×1.414.
        int ir = (StartLength / 20);
        if (ir>=2)
        {
            lessLength= StartLength-40;
            tempLength = 40;
            v3 += Vector3.up * ((halflength+1-  (ir-1)*10)* 150 * 1.414f);
        }
        else
        {
            lessLength = 0;
            tempLength = StartLength;

            v3 += Vector3.up * ((halflength+1) * 150 * 1.414f);

        }

        Location.SetActive(true);
        Location.transform.localPosition = v3 - Vector3.up * 100;
        StartCoroutine(PlayerStart(v3));
    }

    /// <summary>
    /// Waits one second, then lowers the UI 25 units per frame until its y is at or below −v3.y.
    /// Meanwhile the ship shrinks by 0.02 per frame to about 0.3, and on frame 30 the launch flame
    /// switches to the tail flame.
    /// </summary>
    IEnumerator PlayerStart(Vector3 v3)
    {
        isGame = true;
        MonoSingleton<Sound>.Instance.playEffect("起飞Taking off");
        int speed = 25;
        yield return new WaitForSeconds(1);
        flame.SetActive(true);
        int i = 0;
        while (UI.transform.localPosition.y > -v3.y)
        {
            i++;
            UI.transform.localPosition -= Vector3.up * speed;
            if (transform.localScale.x > 0.3)
            {
                transform.localScale -= Vector3.one * 0.02f;
            }
            if (i == 30)
            {
                flame.SetActive(false);
                tailFlame.SetActive(true);
            }
            yield return null;
        }
        // Length is first set and isDown cleared only after the flight, so UpdateStep ignores taps
        // until now. isDig is enabled last, so PlayerTrigger acts only from here on.
        Length = StartLength;
        isDown = false;
        tailFlame.SetActive(false);
        GetComponent<Collider2D>().offset = Vector2.one;
        MonoSingleton<Sound>.Instance.EffectGra(20);
        OpenScenesUI();
        Location.SetActive(false);
        isDig = true;
    }

    public void OpenScenesUI()
    {
        MonoSingleton<DigData>.Instance.scenesUI.SetActive(true);
        StartCoroutine(RightDev());
    }

    /// <summary>
    /// Over about 20 frames this moves regDev right 4 per frame and the UI and ship left 2 per
    /// frame, then slides the length markers.
    /// </summary>
    IEnumerator RightDev()
    {
        float i = 0;
        while (i < 1)
        {
            i += 0.05f;
            regDev.transform.localPosition += Vector3.right * 4;
            UI.transform.localPosition -=Vector3.right*2;
            transform.localPosition -= Vector3.right * 2;
            yield return null;
        }
        StartCoroutine(LastGameMove());
    }

    /// <summary>
    /// Moves both length markers right 10 per frame for 22 frames, 220 in total. OverOneIenum
    /// subtracts this again at the end of the run.
    /// </summary>
    IEnumerator LastGameMove()
    {
        int i = 0;
        while (i<22)
        {
            i++;
            passLengthGame.transform.localPosition += Vector3.right*10;
            lastLengthGame.transform.localPosition += Vector3.right * 10;
            yield return null;
        }
    }

    Vector3 v3Step;

    public bool isGame;

    public GameObject tailFlame;

    public Text partitionLine;
    public Text lineDownText;

    public bool isDig;

    public Transform addMoneyParent;

    public GameObject BG2;
    public void Move(Vector3 v3,float j)
    {
        flameMove.SetActive(true);
        // In sprint state a move is accepted only if its y exceeds the stored step's y, and a
        // lower target is dropped. In any other state every move replaces the stored one.
        if (DigData._digState== DigState.sprint)
        {
            if (v3Step.y < v3.y)
            {
                v3Step = v3;
            }
            else
            {
                return;
            }
        }
        else
        {
            v3Step = v3;
        }
     
        // A running move is stopped and replaced, so only the latest MoveStep drives the UI.
        if (MoveIenum != null)
        {
            StopCoroutine(MoveIenum);
        }
        isMove = true;
        MoveIenum = MoveStep(v3, j);
        StartCoroutine(MoveIenum);
    }
    IEnumerator MoveIenum;
    /// <summary>
    /// Moves the UI by j·v3 per frame until i reaches 0.9, then snaps to the start position minus
    /// v3 so the frame steps leave no error. With j 0.05 that is about 18 frames covering 90
    /// percent, and the snap supplies the rest.
    /// </summary>
    IEnumerator MoveStep(Vector3 v3, float j)
    {
        Vector3 tempV3 = UI.transform.localPosition;
        float i = 0;
        while (i<0.9f)
        {
            i +=j;
            UI.transform.localPosition -= j * v3;
            yield return null;
        }
        UI.transform.localPosition = tempV3 - v3;
        oneStepY = Mathf.Abs(UI.transform.localPosition.y - lastPlayerY);
        // Only whole 94-unit spans count. Example: 300 units adds 3, and the leftover 18 is not
        // carried because lastPlayerY moves to the new y.
        int addLength = (int)(oneStepY) / 94;
        Length +=addLength;
        lastPlayerY = UI.transform.localPosition.y;
        isMove = false;
        flameMove.SetActive(false);

        // Reaching PassLength ends digging and hands control to BigShut.
        if (MonoSingleton<DigData>.Instance.NowLength >= MonoSingleton<DigData>.Instance.PassLength)
        {
            isDig = false;
            flameMove.SetActive(true);
            MonoSingleton<BigShut>.Instance.PassBigShut();
            StopCoroutine(MoveIenum);
        }

        // With steps used up and the level not passed, the end sequence starts, and isDown makes
        // UpdateStep ignore further taps.
        if (MonoSingleton<DigData>.Instance.StepNumber >= MonoSingleton<DigData>.Instance.MaxStep&& !MonoSingleton<DigData>.Instance.isPass)
        {
            OverOneGame();
            isDown = true;
        }
        // In auto mode the next dig fires 0.1 s after each move, as long as steps remain.
        if (Auto.isAuto && !MonoSingleton<DigData>.Instance.isPass && MonoSingleton<DigData>.Instance.StepNumber < MonoSingleton<DigData>.Instance.MaxStep)
        {
            yield return new WaitForSeconds(0.1f);
            MonoSingleton<Auto>.Instance.AutoAttack();
        }
    }

   public int x, y;

    /// <summary>
    /// Called from this class's trigger handler and from BombObject. It does nothing unless isDig
    /// is set. Otherwise the collider's tag picks a handler and records the matching
    /// DigData._digState; tags other than these four are ignored here.
    /// </summary>
    public void PlayerTrigger(Collider2D con)
    {

        if (!isDig)
        {
            return;
        }

        else if (con.transform.tag == "Masonry")
        {
            DigMasonry(con);
            DigData._digState = DigState.masonry;
            con.gameObject.SetActive(false);
        }

        else if (con.transform.tag == "Sprint")
        {
            Debug.Log("挖到冲刺");
            DigData._digState = DigState.sprint;
            DigSprint(con);
        }

        else if (con.transform.tag == "Magnet")
        {
            Debug.Log("挖到磁铁");
            DigData._digState = DigState.Magnet;
            DigMagnet(con);
        }

        else if (con.transform.tag == "Fuel")
        {
            Debug.Log("挖到燃料");
            DigData._digState = DigState.Fuel;
            DigFuel(con);
        }
    }

    /// <summary>
    /// Adds the price to HoldMoney and counts the piece under its ID, storing its sprite the first
    /// time that ID appears. It then spawns a "+$price" label at the piece's position with the same
    /// sprite.
    /// </summary>
    public void DigMasonry(Collider2D con)
    {
        MonoSingleton<Sound>.Instance.playEffect("获得物品Optain");
        Masonry masonry = con.GetComponent<Masonry>();
        MonoSingleton<DigData>.Instance.HoldMoney += masonry.BuyPrice;
        if (!MonoSingleton<DigData>.Instance.holdResNumDic.ContainsKey(masonry.ID))
        {
            MonoSingleton<DigData>.Instance.holdResNumDic.Add(masonry.ID, 0);
            MonoSingleton<DigData>.Instance.holdResSpriteDic.Add(masonry.ID, con.transform.GetChild(0).GetComponent<Image>().sprite);
        }
        MonoSingleton<DigData>.Instance.holdResNumDic[masonry.ID]++;
        GameObject obj = MonoSingleton<ObjectPool>.Instance.Spawn("digjiaqian", addMoneyParent);
        obj.GetComponent<Text>().text = "+$" + masonry.BuyPrice;
        obj.transform.GetChild(0).GetComponent<Image>().sprite = con.transform.GetChild(0).GetComponent<Image>().sprite;
        obj.transform.position = con.transform.position;
    }

    /// <summary>
    /// Points the ship up and moves toward a point 423 units (211.5×2) above the sprint object,
    /// measured from the ship in world space.
    /// </summary>
    public void DigSprint(Collider2D con)
    {
        leftOrRight = LeftOrRight.Up;
        con.gameObject.SetActive(false);
        transform.localEulerAngles = Vector3.zero;
        Vector3 v3 = con.transform.position + Vector3.up * 211.5f * 2 - transform.position;
        Move(v3, 0.05f);
    }

    /// <summary>
    /// The object stays active but its image and second child are hidden and its first child shown.
    /// Its collider is disabled so it cannot trigger again. MagnetObject.OnUnSpawn reverses all of
    /// this.
    /// </summary>
    public void DigMagnet(Collider2D con)
    {
        con.GetComponent<Image>().enabled = false;
        con.transform.GetChild(1).GetComponent<Image>().enabled=false;
        con.transform.GetChild(0).gameObject.SetActive(true);
        con.enabled = false;
    }

    public void DigFuel(Collider2D con)
    {

        con.gameObject.SetActive(false);
        // Each fuel pickup adds 5 to MaxStep.
        MonoSingleton<DigData>.Instance.MaxStep += 5;
        MonoSingleton<DigData>.Instance.StepNumber = MonoSingleton<DigData>.Instance.StepNumber;
    }

    /// <summary>
    /// True while the end sequence plays; UpdateStep ignores input until OverOneIenum clears it.
    /// </summary>
    bool isMax;
    public GameObject Location;
    public Image lastImage;
    public GameObject lastGame;
    public GameObject lastLengthGame;
    public GameObject passLengthGame;
    /// <summary>
    /// Set by StartGame: tempLength is the part of StartLength up to 40, and lessLength is the
    /// rest.
    /// </summary>
    public int tempLength;
    public int lessLength;

    public GameObject regDev;

    public GameObject flameMove;
    public Transform reference;
    /// <summary>
    /// Keeps Uturn2 pushing the ship until OverOneIenum clears it.
    /// </summary>
    bool isUturn;

    /// <summary>
    /// Swaps the ship sprite, blocks input through isMax, and starts the chain PartitionLineTor,
    /// then Uturn and Uturn2, then OverOneIenum, ShipDownMove, CameraMove and ProfitMove.
    /// </summary>
    public void OverOneGame()
    {
      
        shipImg.sprite = OverSpr;
        isMax = true;
        StartCoroutine(PartitionLineTor());
    }

   
   /// <summary>
   /// Appends 20 "_ " pieces 0.05 s apart, about one second. It then writes the depth, clears isDig
   /// and starts both turn coroutines.
   /// </summary>
   IEnumerator PartitionLineTor()
    {
        int i = 0;
        while(i<20)
        {
            i++;
            yield return new WaitForSeconds(0.05f);
            partitionLine.text += "_ ";
        }
        lineDownText.text = Length + "m";
        isUturn = true;
        isDig = false;
        StartCoroutine(Uturn(transform.localEulerAngles));
        StartCoroutine(Uturn2());
    }

    IEnumerator Uturn2()
    {
        flameMove.SetActive(true);
        MonoSingleton<Sound>.Instance.playEffect("火箭掉头Turning");
        while (isUturn)
        {
            // Moves 10 units per frame along the ship's current up axis, which rotates as Uturn
            // runs.
            transform.localPosition += transform.up*10;
            yield return null;
        }
    }

    /// <summary>
    /// Turns the Euler angles linearly from the starting rotation to turnEulg over 30 frames, then
    /// sets the exact target. Starting from zero, each frame adds 6 degrees of z.
    /// </summary>
    IEnumerator Uturn(Vector3 v3)
    {
        Vector3 v3temp = (turnEulg - v3)/30;
        int i = 0;
        while (i < 30)
        {
            i++;
            transform.localEulerAngles =v3+ v3temp*i;
            yield return null;
        }
        transform.localEulerAngles = turnEulg;
        StartCoroutine(OverOneIenum());
    }

    /// <summary>
    /// Skips the line and turn animations and goes straight to the fade and reset.
    /// </summary>
    public void BigShutAndOver()
    {
        StartCoroutine(OverOneIenum());
    }
    public Image shipImg;
    public Sprite OverSpr;
    public Sprite shipspr;
    public GameObject rewardShip;

     public GameObject ShipShadow;
    public GameObject rewardTailflame;
    public GameObject rewardGood;
    public GameObject rewardUIPanel;

    public GameObject rewardPepole;

    public GameObject delivery;
    /// <summary>
    /// Fades the black shelter in over 10 steps 0.05 s apart, resets the scene behind it, starts
    /// the landing, and fades the shelter out again.
    /// </summary>
    IEnumerator OverOneIenum()
    {
      
        shelter.SetActive(true);
        float i = 0;
        while (i < 1)
        {
            i+=0.1f;
            shelter.GetComponent<Image>().color = new Color(0, 0, 0, i);
            yield return new WaitForSeconds(0.05f);
        }
        // Undoes the 220-unit shift from LastGameMove.
        passLengthGame.transform.localPosition -= Vector3.right * 220;
        lastLengthGame.transform.localPosition -= Vector3.right * 220;
        i=1;
        shelter.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        // The depth reached becomes LastLength, which the Length setter compares against in the
        // next run.
        MonoSingleton<DigData>.Instance.LastLength = MonoSingleton<DigData>.Instance.NowLength;
        shipImg.sprite = shipspr;
        isUturn = false;
        flameMove.SetActive(false);
        partitionLine.text = lineDownText.text = null;


        harvestPanel.SetActive(true);
        MonoSingleton<Dig>.Instance.DestoryPace();
        MonoSingleton<DigData>.Instance.scenesUI.SetActive(false);
        MonoSingleton<DigData>.Instance.doubleEarnimg.SetActive(false);
        MonoSingleton<DigData>.Instance.startUI.SetActive(true);
        MonoSingleton<ObjectPool>.Instance.UnspawnAll();
        BG2.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        UI.transform.localPosition = UIStartPos;
        transform.localPosition=startPos;
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        lastPlayerV3 = transform.localPosition;    
        regDev.transform.localPosition = regDevStartPos;
        yield return new WaitForSeconds(0.2f);
       StartCoroutine(ShipDownMove());
        // i is 1 here, so the fade-out takes about 9 steps before the alpha is forced to zero.
        while (i > 0.1f)
        {
            i -= 0.1f;
            shelter.GetComponent<Image>().color = new Color(0, 0, 0, i);
            yield return new WaitForSeconds(0.05f);
        }
        shelter.GetComponent<Image>().color = new Color(0, 0, 0, 0);

        isMax = false;
        shelter.SetActive(false);
    }

    /// <summary>
    /// Lowers rewardShip 20 per frame for 100 frames while its shadow grows to scale 1. The tail
    /// flame turns off on frame 90.
    /// </summary>
    IEnumerator ShipDownMove()
    {
        MonoSingleton<Sound>.Instance.playEffect("降落Landing");
        int i = 0;
        while (i<100)
        {
            rewardShip.transform.localPosition -= Vector3.up * 20;
            ShipShadow.transform.localScale += Vector3.one * 0.01f;
            i++;
            yield return null;
            if (i==90)
            {
                rewardTailflame.SetActive(false);
            }
        }
        StartCoroutine(CameraMove());
    }

    /// <summary>
    /// Slides the harvest panel 400 units left over 40 frames, then sets the people moving and
    /// shows rewardGood.
    /// </summary>
    IEnumerator CameraMove()
    {
        int i = 0;
        while (i < 40)
        {
            i++;
            yield return null;
            harvestPanel.transform.localPosition -= Vector3.right * 10;
        }
        MonoSingleton<DigData>.Instance.pepoleState = PepoleState.move;
        rewardGood.SetActive(true);
        StartCoroutine(ProfitMove());
    }

    /// <summary>
    /// Moves the people and delivery 600 units right over 120 frames, then profit 600 right over 60
    /// frames, calling HarvestShow on frame 10. isGame is cleared only once this last step of the
    /// chain ends.
    /// </summary>
    IEnumerator ProfitMove()
    {
        int i = 0;
        int j = 0;
        MonoSingleton<Sound>.Instance.playEffect("conveyer");
        while (j< 120)
        {
            j++;
            rewardPepole.transform.localPosition += Vector3.right * 5;
            delivery.transform.localPosition += Vector3.right * 5;
            yield return null;
        }
        MonoSingleton<DigData>.Instance.pepoleState = PepoleState.result;
        while (i<60)
        {
            i++;
            if (i==10)
            {
                MonoSingleton<EndGame>.Instance.HarvestShow();
            }
            profit.transform.localPosition += Vector3.right * 10;
            yield return null;
        }
        isGame = false;
      
    }

    void UpdateTerrain(Collider2D con)
    {
        // Disabling the collider means each tile is handled once; its TerrainObject coordinates
        // drive the update.
        con.enabled = false;
        x = con.GetComponent<TerrainObject>().x;
        y = con.GetComponent<TerrainObject>().y;
        StartCoroutine(JudgeNine(x, y, con));
    }

    /// <summary>
    /// Does nothing when x or y is 0. If the ship is right of the tile, it clears (x−1..x+1, y−2)
    /// and spawns (x−1..x+1, y+1); otherwise it clears (x−2, y−1..y+1) and spawns (x+1, y−1..y+1).
    /// One pair is handled per frame. Example: tile (5,5) with the ship to the right removes (4,3),
    /// (5,3), (6,3) and adds (4,6), (5,6), (6,6).
    /// </summary>
    IEnumerator JudgeNine(int x, int y, Collider2D con)
    {
        if (x >= 1 && y >= 1)
        {
            if (transform.position.x > con.transform.position.x)
            {
                DestoryTerrain(x - 1, y - 2);
                JudgeOne(x - 1, y + 1);
                yield return null;
                DestoryTerrain(x, y - 2);
                JudgeOne(x, y + 1);
                yield return null;
                DestoryTerrain(x + 1, y - 2);
                JudgeOne(x + 1, y + 1);
                yield return null;
            }
            else
            {
                DestoryTerrain(x - 2, y - 1);
                JudgeOne(x + 1, y - 1);
                yield return null;
                DestoryTerrain(x - 2, y);
                JudgeOne(x + 1, y);
                yield return null;
                DestoryTerrain(x - 2, y + 1);
                JudgeOne(x + 1, y + 1);
                yield return null;
            }

        }
    }
    /// <summary>
    /// Tiles are keyed by "i,j" strings, and a tile is spawned only when its key is absent. Its
    /// position comes from AllTerrainPositionItem[i].AllTerrain[j], so i and j must lie inside
    /// those lists.
    /// </summary>
    void JudgeOne(int i, int j)
    {
        GameObject obj=null;
        if (!TerrainMono.TerrainV2.ContainsKey((i + "," + j)))
        {
            obj = MonoSingleton<ObjectPool>.Instance.Spawn("terrain", Parent.transform);
            obj.transform.localPosition = MonoSingleton<Game>.Instance.AllTerrainPositionItem[i].AllTerrain[j];
            obj.GetComponent<TerrainObject>().x = i;
            obj.GetComponent<TerrainObject>().y = j;
            TerrainMono.TerrainV2[(i + "," + j)] = obj;
        }

    }
    void DestoryTerrain(int x, int y)
    {
        if (TerrainMono.TerrainV2.ContainsKey((x + "," + y)))
        {
            MonoSingleton<ObjectPool>.Instance.Unspawn(TerrainMono.TerrainV2[(x + "," + y)]);
        }
    }


    /// <summary>
    /// Centres the UI and the ship horizontally, makes the collider a trigger, and saves the start
    /// positions that OverOneIenum restores. Parent is found by path and receives the spawned
    /// terrain.
    /// </summary>
    void Start()
    {
        UI.transform.position = new Vector3(Screen.width / 2, UI.transform.position.y, 0);
        transform.position = new Vector3(Screen.width / 2-2, transform.position.y, 0);
        playerCollider2D = GetComponent<Collider2D>();
        playerCollider2D.isTrigger = true;
        lastPlayerV3 = transform.localPosition;
        playerRig = GetComponent<Rigidbody2D>();
        Parent = GameObject.Find("Canvas/RightDev/UI/TerrainALL");      
        startPos = transform.localPosition;
        regDevStartPos = regDev.transform.localPosition;
        UIStartPos = UI.transform.localPosition;
        TerrainMono.StartBrithTerrain();
    }
    void Update()
    {
    }
    Rigidbody2D playerRig;
    /// <summary>
    /// PlayerTrigger sees every contact first. The terrain, floor and ball checks below run whether
    /// or not isDig is set.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D con)
    {       

            PlayerTrigger(con);
            if (con.transform.tag == "terrain")
            {
                UpdateTerrain(con);
            }

            else if (con.transform.tag == "Floor")
            {
                con.gameObject.GetComponent<Collider2D>().enabled = false;
            }

            else if (con.transform.tag == "Ball")
            {
                MonoSingleton<BigShut>.Instance.isBall = true;
            }
    }

    /// <summary>
    /// Sets the baseline for counting length 23 units above the UI's current y; UpdateStep calls it
    /// on the first step of a run.
    /// </summary>
    public void OneStep()
    {
        lastPlayerY = UI.transform.localPosition.y+23;
    }

    /// <summary>
    /// Taps are ignored while isDown or isMax is set, after passing, or while a move is running.
    /// Each accepted tap counts a step and digs toward the half of the screen that was pressed: x
    /// below Screen.width/2 means left.
    /// </summary>
    public void UpdateStep()
    {
        if (isDown)
        {
            return;
        }
        if (isMax || MonoSingleton<DigData>.Instance.isPass)
        {
            return;
        }
        if (!isMove)
        {
           
            MonoSingleton<DigData>.Instance.StepNumber++;
            if (MonoSingleton<DigData>.Instance.StepNumber==1)
            {
                OneStep();
            }
            if (Input.mousePosition.x < Screen.width/2)
            {
                leftOrRight = LeftOrRight.Left;
            }
            else
            {
                leftOrRight = LeftOrRight.Right;
            }
            MonoSingleton<Dig>.Instance.Attack(leftOrRight);
        }

    }
}
