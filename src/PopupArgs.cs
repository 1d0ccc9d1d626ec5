using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ポップアップ表示用の引数
/// </summary>
public class PopupArgs
{
    // プレハブのパス
    public string resourcePath;
    // 子オブジェクト名と表示するテキスト
    public Dictionary<string, string> dicText = new Dictionary<string, string>();
    // 子オブジェクト名と表示する画像
    public Dictionary<string, Sprite> dicSprite = new Dictionary<string, Sprite>();
}
