/*
 * Plays one sound effect at a time on a single AudioSource, found or added in Awake. The effect is
 * chosen by SE_KIND index or passed directly, and nothing plays while the SE preference reads 0,
 * which also happens when the key is unset.
 */
using UnityEngine;

/// <summary>
/// SE管理（SettingSEが0の間は鳴らさない）
/// </summary>
public class SeManager : MonoBehaviour
{
    // SE_KINDの順に並べたSE
    public AudioClip[] seClip = new AudioClip[(int)SoundDefine.SE_KIND.Max];
    public AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlaySe(SoundDefine.SE_KIND kind)
    {
        // kind is cast to an index into seClip, an array sized by SE_KIND.Max.
        PlaySe(seClip[(int)kind]);
    }

    public void PlaySe(AudioClip clip)
    {
        if (PlayerPrefs.GetInt(CommonDefine.PREFS_SE) == 0)
        {
            return;
        }
        audioSource.clip = clip;
        // Play on the shared source cuts off any effect still sounding, so a new effect replaces
        // the old one.
        audioSource.Play();
    }
}
