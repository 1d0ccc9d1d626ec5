/// <summary>
/// Androidでの購入情報
/// </summary>
public class AndroidPurchaseInfo
{
    /// <summary>
    /// Fields start empty rather than null, so unset values read as "".
    /// </summary>
    public string productId = string.Empty;
    public string purchaseToken = string.Empty;
    public string orderId = string.Empty;
}
