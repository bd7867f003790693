/*
 * Every 0.15 s while enabled, advances the Image to the next sprite and wraps to the first after
 * the last. Frames hold while Player.isDown, and the index keeps its place across disables.
 */
using UnityEngine;
using UnityEngine.UI;
public class FrameAnimation : MonoBehaviour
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
        if (MonoSingleton<Player>.Instance.isDown==false)
        {
            selfImage.sprite = sprites[i];
            i++;
            if (i >= sprites.Length)
            {
                i = 0;
            }
        }
        
    }
}
