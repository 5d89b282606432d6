/*
 * Plays the normal SpriteStudio effect once under this object and, when it finishes, calls
 * OnShowFirstAttack_ on the scene's RaidMenuData. SetNormalSSAStart builds the effect only while
 * none exists; otherwise it just moves it and updates its draw-queue offset.
 */
using UnityEngine;

public class NormalSSA : MonoBehaviour
{
	private OneShotSSA _normalSSA;
	private Script_SpriteStudio_PartsRoot _normalSSPR;
	private Script_SpriteStudio_DrawManagerView _normalDMV;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	#region SSA制御
	public void SetNormalSSAStart(ResourceCache cache, Vector3 pos, int drawOfs)
	{
		// If the resource is missing or the factory returns null, the field stays null and the
		// next call retries.
		if (this._normalSSA == null)
		{
			GameObject ssaObj = cache.GetResource("SEF_rs_normal", typeof(GameObject)) as GameObject;
			if (ssaObj != null)
			{
				this._normalSSA = OneShotSSA.Factory(ssaObj, null, true);
				if (this._normalSSA != null)
				{
					this._normalSSA.transform.parent = this.transform;
					this._normalSSA.gameObject.layer = LayerMask.NameToLayer("UI");		// レイヤーをUIに
					this._normalSSA.transform.localPosition = pos;
					this._normalSSA.transform.localScale = this.gameObject.transform.localScale;
					this._normalSSPR = this._normalSSA.SSRoot;
					this._normalDMV = this._normalSSA.SSView;
					// シーン上の既存UIの最大値に合わせて、その後ろにしまう
					this._normalDMV.OffsetDrawQueue = drawOfs;
					// Exitコールバックを渡す
					this._normalSSA.ExitCallback = () => { SetNormalSSAEnd(); return false; };			// 終了したら次へ
				}
			}
		}
		else
		{
			this._normalSSA.transform.localPosition = pos;
			this._normalDMV.OffsetDrawQueue = drawOfs;
		}
	}
	
	public void SetNormalSSAEnd()
	{
		RaidMenuData raidenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
		raidenuData.OnShowFirstAttack_();
	}

	public void DestroyNormalSSA()
	{
		if(this._normalSSA != null) {
			// Destroys at once rather than at frame end. The field is then cleared so a later
			// start builds a new effect.
			Component.DestroyImmediate(this._normalSSA.gameObject, true);
			this._normalSSA = null;
		}
	}
	#endregion
}
