/*
 * Drives the Bravo button. Start reads CanBravo from RaidMenuData.CheckInfoRaidResponse, treating
 * a null response as not allowed, and Update disables the UIButton while that is false. When
 * allowed, a tap plays the shared click tween, and when it finishes, Bravo clears the mask, plays
 * the configured sound and calls OnServerBravoConnector_.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuBravoBtn : MonoBehaviour
	{
		private RaidMenuData _raidmenuData;
		private bool isTouch;

		[SerializeField]
		private string _seName;

		void Awake() {
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();

			if( _raidmenuData.CheckInfoRaidResponse == null )
			{
				GameHelper.Log( "CheckInfoRaidResponse Error" );
			}
		}

		// Use this for initialization
		void Start ()
		{
			
			if( _raidmenuData.CheckInfoRaidResponse == null )
			{
				GameHelper.Log( "CheckInfoRaidResponseがNull" );
				isTouch = false;
			}
			else
			{
				// CanBravo is read only once, in Start, so later changes to the response do not
				// affect this button.
				isTouch = _raidmenuData.CheckInfoRaidResponse.CanBravo;
			}

		}
		
		// Update is called once per frame
		void Update ()
		{
			// Nothing here re-enables the button once it is disabled.
			if (!isTouch) {
				UIButton btn = this.GetComponent<UIButton> ();
				btn.isEnabled = false;
			}
		}

		public void BravoAnim(){

			if( isTouch )
			{
				TweenScale animation = _raidmenuData.SetBtnClickAnime( this.gameObject );
				animation.ResetToBeginning();
				animation.Play();
				// Set replaces any earlier finish callbacks, so repeated taps leave one Bravo
				// callback on the tween.
				EventDelegate.Set( animation.onFinished, Bravo );
			}
		}

		public void Bravo(){
			
			_raidmenuData.SetMaskDisp(false);

			_raidmenuData.SePlay( _seName );
			_raidmenuData.OnServerBravoConnector_();
		}
	}
}
