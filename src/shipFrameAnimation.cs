using UnityEngine;
using UnityEngine.UI;

public class shipFrameAnimation : MonoBehaviour
{
    public Sprite[] rightSprite;
    public Sprite[] leftSprite;
    public Sprite stopSprite;
    private Image selfImage;
    private Sprite[] tempSprite;
    private int i;

    void Start()
    {
        selfImage = GetComponent<Image>();
        InvokeRepeating("Animation", 0, 0.15f);
    }
    /// <summary>
    /// Animation holds during descent or after a pass, and also until StepNumber is at least 1.
    /// </summary>
    void Animation()
    {
        if(MonoSingleton<Player>.Instance.isDown|| MonoSingleton<DigData>.Instance.isPass)
        {
            return;
        }
        if (MonoSingleton<DigData>.Instance.StepNumber>=1)
        {
            switch (MonoSingleton<Player>.Instance.leftOrRight)
            {
                case LeftOrRight.Left:
                    tempSprite = leftSprite;
                    break;
                case LeftOrRight.Right:
                    tempSprite = rightSprite;
                    break;
            }
            // tempSprite stays null until the first switch runs, and leftOrRight always picks one
            // of the two sets. i can be past the end of the other, shorter set after a turn.
            selfImage.sprite = tempSprite[i % tempSprite.Length];
            i++;
            if (i >= tempSprite.Length)
            {
                i = 0;
            }
        }

    }
}
