/*
 * Handles clicks on a lock button: it plays a restarted scale tween and a sound effect. When the
 * tween finishes, it hides the mask, records this button on MonsterBoxData, and raises its
 * server-change flag.
 */
using UnityEngine;
using MiniJSON;
using Dalledex;
using Dalledex.Menu;

public class MonsterLocked : MonoBehaviour {

	MonsterBoxData		_MonsterData;

	[SerializeField]
	string			_seName;

	void Start () {
		_MonsterData = GameObject.Find( "MonsterBoxData" ).GetComponent< MonsterBoxData >();
	}
	
	public void OnBtnClick() {

		TweenScale btnScale			= _MonsterData.SetBtnClickAnime( this.gameObject );
		btnScale.ResetToBeginning();
		btnScale.Play();
		EventDelegate.Add( btnScale.onFinished, OnBtnClickEnd );
		
		_MonsterData.SePlay( _seName );

	}
	
	private void OnBtnClickEnd() {

		_MonsterData.SetMaskDisp( false );	
		_MonsterData.LockedBtnObj	 = this.gameObject;
		_MonsterData.OnServerChangeMonsterFlag();
		
	}

}
