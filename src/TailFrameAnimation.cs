/*
 * Every 0.15 s while enabled, advances the Image through its sprites with no conditions. It wraps
 * to the first after the last and keeps the index across disables.
 */
using UnityEngine;
using UnityEngine.UI;

public class TailFrameAnimation : MonoBehaviour
{
    public Sprite[] sprites;

    private Image selfImage;

    private int i;

    void Start()
    {
        selfImage = GetComponent<Image>();
    }

    private void OnEnable()
    {
        InvokeRepeating("Animation", 0, 0.15f);
    }
    private void OnDisable()
    {
        CancelInvoke("Animation");
    }

    void Animation()
    {
        selfImage.sprite = sprites[i];
        i++;
        if (i >= sprites.Length)
        {
            i = 0;
        }
    }
}
