/*
 * Starts a gem purchase from a shop button. OnGemBuyClick shares ShopData through the static
 * GemGoogleIABEvent.ShopData and ignores the tap while GemBuyNow is set. Otherwise it masks the
 * shop, then plays the release tween and the decide sound. When the tween finishes,
 * OnGemBuyClickEnd passes BuyData and the signal object to the shop and calls
 * OnServerGetDeveloperPayload.
 */
using UnityEngine;

public class GemBuyBtnClick : MonoBehaviour
{
    private GemShopLoad _shopData = null;
    private Dalledex.Model.ShopLineup _buyData = null;
    private GameObject _shopSignalObj = null;

    private string _seButtonDecide = "se_button_decide";

    public GemShopLoad ShopData
    {
        get { return this._shopData; }
        set { this._shopData = value; }
    }
    public Dalledex.Model.ShopLineup BuyData
    {
        get { return this._buyData; }
        set { this._buyData = value; }
    }
    public GameObject ShopSignalObj
    {
        get { return this._shopSignalObj;}
        set { this._shopSignalObj = value;}
    }
    public void OnGemBuyClick ()
    {
        // The static is assigned before the check, so the GemBuyNow test reads this button's shop.
        GemGoogleIABEvent.ShopData = ShopData;
        if( GemGoogleIABEvent.ShopData.GemBuyNow )
        {
            return;
        }
        GemGoogleIABEvent.ShopData.SetMask(true);
        var _tweenScale = GetComponent<TapReaction>().ReleaseTween;
        _tweenScale.ResetToBeginning();
        _tweenScale.Play();
        EventDelegate.Add(_tweenScale.onFinished, this.OnGemBuyClickEnd);
        Director.SoundManager.Play( this._seButtonDecide, 1.0f );
    }
    // 購入
    private void OnGemBuyClickEnd()
    {
        // Both ShopData and ShopSignalObj must be set. If either is null, nothing is started, and
        // this handler does not turn off the mask set in OnGemBuyClick.
        if( null != ShopData && null != this._shopSignalObj )
        {
            ShopData.ShopBuyData = this.BuyData;
            GemGoogleIABEvent.ShopData = ShopData;
            GemGoogleIABEvent.ShopData.ShopCommonObj = this._shopSignalObj;
            GemGoogleIABEvent.ShopData.OnServerGetDeveloperPayload();
        }
    }
}
