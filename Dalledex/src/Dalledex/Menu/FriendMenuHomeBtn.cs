/*
 * Animates the friend menu's home button on tap and then runs its action. When the tween finishes,
 * the button plays its sound effect, hides the mask and sets root_id on SceneFriendMenu to 8.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class FriendMenuHomeBtn:MonoBehaviour{

		private FriendMenuData _friendmenuData;

		[SerializeField]
		private string _seName;

		void Start()
		{

			_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();

		}

		public void BtnClickAnim()
		{
			TweenScale tween = _friendmenuData.SetBtnClickAnime(gameObject);
			tween.ResetToBeginning();
			tween.Play();
			// HomeBtnClick runs only when the scale tween reports it has finished, not at the
			// moment of the tap.
			EventDelegate.Add(tween.onFinished, new EventDelegate.Callback(HomeBtnClick));
		}

		public void HomeBtnClick()
		{

			_friendmenuData.SePlay(_seName);

			_friendmenuData.SetMaskDisp(false);

			SceneFriendMenu friendmenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
			friendmenu.root_id = 8;
		}

	}

}
