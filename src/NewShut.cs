/*
 * On enable, re-assigns BigCheckpoint to refresh stage data and clears LastLength. It then shows
 * the stage picture at index BigCheckpoint - 2 with PassLength. OnClick hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NewShut : MonoBehaviour
{
    public Image newShutShow;
    public Sprite[] newShutSprite;
    public TextMeshProUGUI NewShutPassLength;

    private void OnEnable()
    {
        MonoSingleton<DigData>.Instance.BigCheckpoint = MonoSingleton<DigData>.Instance.BigCheckpoint;
        MonoSingleton<DigData>.Instance.LastLength = 0;
        newShutShow.sprite = newShutSprite[MonoSingleton<DigData>.Instance.BigCheckpoint-2];
        NewShutPassLength.text = MonoSingleton<DigData>.Instance.PassLength+"ly";
    }
    public void OnClick()
    {
        gameObject.SetActive(false);
    }
}
