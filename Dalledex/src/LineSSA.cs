/*
 * Plays the SEF_bingo_line_panel one-shot animation under this object and plays the configured
 * sound as it is created. On exit it shows three achievement marks on the BingoPlate's anim
 * controller, chosen from axisID and lineID. Both the controller and BingoGetData are found by
 * name in Awake.
 */
using UnityEngine;

public class LineSSA : MonoBehaviour {

	private OneShotSSA _lineSSA;
	private Script_SpriteStudio_DrawManagerView _lineDMV;

	private Dalledex.BingoGet.BingoGetAnimController _bingoController;

	/// <summary>
	/// Expected 1 to 3; any other value falls back to the marks for 1.
	/// </summary>
	[SerializeField]
	public int lineID;

   	/// <summary>
   	/// 0 picks consecutive marks; every other value picks marks three apart.
   	/// </summary>
   	[SerializeField]
   	public int axisID;

	[SerializeField]
	private string _seName;

	private BingoGetData _bingoGetData;

	void Awake() {
		_bingoController = GameObject.Find("BingoPlate").GetComponent<Dalledex.BingoGet.BingoGetAnimController>();
		_bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
	}

	private void Update() {
	}

	public void	SetLineSSAStart(ResourceCache cache, Vector3 pos, Vector3 rot, int drawOfs) {
		if( _lineSSA == null ) {
			GameObject obj = cache.GetResource("SEF_bingo_line_panel", typeof(GameObject)) as GameObject;

			if( obj != null ) {
				_lineSSA = OneShotSSA.Factory(obj);
				if( _lineSSA != null ) {
					// The sound plays only when a new instance is built, not on repeat start
					// calls.
					_bingoGetData.SePlay(_seName);
					_lineSSA.transform.parent = transform;
					_lineSSA.gameObject.layer = LayerMask.NameToLayer("UI");
					
					_lineSSA.transform.localPosition = pos;
					_lineSSA.transform.localScale = gameObject.transform.localScale;
					_lineSSA.transform.localRotation = Quaternion.Euler( rot );
					
					_lineDMV = _lineSSA.SSView;
					_lineDMV.OffsetDrawQueue = drawOfs;

					_lineSSA.ExitCallback = delegate() {
						SetLineSSAEnd();
						return false;
					};
				}
			}
		}
		else {
			_lineSSA.transform.localPosition = pos;
			_lineDMV.OffsetDrawQueue = drawOfs;
		}
	}

	/// <summary>
	/// Marks run from 1 to 9, and each case shows one set of three.
	/// </summary>
	private void	SetLineSSAEnd() {

		// 出現アイコン処理
		// H
		if( axisID == 0 ) {
			// Marks are 3 × (lineID − 1) + 1, +2 and +3; for example, lineID 2 gives 4, 5, 6.
			switch( lineID ) {
			case 1:
				_bingoController.ShowAchieveMark(1);
				_bingoController.ShowAchieveMark(2);
				_bingoController.ShowAchieveMark(3);
				break;
			case 2:
				_bingoController.ShowAchieveMark(4);
				_bingoController.ShowAchieveMark(5);
				_bingoController.ShowAchieveMark(6);
				break;
			case 3:
				_bingoController.ShowAchieveMark(7);
				_bingoController.ShowAchieveMark(8);
				_bingoController.ShowAchieveMark(9);
				break;
			default:
				_bingoController.ShowAchieveMark(1);
				_bingoController.ShowAchieveMark(2);
				_bingoController.ShowAchieveMark(3);
				break;
			}	
		}
		// W
		else {
			// Marks are lineID, lineID + 3 and lineID + 6; for example, lineID 3 gives 3, 6, 9.
			switch( lineID ) {
			case 1:
				_bingoController.ShowAchieveMark(1);
				_bingoController.ShowAchieveMark(4);
				_bingoController.ShowAchieveMark(7);
				break;
			case 2:
				_bingoController.ShowAchieveMark(2);
				_bingoController.ShowAchieveMark(5);
				_bingoController.ShowAchieveMark(8);
				break;
			case 3:
				_bingoController.ShowAchieveMark(3);
				_bingoController.ShowAchieveMark(6);
				_bingoController.ShowAchieveMark(9);
				break;
			default:
				_bingoController.ShowAchieveMark(1);
				_bingoController.ShowAchieveMark(4);
				_bingoController.ShowAchieveMark(7);
				break;
			}	
		}

	}

}
