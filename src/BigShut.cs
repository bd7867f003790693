/*
 * Plays the sequence for clearing a big level and swaps the level art. PassBigShut marks DigData
 * as passed, swaps the ship sprite, hides the scene UI and starts BigShutPlayer. That coroutine
 * tilts the player toward its dig side and lowers the player's UI until isBall becomes true. It
 * then swings and spirals the player while shrinking it to zero scale, and finally calls
 * Player.BigShutAndOver. PassChangeImage picks every background, ground and shadow sprite by level
 * number.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static Define;

public class BigShut : MonoSingleton<BigShut>
{
    public GameObject player;
    public GameObject bigBG;
    /// <summary>
    /// BigShutPlayer polls this flag and keeps lowering the UI until it turns true.
    /// EndGame.HarvestShow clears it for the next run.
    /// </summary>
    public bool isBall;
    public Image ground;
    public Sprite[] grounds;
    public Image groundBG;
    public Sprite[] groundBGs;
    public Image rewardBG;
    public Sprite[] rewardBGs;
    public Image rewardGround;
    public Sprite[] rewardGrounds;
    public Image shadow1;
    public Sprite[] shadow1s;
    public Image shadow2;
    public Sprite[] shadow2s;
    public void PassBigShut()
    {
        //通过大关启动
        MonoSingleton<DigData>.Instance.isPass = true;
        MonoSingleton<Player>.Instance.shipImg.sprite = MonoSingleton<Player>.Instance.OverSpr;
        MonoSingleton<DigData>.Instance.scenesUI.SetActive(false);
        MonoSingleton<DigData>.Instance.doubleEarnimg.SetActive(false);
        MonoSingleton<DigData>. Instance.PassBugShut();
        bigBG.SetActive(true);
        StartCoroutine(BigShutPlayer());
    }

    IEnumerator BigShutPlayer()
    {
        // 100 frames of 0.45 degrees each give a 45 degree tilt. Left subtracts and Right adds;
        // any other side leaves the angle as it is.
        for (int i = 0; i < 100; i++)
        {
            if (MonoSingleton<Player>.Instance.leftOrRight== LeftOrRight.Left)
            {
                player.transform.localEulerAngles -= new Vector3(0, 0, 0.45f);
            }else if(MonoSingleton<Player>.Instance.leftOrRight== LeftOrRight.Right)
            {
                player.transform.localEulerAngles += new Vector3(0, 0, 0.45f);
            }
            yield return null;
        }
        MonoSingleton<Player>.Instance.isDig = false;
        player.transform.localEulerAngles = Vector3.zero;
        // The UI moves 15 units per frame along the player's up axis, so the speed depends on the
        // frame rate.
        while (!isBall)
        {
            MonoSingleton<Player>.Instance.UI.transform.localPosition -= player.transform.up * 15;
            yield return null;
        }
        for (int i = 0; i < 30; i++)
        {
            player.transform.localEulerAngles += new Vector3(0, 0, 1.3f);
            player.transform.localPosition += player.transform.up * 10;
            yield return null;
        }
        float x = 3;
        float speed = 10;
        // Each frame the turn step x grows by 0.05 and the speed by 0.03, so the spiral gets
        // faster. The scale drops by 0.002 per frame, so from a scale of 1 the loop runs about 500
        // frames.
        while (player.transform.localScale.x > 0)
        {
            player.transform.localEulerAngles -= new Vector3(0, 0, x);
            x +=0.05f;
            player.transform.localPosition += player.transform.up * speed;
            speed+=0.03f;
            player.transform.localScale -= Vector3.one*0.002f;
            yield return null;
        }
        MonoSingleton<Player>.Instance.isDown = true;

        MonoSingleton<Player>.Instance.BigShutAndOver();
    }

    /// <summary>
    /// bigShut is 1-based: level 1 reads index 0 of every array. Each of the six arrays needs at
    /// least bigShut entries or the lookup throws.
    /// </summary>
    public void PassChangeImage(int bigShut)
    {
        ground.sprite = grounds[bigShut - 1];
        groundBG.sprite = groundBGs[bigShut - 1];
        rewardBG.sprite = rewardBGs[bigShut - 1];
        rewardGround.sprite = rewardGrounds[bigShut - 1];
        shadow1.sprite = shadow1s[bigShut - 1];
        shadow2.sprite = shadow2s[bigShut - 1];
    }
}
