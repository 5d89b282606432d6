using UnityEngine;

public class ShakeTradeDialogBase : MonoBehaviour {
	[SerializeField]
	private GameObject _goBase;
	
	/// 表示ベースアクセサ
	public GameObject DispBase {
		get { return this._dispBase; }
		set { this._dispBase = value; }
	}
	/// 破棄用アクセサ
	public GameObject DestroyObj {
		get { return this._destroyObj; }
		set { this._destroyObj = value; }
	}
	
	/// 表示ベースオブジェクト
	private GameObject _dispBase;
	/// 破棄用オブジェクト
	private GameObject _destroyObj;
	
	
/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		// The collider is 1.5× the UI size so it covers the whole screen and blocks touches behind
		// the dialog.
		if(null != this._goBase) {
			BoxCollider bc = this._goBase.GetComponent<BoxCollider>();
			bc.size = new Vector3((float)Director.UIWidth * 1.5f, (float)Director.UIHeight * 1.5f, 1.0f);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		
	}
	
	/// <summary>
	/// Raises the yes button click event.
	/// </summary>
	public void OnYesBtnClick() {
		this.Close();
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close() {
		// Throws if DispBase was never assigned. The common dialog's callback and close animation
		// run before the object is destroyed.
		this._dispBase.GetComponent<ShakeTradeDialogCommon>().OnYesBtnClick();
		
		if(null != this._destroyObj) {
			GameObject.DestroyImmediate(this._destroyObj, true);
			this._destroyObj = null;
		}
	}
}
