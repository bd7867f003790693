/*
 * A pooled object whose scale is set back to one on each spawn.
 */
using UnityEngine;

public class Pace : ReusableObject
{
    public override void OnSpawn()
    {
        transform.localScale = Vector3.one;
    }

    public override void OnUnSpawn()
    {
    }
}
