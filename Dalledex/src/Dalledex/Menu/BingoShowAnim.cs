/*
 * Each time the object is enabled, it replays its own TweenScale from the start and sets
 * ShowDlogWindow as the tween's only finish callback.
 */
using UnityEngine;

namespace Dalledex.Menu
{
public class BingoShowAnim : MonoBehaviour {

	private BingoMenuData _bingomenuData;

	// Use this for initialization
	void Start () {
	
	}
	
	/// シーンが呼び出されたらダイアログを開き、UIなどを調整する
	void OnEnable()
	{
		// シーン情報の取得
		_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();

		ShowDlog();
	}

	/// ダイアログを開く
	public void ShowDlog()
	{
		TweenScale anime = gameObject.GetComponent<TweenScale>();
		anime.ResetToBeginning();
		anime.Play();
		// Set replaces the callback list rather than appending, so enabling the object again does
		// not queue the callback twice.
		EventDelegate.Set( anime.onFinished , ShowDlogWindow );
	}

	public void ShowDlogWindow()
	{
	}
}
}
