/*
 * OpenDialog opens the DialogCommon on _dialogBase. OnYesClick sets the shop's GemBuyNow flag and
 * destroys this component's own game object.
 */
using UnityEngine;

public class WarningBtnWayGemBuy : MonoBehaviour
{				
	[SerializeField]
	GameObject	_dialogBase;

	private GameObject	_objClone;

	//Openのコールで最初に呼ばれる
	public void OpenDialog()
	{
		this._objClone = this.gameObject;
		
		DialogCommon dialogCommon = this._dialogBase.GetComponent<DialogCommon>();
		dialogCommon.Open();
	}

	public void OnYesClick()
	{
		// The flag is set before the dialog object is destroyed.
		GemGoogleIABEvent.ShopData.GemBuyNow = true;
		if( this._objClone!=null )
		{
			DestroyImmediate( this._objClone, true );
			this._objClone = null;
		}
	}
}
