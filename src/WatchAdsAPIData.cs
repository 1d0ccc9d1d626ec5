/*
 * Defines the ad-watched request, which reads back user data and a result flag.
 */
using UnityEngine;

/// <summary>
/// 広告視聴
/// </summary>
public class WatchAdsAPIData : APIData
{
    protected override int actionId()
    {
        return 16;
    }

    public class Response : APIData.BaseResponse
    {
        public TblUser userData;
        public bool adsResult;
    }
}
