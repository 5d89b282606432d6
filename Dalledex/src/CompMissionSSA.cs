/*
 * Plays the SEF_bingo_complete_panel one-shot animation under this object. When it exits,
 * SetCompMissionEnd shows all nine marks on the BingoPlate's anim controller. The controller is
 * fetched in Awake by finding the BingoPlate object, so that object must exist before this
 * component wakes. A repeat start call only repositions the existing instance and changes its draw
 * offset.
 */
using UnityEngine;

public class CompMissionSSA : MonoBehaviour {

	private OneShotSSA _compmissionSSA;
	private Script_SpriteStudio_DrawManagerView _compmissionDMV;

	private Dalledex.BingoGet.BingoGetAnimController _bingoController;

	void Awake() {
		_bingoController = GameObject.Find("BingoPlate").GetComponent<Dalledex.BingoGet.BingoGetAnimController>();
	}

	private void Update() {
	}


	public void	SetCompMissionStart(ResourceCache cache, Vector3 pos, int drawOfs) {
		if( _compmissionSSA == null ) {
			GameObject obj = cache.GetResource("SEF_bingo_complete_panel", typeof(GameObject)) as GameObject;
            
			if( obj != null ) {
				_compmissionSSA = OneShotSSA.Factory(obj);
				if( _compmissionSSA != null ) {
					_compmissionSSA.transform.parent = transform;
					_compmissionSSA.gameObject.layer = LayerMask.NameToLayer("UI");
					
					_compmissionSSA.transform.localPosition = pos;
					_compmissionSSA.transform.localScale = gameObject.transform.localScale;
					
					_compmissionDMV = _compmissionSSA.SSView;
					_compmissionDMV.OffsetDrawQueue = drawOfs;
					
					// On exit every mark is shown, and the callback returns false.
					_compmissionSSA.ExitCallback = delegate() {
						SetCompMissionEnd();
						return false;
					};
				}
			}
		}
		else {
			_compmissionSSA.transform.localPosition = pos;
			_compmissionDMV.OffsetDrawQueue = drawOfs;
		}
	}

	/// <summary>
	/// Shows marks 1 through 9 in order, the whole board, where LineSSA shows only three.
	/// </summary>
	public void	SetCompMissionEnd() {
		_bingoController.ShowAchieveMark(1);
		_bingoController.ShowAchieveMark(2);
		_bingoController.ShowAchieveMark(3);
		_bingoController.ShowAchieveMark(4);
		_bingoController.ShowAchieveMark(5);
		_bingoController.ShowAchieveMark(6);
		_bingoController.ShowAchieveMark(7);
		_bingoController.ShowAchieveMark(8);
		_bingoController.ShowAchieveMark(9);

	}


}
