/*
 * Sends a dig probe out from the player to one side until it touches floor. Attack sets the
 * player's side and tilt, then Update moves the probe 15 units sideways and 15 units up each
 * frame. On the first floor hit the probe drops a pooled "Pace" marker, hides that floor, records
 * the floor dig state, stops, and asks Player to move toward the hit. DestoryPace sends active
 * markers back to the pool.
 */
using UnityEngine;
using static Define;

public class Dig : MonoSingleton<Dig>
{
    private bool isAttack;
    private Vector3 v3;
    public Transform paceParent;
    private int i;
    /// <summary>
    /// Puts the probe back at its parent's origin before it moves. Right tilts the player to -45
    /// degrees on z and Left to 45.
    /// </summary>
    public void Attack(LeftOrRight Dis)
    {
        transform.localPosition = Vector3.zero;
        MonoSingleton<Player>.Instance.leftOrRight = Dis;
        if (Dis == LeftOrRight.Right)
        {
            v3 = new Vector3(15, 15);
            MonoSingleton<Player>.Instance.transform.eulerAngles = new Vector3(0, 0, -45);
        }
        else
        {
            v3 = new Vector3(-15, 15);
            MonoSingleton<Player>.Instance.transform.eulerAngles = new Vector3(0, 0, 45);
        }
        isAttack = true;
    }
    private void Update()
    {
        if (!isAttack)
        {
            return;
        }
        // The step is in world space and is not scaled by deltaTime.
        transform.position += v3;
    }
    private void OnTriggerEnter2D(Collider2D con)
    {
        // Hits are ignored while the player has isDown set or is already moving.
        if (con.transform.tag == "Floor" && !MonoSingleton<Player>.Instance.isDown&&!MonoSingleton<Player>.Instance.isMove)
        {
            GameObject Pace = MonoSingleton<ObjectPool>.Instance.Spawn("Pace", paceParent);
            Pace.transform.position = con.transform.position;
            DigData._digState = DigState.floor;
            con.gameObject.SetActive(false);
            // i resets as soon as it reaches 1, so every hit that passes the check stops the
            // probe.
            i++;
            if(i == 1)
            {
                i = 0;
                transform.localPosition = Vector3.zero;
                isAttack = false;
                if (MonoSingleton<Player>.Instance.leftOrRight == LeftOrRight.Right)
                {
                    MonoSingleton<Player>.Instance.transform.eulerAngles = new Vector3(0, 0, -45);
                }
                else
                {
                    MonoSingleton<Player>.Instance.transform.eulerAngles = new Vector3(0, 0, 45);
                }
                // The offset to the hit floor is divided by selfAdaption, e.g. (200, 200) with
                // selfAdaption 2 gives (100, 100).
                Vector3 Movepoint = (con.transform.position - MonoSingleton<Player>.Instance.transform.position) / MonoSingleton<DigData>.Instance.selfAdaption;
                MonoSingleton<Player>.Instance.Move(Movepoint, .1f);
            }
        }
     
    }

    public void DestoryPace()
    {
        for(int i = 0; i < paceParent.childCount; i++)
        {
            if(paceParent.GetChild(i).gameObject.activeSelf)
            MonoSingleton<ObjectPool>.Instance.Unspawn(paceParent.GetChild(i).gameObject);
        }
    }
}
