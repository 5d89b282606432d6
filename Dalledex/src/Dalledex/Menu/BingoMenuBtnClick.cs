/*
 * Handles a bingo menu button press. BtnClickAnim restarts the scale tween that BingoMenuData
 * supplies for this button. When the tween ends, ReturnBingoMenuBtnClick hides the mask, plays the
 * serialized sound, deletes the shown card and sets the menu's root_id to 0.
 */
using UnityEngine;

namespace Dalledex.Menu
{
public class BingoMenuBtnClick : MonoBehaviour {
	private BingoMenuData _bingomenuData;

	[UnityEngine.SerializeField]
	private string _seName;

	void Start () 
	{
		// Found by object name once, so BtnClickAnim and its callback only work after Start has
		// run.
		_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();
	}

	public void BtnClickAnim()
	{
		var lt_TweenScale = _bingomenuData.SetBtnClickAnime(this.gameObject);
		lt_TweenScale.ResetToBeginning();
		lt_TweenScale.Play();
		
		EventDelegate.Add( lt_TweenScale.onFinished, ReturnBingoMenuBtnClick );
	}

	public void ReturnBingoMenuBtnClick()
	{
		_bingomenuData.SetMaskDisp(false);
		_bingomenuData.SePlay(_seName);

		GameObject lt_BingoSelectObj = GameObject.Find("BingoMenuSelect").gameObject;
		GenerateBingoCard lt_GenerateBingoCard = lt_BingoSelectObj.transform.Find("MainContent").GetComponent<GenerateBingoCard>();
		lt_GenerateBingoCard.DeleteCard();		//カードの表示を削除

		SceneBingoMenu lt_SceneBingoMenu =GameObject.Find("BingoMenu").GetComponent<SceneBingoMenu>();
		lt_SceneBingoMenu.root_id = 0;			//TopMenu SelectBingoButton
	}

	
	// Update is called once per frame
	void Update () {}
}
}
