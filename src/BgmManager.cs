/*
 * Holds one AudioSource, found on the object or added in Awake, and plays or stops background
 * music on it, skipping playback while the BGM preference reads 0; an unset key also reads 0, so
 * music stays off until the preference is written as 1.
 */
using UnityEngine;

/// <summary>
/// BGM管理（SettingBGMが0の間は鳴らさない）
/// </summary>
public class BgmManager : MonoBehaviour
{
    public AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlayBgm(AudioClip clip)
    {
        // The clip is stored before the check so that BgmMenuSetting can replay it later when BGM
        // is turned back on.
        audioSource.clip = clip;
        if (PlayerPrefs.GetInt(CommonDefine.PREFS_BGM) == 0)
        {
            return;
        }
        audioSource.Play();
    }

    public void StopBgm()
    {
        audioSource.Stop();
    }
}
