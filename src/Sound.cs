using System.Collections;
using UnityEngine;

/// <summary>
/// 声音管理: effects and background music, each muted by its own setting (1 on, 0 off).
/// </summary>
public class Sound : MonoSingleton<Sound>
{
    public AudioSource effectSource;
    public AudioSource bgSource;
    [Tooltip("音效, 以名字播放")]
    public AudioClip[] effectClips;
    [Tooltip("设置面板")]
    public GameObject setPanel;
    public bool isSet;
    private int isEffect = 1;
    private int isBGSound = 1;

    public int IsEffect
    {
        get { return isEffect; }
        set
        {
            isEffect = value;
            effectSource.mute = isEffect == 0;
        }
    }

    public int IsBGSound
    {
        get { return isBGSound; }
        set
        {
            isBGSound = value;
            bgSource.mute = isBGSound == 0;
        }
    }

    public void playEffect(string name)
    {
        if (IsEffect == 0)
        {
            return;
        }
        foreach (AudioClip clip in effectClips)
        {
            if (clip.name == name)
            {
                effectSource.PlayOneShot(clip);
                return;
            }
        }
    }

    /// <summary>
    /// Fades the effects out over n frames, then stops them and restores the volume.
    /// </summary>
    public void EffectGra(int n)
    {
        StartCoroutine(EffectFade(n));
    }

    IEnumerator EffectFade(int n)
    {
        float volume = effectSource.volume;
        for (int i = 0; i < n; i++)
        {
            effectSource.volume -= volume / n;
            yield return null;
        }
        effectSource.Stop();
        effectSource.volume = volume;
    }

    public void OclickSet()
    {
        isSet = !isSet;
        setPanel.SetActive(isSet);
    }
}
