using UnityEngine;

/// <summary>
/// A scene with no setup of its own beyond SceneBase.Start.
/// </summary>
public class NetworkScene : SceneBase
{

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //シーン更新
    public override void StartScene()
    {

    }

    public void CallbackAddUser()
    {

    }
}
