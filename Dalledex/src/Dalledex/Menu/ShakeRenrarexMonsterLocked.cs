/*
 * Handles a lock button. A click plays the shared press tween and a sound, and the rest waits for
 * the tween to finish: it hides the mask, stores this button on ShakeMenuData and requests the
 * monster change from the server.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class ShakeRenrarexMonsterLocked : MonoBehaviour {
	
		private ShakeMenuData _renrarexData;
		[SerializeField]
		private string _seName;
	
		private void Start () {
			_renrarexData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();
		}
	
		public void OnBtnClick()
		{
			TweenScale info = _renrarexData.SetBtnClickAnime(this.gameObject);
			EventDelegate.Add(info.onFinished, OnBtnClickEnd);
			_renrarexData.SePlay(_seName);
		}
	
		void OnBtnClickEnd()
		{
			_renrarexData.SetMaskDisp(false);
			_renrarexData.LockedBtnObj = this.gameObject;
			_renrarexData.OnServerChangeMonsterFlag();
		}
	}
}
