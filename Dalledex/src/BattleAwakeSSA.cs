/*
 * Plays the battle-awake SpriteStudio effect once under this object and, when it finishes, tells
 * the scene's RaidMenuData to continue with OnShowAfterAwake_. SetBattleAwakeSSAStart builds the
 * effect on its first call and afterwards only repositions it. DestroyBattleAwakeSSA removes it,
 * so a later start builds a fresh one.
 */
using UnityEngine;

public class BattleAwakeSSA : MonoBehaviour
{
	private OneShotSSA _battleAwakeSSA;
	private Script_SpriteStudio_PartsRoot _battleAwakeSSPR;
	private Script_SpriteStudio_DrawManagerView _battleAwakeDMV;

	private void Awake() {
	}

	private void Start () {
	}
	
	private void Update() {
	}
	
#region SSA制御
	public void SetBattleAwakeSSAStart(ResourceCache cache, Vector3 pos, int drawOfs)
	{
		// Only the first call, or the first after DestroyBattleAwakeSSA, loads and builds the
		// effect. If the resource or the factory yields null, the field stays null and the next
		// call tries again.
		if(this._battleAwakeSSA == null){
			GameObject ssaObj = cache.GetResource("SEF_rs_battleawake", typeof(GameObject)) as GameObject;
			if(ssaObj != null) {
				this._battleAwakeSSA = OneShotSSA.Factory(ssaObj, null, true);
				if(this._battleAwakeSSA != null) {
					this._battleAwakeSSA.transform.parent = this.transform;
					this._battleAwakeSSA.gameObject.layer = LayerMask.NameToLayer("UI");		// レイヤーをUIに
					this._battleAwakeSSA.transform.localPosition = pos;
					this._battleAwakeSSA.transform.localScale = this.gameObject.transform.localScale;
					this._battleAwakeSSPR = this._battleAwakeSSA.SSRoot;
					this._battleAwakeDMV = this._battleAwakeSSA.SSView;
					// シーン上の既存UIの最大値に合わせて、その後ろにしまう
					this._battleAwakeDMV.OffsetDrawQueue = drawOfs;
					// Exitコールバックを渡す
					this._battleAwakeSSA.ExitCallback = () => { SetBattleAwakeSSAEnd(); return false; };			// 終了したら次へ
				}
			}
		} else {
			// An existing effect is not rebuilt or restarted; only its position and draw-queue
			// offset change.
			this._battleAwakeSSA.transform.localPosition = pos;
			this._battleAwakeDMV.OffsetDrawQueue = drawOfs;
		}
	}
	public void SetBattleAwakeSSAEnd()
	{
		RaidMenuData raidenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
		raidenuData.OnShowAfterAwake_();
	}
	public void DestroyBattleAwakeSSA()
	{
		if(this._battleAwakeSSA != null) {
			Component.DestroyImmediate(this._battleAwakeSSA.gameObject, true);
			this._battleAwakeSSA = null;
		}
	}
#endregion
}
