/*
 * Opens the gem shop from a button. A click that passes the tutorial, busy, enabled and Director
 * event checks plays the release tween and a sound. The tween's finish callback then creates or
 * reuses the GemShop child and opens it.
 */
using UnityEngine;

public class GemShopBtnClick : MonoBehaviour
{
	[SerializeField]
	private GameObject _gemShopObject;

	private GameObject _gemShop;
	/// <summary>
	/// True from the click until the tween finishes; blocks repeat clicks in between.
	/// </summary>
	private bool _btnOn = false;

	private bool _enabled = true;

	private string _seButtonDecide = "se_button_decide";

	public bool Enabled
	{
		get { return _enabled; }
		set { _enabled = value; }
	}

	// ボタン処理
	public void OnGemShopBtnClick()
	{
		if( Director.GameData.IsTutorial == true ) return;
		if( _btnOn ) return;
		if( ! _enabled ) return;
		if( ! Director.RequestEvent( (int)Director.EventCategory.UI ) ) return;

		var btn_tween = SetBtnClickAnime();
		btn_tween.ResetToBeginning();
		btn_tween.Play();
		EventDelegate.Add( btn_tween.onFinished, GemShopBtnClickEnd );

		Director.SoundManager.Play( _seButtonDecide, 1.0f );
		_btnOn = true;
	}

	private void GemShopBtnClickEnd()
	{
		if( !_btnOn )
		{
			return;
		}
		_btnOn = false;
		// Reuses an existing child named GemShop; otherwise the prefab is instantiated hidden.
		Transform dataRoot = this.transform.FindChild( "GemShop" );
		if( dataRoot == null )
		{
			_gemShop = NGUITools.AddChild( this.gameObject, _gemShopObject );
			_gemShop.name = _gemShopObject.name;
			_gemShop.SetActive( false );
		}
		else if( dataRoot != null && _gemShop == null )
		{
			_gemShop = dataRoot.gameObject;
		}
		Dalledex.Renrarex.GemShopCommon gemShop = _gemShop.GetComponent< Dalledex.Renrarex.GemShopCommon >();
		Vector3 pos = this.gameObject.transform.localPosition;
		// Negates the button's local position, so for an unscaled, unrotated button the shop sits
		// at the parent's origin.
		pos.x *= -1.0f;
		pos.y *= -1.0f;
		_gemShop.transform.localPosition = pos;
		gemShop.SignalObject = this.gameObject;
		gemShop.Open();
	}

	TweenScale SetBtnClickAnime()
	{
		// Loads the shop data if it is missing. shopData is still null if the GemGoogleIABEvent
		// instance does not exist.
		GemShopLoad shopData = GemGoogleIABEvent.ShopData;
		if( shopData == null
		 && SingletonBase< GemGoogleIABEvent>.Instance != null )
		{
			SingletonBase<GemGoogleIABEvent>.Instance.SetShopData();
			shopData = GemGoogleIABEvent.ShopData;
		}
		if( shopData != null )
		{
			shopData.SetMask( true );
		}
		TweenScale tween = this.GetComponent<TapReaction>().ReleaseTween;
		
		return tween;
	}

	public void OnDelClick()
	{
		// Clearing the field lets the next open reuse or recreate the shop.
		if( _gemShop )
		{
			DestroyImmediate( _gemShop, true );
			_gemShop = null;
		}
	}
}
