using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;


public class CommonObjectFind : MonoBehaviour {
	[System.NonSerialized]
	public SceneChangeManager	sceneChangeManager;
	[System.NonSerialized]
	public PopupManager			popupManager;
	[System.NonSerialized]
	public CommonParameters		commonParameters;
	[System.NonSerialized]
	public MstData mstData;

	public GameObject 						sceneChangeBlackout;
	public Purchaser						purchaser;
    public AdsManager                       adsManager;

    /**
     * 通信中画面
     */
    public WaitAction                     connectingAction;

    public WaitAction                     loadingAction;
    /// <summary>
    /// SEManager
    /// </summary>
    public GameObject seManager;
    /// <summary>
    /// BGMManager
    /// </summary>
    public GameObject bgmManager;


    // Use this for initialization
    void Start () {

        //Logcat消去
        Debug.unityLogger.logEnabled = false;

		//GameObject取得
		GetObjects();

        //広告
        string appId = string.Empty;

#if UNITY_IPHONE
        //広告ID(IOS)
        appId = "YOUR_ADMOB_APP_ID";

#elif UNITY_ANDROID
        //広告ID(ANDROID)
        appId = "YOUR_ADMOB_APP_ID";
#endif
        LoadInitScene();
        // Initialize the Google Mobile Ads SDK.


        MobileAds.Initialize(appId);
    }

	public static CommonObjectFind GetCommonObjectFind(){

		GameObject commonObject = GameObject.Find("CommonObject");
		return commonObject.GetComponent<CommonObjectFind>();
	}

	void GetObjects(){

		//SceneChangeManagerの取得に失敗した時
		sceneChangeManager = gameObject.GetComponent<SceneChangeManager>();
		if (sceneChangeManager == null) {
			Debug.LogWarning("!! SceneChangeManagerの取得に失敗しました !!");
		}

		//PopupManagerの取得に失敗した時
		popupManager = gameObject.GetComponent<PopupManager>();
		if (popupManager == null) {
			Debug.LogWarning("!! PopupManagerの取得に失敗しました !!");
		}

		//CommonParametersの取得に失敗した時
		commonParameters = gameObject.GetComponent<CommonParameters>();
		if (commonParameters == null) {
			Debug.LogWarning("!! CommonParametersの取得に失敗しました !!");
		}

		//MstDataの取得に失敗した時
		mstData = gameObject.GetComponent<MstData>();
		if (mstData == null) {
			Debug.LogWarning("!! MstDataの取得に失敗しました !!");
		}

        //AdsManagerの取得に失敗した時
        adsManager = gameObject.GetComponent<AdsManager>();
        if (adsManager == null)
        {
            Debug.LogWarning("!! AdsManagerの取得に失敗しました !!");
        }

        sceneChangeBlackout = GameObject.Find("SceneChangeBlackout");
		seManager = GameObject.Find("SeManager");
        bgmManager = GameObject.Find("BgmManager");

		purchaser = gameObject.GetComponent<Purchaser>();
		if (purchaser == null) {
			Debug.LogWarning("!! Purchaserの取得に失敗しました !!");
		}

        var _connectingObject = GameObject.Find("ConnectingCanvas");
        if (_connectingObject == null)
        {
            Debug.LogWarning("!! ConnectingCanvasの取得に失敗しました !!");
            return;
        }
        connectingAction = _connectingObject.GetComponent<WaitAction>();
        if (connectingAction == null)
        {
            Debug.LogWarning("!! waitActionの取得に失敗しました !!");
            return;
        }

        var _loadingObject = GameObject.Find("LoadingCanvas");
        if (_loadingObject == null)
        {
            Debug.LogWarning("!! LoadingCanvasの取得に失敗しました !!");
            return;
        }
        loadingAction = _loadingObject.GetComponent<WaitAction>();
        if (loadingAction == null)
        {
            Debug.LogWarning("!! waitActionの取得に失敗しました !!");
            return;
        }
    }

    /// <summary>
    /// 最初のシーンを読み込む
    /// </summary>
    private void LoadInitScene()
    {
        //ロードしてるシーンを閉じる
        var _sceneCount = SceneManager.sceneCount;
        Scene _findScene;
        for (var _i = 0;_i < _sceneCount; _i++)
        {
            _findScene = SceneManager.GetSceneAt(_i);
            //Commonシーンは残す
            if(_findScene.name == CommonDefine.SCENE_NAME.Common.ToString()){
                continue;
            }
            SceneManager.UnloadSceneAsync(_findScene.name);
        }

        //ロゴシーンロード
        commonParameters.nowScene = CommonDefine.SCENE_NAME.Logo;
        SceneManager.LoadScene(CommonDefine.SCENE_NAME.Logo.ToString(),LoadSceneMode.Additive);
    }
}
