/*
 * Screen for the monsters won from the shake gacha; its back button reloads the ShakeMenu scene
 * and hides the fade object.
 */
using Dalledex.Model;
using UnityEngine;

namespace Dalledex.Menu
{
	public class ShakeGachaGetMonsterList : MonoBehaviour
	{
		private void Start()
		{
			GameHelper.Log("GetMonsterList start");
		}

		private void Update()
		{
		}

		public void onBackButton()
		{
			Director.LoadLevel("ShakeMenu", Director.TransitionModes.None, 0.5f, true);
			this.FadeObj.SetActive(false);
		}

		[SerializeField]
		private GameObject ShakeTopObj;

		[SerializeField]
		private GameObject FadeObj;
	}
}
