/*
 * Spawns the SEF_bingo_mission_font one-shot animation from a resource cache as a UI-layer child
 * of this object, copying this object's scale and setting its draw queue offset. A repeat start
 * call only moves the existing instance and updates its draw offset.
 */
using UnityEngine;

public class ClearSSA : MonoBehaviour {

	private OneShotSSA _clearSSA;
	private Script_SpriteStudio_DrawManagerView _clearDMV;


	private Dalledex.BingoGet.BingoGetAnimController _bingoController;

	private void Update() {
	}

	public void	SetClearSSAStart(ResourceCache cache, Vector3 pos, int drawOfs) {
		if( _clearSSA == null ) {
			GameObject obj = cache.GetResource("SEF_bingo_mission_font", typeof(GameObject)) as GameObject;
            
			if( obj != null ) {
				_clearSSA = OneShotSSA.Factory(obj);
				if( _clearSSA != null ) {
					_clearSSA.transform.parent = transform;
					_clearSSA.gameObject.layer = LayerMask.NameToLayer("UI");
					
					_clearSSA.transform.localPosition = pos;
					_clearSSA.transform.localScale = gameObject.transform.localScale;
					
					_clearDMV = _clearSSA.SSView;
					_clearDMV.OffsetDrawQueue = drawOfs;
					
					// This exit callback does nothing but return false.
					_clearSSA.ExitCallback = delegate() {
						return false;
					};
				}
			}
		}
		else {
			_clearSSA.transform.localPosition = pos;
			_clearDMV.OffsetDrawQueue = drawOfs;
		}
	}
}
