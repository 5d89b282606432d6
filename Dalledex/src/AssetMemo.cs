using UnityEngine;

/// <summary>
/// AssetMemo コンポーネント
/// </summary>
public class AssetMemo : MonoBehaviour
{

	/// <summary>
	/// Private but serialized, so Unity stores the text and shows it in the Inspector.
	/// </summary>
	[SerializeField]
	string _text;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="text">テキスト</param>
	public AssetMemo(string text = "") {
		//　プロパティ Text へのアクセス
		Text = text;
	}
	
	/// <summary>
	/// AssetMemo テキスト
	/// </summary>
	public string Text {
		get { return _text; }      // getter
		set { _text = value; }     // setter
	}
}
