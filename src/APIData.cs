/*
 * Base class for each server request. A subclass supplies an action number, and the constructor
 * fills a key/value table with it; for every action except 1 it also adds the stored user ID, auth
 * pass, app version and OS code. Callers add fields with SetRequest, then run Post as a coroutine.
 * Post turns the table into a form, posts it, watches for a 20-second timeout through IsTimeOut
 * and parses the JSON reply. The reply goes to the version check, then to the maintenance check,
 * and reaches the typed callback only when both return false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Networking;
using UnityEngine.Events;


public abstract class APIData
{
    public string requestDataJson;
    /// <summary>
    /// Raw reply text, set by Post only when the request ends without a timeout, network error or
    /// HTTP error.
    /// </summary>
    public string responseDataJson;

    /// <summary>
    /// API　アクションIDを振り分ける
    /// </summary>
    /// <returns></returns>
    protected abstract int actionId();

    /// <summary>
    /// Request fields keyed by form field name; a later write to the same key replaces the earlier
    /// value.
    /// </summary>
    Dictionary<string, object> dic = new Dictionary<string, object>();


    public APIData()
    {
        // Field initializers run before this body, so dic already exists; the action number comes
        // from the subclass override, and each shown override returns a constant.
        dic.Add("action_id", actionId());

       
        // Action 1 is the only one that skips the identity, version and OS fields, so its form
        // carries just action_id plus whatever SetRequest adds.
        if (actionId() != 1)
        {
            dic["userId"] = PlayerPrefs.GetString("UserID");
            //セキュリティ強化
            string auth_pass = PlayerPrefs.GetString("AuthPass");
            dic["authCode"]= auth_pass;
            string str = "API通信用データAuth_Code：Keys:" + dic.Keys + " Values:" + dic.Values;
            Debug.Log(str);
            string VersionName = GetVersion();
            dic["versionId"] = VersionName;
            Debug.Log("バージョン：" + VersionName);
            // Android sends "0", iPhone sends "1", and any other platform, the editor included,
            // sends "-1", so the starting "1" is always overwritten.
            string OsKind = "1";
            if(Application.platform == RuntimePlatform.Android)
            {
                OsKind = "0";
            }else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                OsKind = "1";
            }else
            {
                OsKind = "-1";
            }
            dic["osKind"] = OsKind;
        }
    }

    /// <summary>
    /// Adds or overwrites a field; it must run before Post, because Post reads dic only while
    /// building the form.
    /// </summary>
    public void SetRequest(string key, object value)
    {
        Debug.Log("リクエスト追加  " + key + " : " + value);
        dic[key] = value;
    }

    /// <summary>
    /// Type must be readable by JsonUtility, normally the subclass's Response. TimeOutCallback runs
    /// both on a 20-second timeout and on a network or HTTP error.
    /// </summary>
    public IEnumerator Post<Type>(UnityAction<Type> callback, System.Func<BaseResponse, bool> mentCallback, System.Func<BaseResponse,bool> versionCallback, UnityAction TimeOutCallback)
    {
        var commonObjectFind = CommonObjectFind.GetCommonObjectFind();
        // Set before the form is built and cleared only after the indicator is removed, whether
        // the request times out, fails or succeeds.
        commonObjectFind.commonParameters.isConnecting = true;

        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, object> d in dic)
        {
            // Every value is sent as its ToString text, so a null value throws here before any
            // request is made.
            form.AddField(d.Key, d.Value.ToString());
            
        }

        using var request = UnityWebRequest.Post(NetworkDefine.SERVER_URL, form);
        request.downloadHandler = new DownloadHandlerBuffer();

        //通信中
        commonObjectFind.connectingAction.DisplayConnectingAPI();
        // The indicator shows for 0.4 seconds of scaled game time before the request is sent.
        yield return new WaitForSeconds(0.4f);

        // Post does not yield on the send itself; IsTimeOut polls isDone so it can give up after
        // 20 seconds.
        request.SendWebRequest();

        bool timeoutFlag = false;

        var coroutine = IsTimeOut(request, TimeOutCallback,
            () =>
            {
                timeoutFlag = true;
            });

        yield return coroutine;
        // Cleanup runs on every outcome: the indicator is removed, 0.4 seconds pass, then the
        // shared flag is cleared.
        commonObjectFind.connectingAction.DeleteConnectingAPI();
        yield return new WaitForSeconds(0.4f);
        commonObjectFind.commonParameters.isConnecting = false;

        if (timeoutFlag)
        {
            Debug.Log("Post timeoutFlag = true");
            // TimeOutCallback has already run inside IsTimeOut, so on a timeout nothing else is
            // called.
            yield break;
        }

        // Network errors and HTTP error statuses are treated as failures. Any other reply is
        // parsed as JSON.
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log("Post request.isError:" + request.error);
            TimeOutCallback();
        }
        else
        {
            // The same text is parsed twice, once as Type for the callback and once as
            // BaseResponse for the checks, so the checks work for any Type.
            responseDataJson = request.downloadHandler.text;
            Debug.Log("Post 成功:" + responseDataJson);
            //通常レスポンスJson
            var data = JsonUtility.FromJson<Type>(responseDataJson);
            //Baseに強制キャストして 判定を行う
            BaseResponse BaseData = JsonUtility.FromJson<BaseResponse>(responseDataJson);
            
            //バージョンチェック
            if (versionCallback(BaseData))
            {
                // When the version check returns true, the coroutine ends, so neither the
                // maintenance check nor callback runs.
                yield break;
            }
            //メンテナンスチェック
            if (mentCallback(BaseData))
            {
                yield break;
            }
            callback(data);
            
        }
    }

    /// <summary>
    /// Checks isDone once per frame against unscaled real time. If the request started at 5.0 s,
    /// the first frame at 25.0 s or later runs TimeOutAction, then TimeoutResultAction, and stops.
    /// If the request finishes first, neither runs.
    /// </summary>
    IEnumerator IsTimeOut(UnityWebRequest sendData, UnityAction TimeOutAction, UnityAction TimeoutResultAction)
    {
        Debug.Log("IsTimeOut");
        float startTime = Time.realtimeSinceStartup;
        float diffTime = 0;
        while (!sendData.isDone)
        {
            float now = Time.realtimeSinceStartup;
            diffTime = now - startTime;
            if (diffTime >= 20)
            {
                TimeOutAction();
                TimeoutResultAction();
                yield break;
            }
            yield return null;
        }

        Debug.Log("IsTimeOut 成功:" + diffTime);
    }
    /// <summary>
    /// The versionId sent to the server is this fixed string, not a value read from the platform.
    /// </summary>
    string GetVersion()
    {
        return "0.0.1";
    }
    /// <summary>
    /// Reads the Android versionCode integer through the Java bridge and returns it as text.
    /// </summary>
    string GetAppVersionName_Android()
    {
        using (var jPackageInfo = GetPackageInfo())
        {
            Debug.Log(jPackageInfo.Get<int>("versionCode"));
            return jPackageInfo.Get<int>("versionCode").ToString();
        }
    }
    /// <summary>
    /// Goes from UnityPlayer's current activity to the application context and package manager,
    /// then asks for this package's PackageInfo with GET_ACTIVITIES. Each intermediate Java object
    /// is disposed on exit; the caller owns and disposes the returned object.
    /// </summary>
    static AndroidJavaObject GetPackageInfo()
    {
        using (var jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var jCurrentActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            using (AndroidJavaObject jApplicationInfo = jCurrentActivity.Call<AndroidJavaObject>("getApplicationContext"),
                    jPackageManager = jApplicationInfo.Call<AndroidJavaObject>("getPackageManager"))
            using (AndroidJavaClass jPackageManager_LayoutParams = new AndroidJavaClass("android.content.pm.PackageManager"))
            {
                return jPackageManager.Call<AndroidJavaObject>("getPackageInfo",
                    jApplicationInfo.Call<String>("getPackageName"),
                    jPackageManager_LayoutParams.GetStatic<int>("GET_ACTIVITIES"));
            }
        }
    }
    //API レスポンス 共通クラス
    //メンテナンス,アップデート情報
    [System.Serializable]
    public class BaseResponse
    {
        /// <summary>
        /// Filled by JsonUtility from the same reply as the typed response; fields missing from the
        /// JSON keep their default values.
        /// </summary>
        public bool result;
        public string errCode;
        public string menteEndTime;
        public VersionClassAPIData update_version;
    }
}
