/*
 * Starts automatic play and picks a side to dig. Clicking hides the auto button, sets the shared
 * isAuto flag, makes the player take one step and then attacks. Each attack adds one to DigData's
 * step counter and attacks toward the side of the layer-9 collider nearest the player, or toward a
 * random side when the circle finds none.
 */
using UnityEngine;
using static Define;


public class Auto : MonoSingleton<Auto>
{
    /// <summary>
    /// Static, so every Auto instance sees the same value; EndGame.HarvestShow sets it back to
    /// false.
    /// </summary>
    public static bool isAuto = false;
    public Transform player;
    public GameObject autoBut;
    public void OclickAuto()
    {
        autoBut.SetActive(false);
        isAuto = true;
        (MonoSingleton<Player>.Instance).OneStep();
        AutoAttack();
    }

    public void AutoAttack()
    {
        MonoSingleton<DigData>.Instance.StepNumber += 1;
        MonoSingleton<Dig>.Instance.Attack(MinDisRes());
    }
    /// <summary>
    /// Returns Right only when the nearest collider is strictly to the right of the player. Equal x
    /// falls to Left, e.g. a collider at x 100 with the player at x 100 gives Left.
    /// </summary>
    public LeftOrRight MinDisRes()
    {
        LeftOrRight leftOrRight;
        // Mask 512 is layer 9 only. The circle is 50 units above this object with radius 150.
        Collider2D[] col = Physics2D.OverlapCircleAll(transform.position + Vector3.up * 50, 150f, 512);
        if (col.Length > 0)
        {
            Collider2D nearest = col[0];
            foreach (Collider2D item in col)
            {
                // The circle decides which colliders count, but the distance is measured to the
                // player and not to the circle's centre.
                if (Vector3.Distance(item.transform.position, player.position) < Vector3.Distance(nearest.transform.position, player.position))
                {
                    nearest = item;
                }
            }
            if (nearest.transform.position.x > player.position.x)
            {
                return LeftOrRight.Right;
            }
            else
            {
                return LeftOrRight.Left;
            }
        }
        else
        {
            // The integer overload of Random.Range excludes the upper bound, so x is 0 or 1 and
            // each side has an even chance.
            int x = Random.Range(0, 2);
            if (x == 0)
            {
                leftOrRight = LeftOrRight.Right;
            }
            else
            {
                leftOrRight = LeftOrRight.Left;
            }
            return leftOrRight;
        }
    }
}
