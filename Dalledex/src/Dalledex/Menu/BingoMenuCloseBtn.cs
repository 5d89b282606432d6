/*
 * Closes the bingo detail window in two tween stages. The button's own click tween runs first,
 * then CloseDetail plays the sound and restarts the BingoPlate scale tween. When that tween ends,
 * HideDlogWindow has SceneBingoMenu hide BingoMenuDetail and hides the mask.
 */
using UnityEngine;

namespace Dalledex.Menu
{
public class BingoMenuCloseBtn : MonoBehaviour {

	[UnityEngine.SerializeField]
	private string _seName;

	private BingoMenuData _bingomenuData;

	// Use this for initialization
	void Start () {
		_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();
	}
	
	public void BtnClickAnim()
	{
		var lt_TweenScale = _bingomenuData.SetBtnClickAnime(this.gameObject);
		lt_TweenScale.ResetToBeginning();
		lt_TweenScale.PlayForward();
		
		EventDelegate.Add( lt_TweenScale.onFinished, CloseDetail );
	}

	public void CloseDetail()
	{
		_bingomenuData.SePlay(_seName);

		GameObject lt_DetailBox			    = GameObject.Find("BingoMenuDetail").gameObject;
		TweenScale lt_DetailBoxtweenScale	= lt_DetailBox.transform.Find("BingoPlate").GetComponent<TweenScale>();
		lt_DetailBoxtweenScale.ResetToBeginning();
		lt_DetailBoxtweenScale.PlayForward();	
		// Set replaces any handlers already on the plate tween, so only HideDlogWindow runs when
		// it ends.
		EventDelegate.Set( lt_DetailBoxtweenScale.onFinished, HideDlogWindow );
	
	}

	public void HideDlogWindow()
	{
		SceneBingoMenu lt_SceneBingoMenu =GameObject.Find("BingoMenu").GetComponent<SceneBingoMenu>();
		lt_SceneBingoMenu.WarningDisp(false,"BingoMenuDetail");
		_bingomenuData.SetMaskDisp(false);

	}

	// Update is called once per frame
	void Update () {}
}
}
