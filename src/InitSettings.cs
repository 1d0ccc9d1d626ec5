using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// スクリプトを直リンクすると影響が大きいので、
/// 最低限の初期化用スクリプトをここで記載
/// </summary>
public class InitSettings : MonoBehaviour {
    /// <summary>
    /// Public serialized field: the Title default applies only where the scene does not set another
    /// value.
    /// </summary>
    public CommonDefine.SCENE_NAME initScene = CommonDefine.SCENE_NAME.Title;
    public void SetSoundVolume()
    {
    }
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
