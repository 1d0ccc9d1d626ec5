/// <summary>
/// エラーコード
/// </summary>
public class ErrorCodeDefine
{
    /// <summary>
    /// These are const strings, so they can serve as switch case labels; each follows the pattern
    /// EC plus four digits.
    /// </summary>
    public const string NON_DIA = "EC0001";
    public const string NON_COIN = "EC0002";
    public const string NON_STAMINA = "EC0003";
    public const string OVER_STAMINA = "EC0004";
    public const string OVER_LEVEL = "EC0005";
    public const string NON_GACHA = "EC0006";
    public const string NON_EXP = "EC0007";
    public const string NON_BUY_COIN = "EC0008";
    /// <summary>
    /// Sits apart from the EC000x run above.
    /// </summary>
    public const string PURCHASE_NOT_CONFIRM = "EC9101";
}
