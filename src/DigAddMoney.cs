/*
 * A pooled floating label. On spawn it shrinks by 0.02 and rises 20 units every frame until its
 * scale drops below zero, about 51 frames, and then unspawns itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DigAddMoney : ReusableObject
{
    float i;
    public override void OnSpawn()
    {
        i = 1;
        transform.localScale = Vector3.one;
        StartCoroutine(UpMove());
    }

    IEnumerator UpMove()
    {
        while (i>=0)
        {
            i -= 0.02f;
            transform.localScale = Vector3.one * i;
            transform.localPosition += Vector3.up * 20;
            yield return null;
        }
        MonoSingleton<ObjectPool>.Instance.Unspawn(gameObject);
    }

    public override void OnUnSpawn()
    {
       
    }
}
