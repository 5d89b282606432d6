/*
 * Handles the sortie details button: a click plays the shared press tween and sound effect, and
 * when the tween finishes, the sortie menu switches to its details view and any displayed detail
 * monster object is destroyed.
 */
using UnityEngine;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;

namespace Dalledex.Sortie
{
	public class SortieDetailsOnClick : MonoBehaviour 
	{
		// Use this for initialization
		void Start () 
		{
			_sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
		}


		public void OnSortieDetailsClick()
		{
			// _btnOn blocks further clicks until the tween's finish handler has run and cleared
			// it.
			if(_btnOn)
				return;
			
			TweenScale ts = _sortieData.SetBtnClickAnime(gameObject);
			ts.ResetToBeginning();
			ts.Play();
			EventDelegate.Add(ts.onFinished, OnSortieDetailsClickEnd);

			_sortieData.SePlay(_seName);
			_btnOn = true;
		}


		void OnSortieDetailsClickEnd()
		{
			if(!_btnOn)
				return;
			
			// シーンを入れ替える
			SceneSortieMenu sceneBase = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
			sceneBase.root_id = SceneSortieMenu.SORTIE_ROOT_ID.DETAILS;

			if(_sortieData.DetaileMonsterObj != null)
			{
				DestroyImmediate(_sortieData.DetaileMonsterObj, true);
				_sortieData.DetaileMonsterObj = null;
			}

			_btnOn = false;
		}

		SortieData _sortieData;

		bool _btnOn = false;

		[SerializeField]
		string _seName;
	}
}
