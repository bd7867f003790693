/*
 * When enabled, moves to the player's position, gives the backgrounds and ball the current
 * checkpoint's sprites and fades the backgrounds in. Disabling resets them to clear white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BigShutUI : MonoBehaviour
{
    public Image[] bgBig;
    public Sprite[] bgBigSprite;
    public Image ball;
    public Sprite[] ballSprite;

    private void OnEnable()
    {
        transform.position = MonoSingleton<Player>.Instance.transform.position;
        for (int i = 0; i < bgBig.Length; i++)
        {
            // The sprite arrays are offset by two, so checkpoint 3 reads element 1. BigCheckpoint
            // must therefore be at least 2.
            bgBig[i].sprite = bgBigSprite[MonoSingleton<DigData>.Instance.BigCheckpoint-2];
        }
        ball.sprite = ballSprite[MonoSingleton<DigData>.Instance.BigCheckpoint - 2];
        StartCoroutine(ImageColorChange());
    }

    IEnumerator ImageColorChange()
    {
        int i = 0;
        while (i<100)
        {
            i++;
            for (int j = 0; j < bgBig.Length; j++)
            {
                // Alpha rises by 0.01 per frame, so 100 frames take it from 0 (where OnDisable
                // leaves it) to 1.
                bgBig[j].color += new Color(0, 0, 0, 0.01f);
            }
            yield return null;
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < bgBig.Length; i++)
        {
            bgBig[i].color = new Color(1, 1, 1, 0);
        }
    }

}
