/*
 * Opens the DialogCommon on _dialogBase above other dialogs with the given Id and optionally one
 * message argument. OnYesClick then destroys the game object this component is on.
 */
using UnityEngine;

public class WarningBtnShopError : MonoBehaviour
{				
	[SerializeField]
	GameObject	_dialogBase;

	private GameObject	_objClone;

	//Openのコールで最初に呼ばれる
	public void OpenDialog( string id )
	{
		// Points at this component's own object, so OnYesClick removes the whole dialog object.
		this._objClone = this.gameObject;
		UIPanel panel = this._dialogBase.GetComponent<UIPanel>();
		panel.depth = 4000;			//他のダイアログより前に持ってくる
		
		DialogCommon dialogCommon = this._dialogBase.GetComponent<DialogCommon>();
		dialogCommon.Id = id;
		dialogCommon.Open();
	}
	public void OpenDialog( string id, string mess )
	{
		this._objClone = this.gameObject;
		UIPanel panel = this._dialogBase.GetComponent<UIPanel>();
		panel.depth = 4000;			//他のダイアログより前に持ってくる
		
		DialogCommon dialogCommon = this._dialogBase.GetComponent<DialogCommon>();
		dialogCommon.Id = id;
		string [] strArgs;
		strArgs = new string[1]{mess};
		// The text is passed as the single message argument.
		dialogCommon.SetMessageArgs( strArgs );
		dialogCommon.Open();
	}

	public void OnYesClick()
	{
		if( this._objClone!=null )
		{
			DestroyImmediate( this._objClone, true );
			this._objClone = null;
		}
	}
}
