/*
 * A pooled text that rises 10 units per frame for 15 frames and then unspawns itself. Its alpha
 * drops by 0.5 at the start, returns on frame 5 and drops again on frame 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RewardAddMoney : ReusableObject
{
    TextMeshProUGUI moneyText;

    private void Start()
    {
        moneyText = GetComponent<TextMeshProUGUI>();
    }
    public override void OnSpawn()
    {
        StartCoroutine(MoveMoney());
    }

    IEnumerator MoveMoney()
    {
        // The one-frame wait lets Start assign moneyText before it is used on the first spawn.
        yield return null;
        moneyText.color =moneyText.color- new Color(0, 0, 0, 0.5f);
        int i = 0;
        while (i <15)
        {
            i++;
            transform.position+=Vector3.up * 10;
            if (i==5)
            {
                moneyText.color = moneyText.color + new Color(0, 0, 0, 0.5f);
            }
            if (i == 10)
            {
                moneyText.color = moneyText.color - new Color(0, 0, 0, 0.5f);
            }
            yield return null;
        }
        MonoSingleton<ObjectPool>.Instance.Unspawn(gameObject);
    }

    public override void OnUnSpawn()
    {
        // Adds back the 0.5 alpha taken on frame 10, so the next spawn starts from the same
        // colour.
        moneyText.color = moneyText.color + new Color(0, 0, 0, 0.5f);

    }


}
