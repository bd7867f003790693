/*
 * Every 0.2 s, chooses the stand, move or result frames from DigData.pepoleState. It advances the
 * Image through them only while Player.isDown is set and the chosen set is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PepoleFrameAnimation : MonoBehaviour
{
    public Sprite[] spriteStand;
    public Sprite[] spriteMove;
    public Sprite[] spriteResult;
    private Sprite[] spriteTemp;
    private int i;

    private Image selfImage;



    void Start()
    {
        InvokeRepeating("Animation",0,0.2f);
        selfImage = GetComponent<Image>();
    }

    private void Animation()
    {
        switch (MonoSingleton<DigData>.Instance.pepoleState)
        {
            case PepoleState.stand:
                spriteTemp = spriteStand;
                break;
            case PepoleState.move:
                spriteTemp = spriteMove;
                break;
            case PepoleState.result:
                spriteTemp = spriteResult;
                break;
        }

        if(MonoSingleton<Player>.Instance.isDown&&spriteTemp!=null&&spriteTemp.Length>0)
        {
            // Wraps before use because a state change can leave i past the end of a shorter set;
            // for example, i = 5 on a 3-frame set restarts at 0.
            if (i >= spriteTemp.Length)
            {
                i = 0;
            }
            selfImage.sprite = spriteTemp[i];
            i++;
        }


    }
}
