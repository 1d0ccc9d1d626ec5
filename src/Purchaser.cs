using UnityEngine;

/// <summary>
/// 課金処理（共通オブジェクトに置く）
/// </summary>
public class Purchaser : MonoBehaviour
{
}
