using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidDlogShowAnim : MonoBehaviour
	{

		private RaidMenuData _raidmenuData;

		// Use this for initialization
		void Start ()
		{
	
		}
		
		// Update is called once per frame
		void Update ()
		{
	
		}

		/// <summary>
		/// Looked up on every enable so the scale animation replays each time the dialog is shown.
		/// </summary>
		void OnEnable()
		{
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();

			ShowAnim();
		}

		/// <summary>
		/// 拡縮アニメを行う
		/// </summary>
		public void ShowAnim(){
			//アニメを再生する

			TweenScale animation = _raidmenuData.SetBtnClickAnime( this.gameObject );
			animation.ResetToBeginning();
			animation.Play();
			// Set replaces earlier listeners, so repeated enables call ShowDlog only once per
			// playback.
			EventDelegate.Set( animation.onFinished, ShowDlog );

		}

		public void ShowDlog(){
			//ダイアログ表示
			_raidmenuData.SetMaskDisp(false);
		}

	}
}
