/*
 * Creates and drives a SpriteStudio navigation icon under this object. SetNaviIconStart builds it
 * from the cached SEF_decision prefab on first use, or just moves it, then plays the loop-to-end
 * section. SetNaviIconEnd switches to the end-to-_end section and raises the cutoff frame. Update
 * restarts the loop once the frame reaches the last frame or the cutoff. DestroyNaviIcon removes
 * the icon so the next start builds a new one.
 */
using UnityEngine;

/// <summary>
/// ナビゲートアイコン生成クラス.
/// </summary>
public class NaviIconCreate : MonoBehaviour 
{
	private SojournSSA					_naviSSA;
	private Script_SpriteStudio_PartsRoot _naviSSPR;
	private Script_SpriteStudio_DrawManagerView _naviDMV;

	private	int							_naviLoopFrame = 59;
	/// <summary>
	/// Cutoff frame is 80 while looping and 120 after SetNaviIconEnd. Update resets it to 80 when
	/// it restarts the loop.
	/// </summary>
	private	int							_naviEndFrame = 80;

	/// <summary>
	/// 更新処理.
	/// </summary>
	void Update()
	{
		//アニメーション再生制御
		if(_naviDMV != null)
		{
			//終端フレームになったか、設定されたナビループ最終フレームになったとき
			if(_naviSSPR.FrameNoNow >= _naviSSPR.FrameNoEnd ||
			   _naviSSPR.FrameNoNow >= _naviEndFrame)
			{
				//通常ナビに戻す
				_naviEndFrame = 80;
				_naviSSA.PlayWithLabel("loop", "end");
			}
		}
	}

	/// <summary>
	/// ナビアイコンを作成します.
	/// </summary>
	public void SetNaviIconStart(ResourceCache cache, Vector3 pos, int drawOfs)
	{
		//ナビ生成
		if(_naviSSA == null)
		{
					GameObject source = cache.GetResource("SEF_decision",typeof(GameObject)) as GameObject;
					if(source != null)
					{
						_naviSSA = SojournSSA.Factory(source, null, true);
						if(_naviSSA != null)
						{
							_naviSSA.transform.parent = this.transform;
							// Only the root and its direct children are moved to the UI layer.
							_naviSSA.gameObject.layer = LayerMask.NameToLayer("UI");
							foreach(Transform myChild in _naviSSA.gameObject.transform)
							{
								myChild.gameObject.layer = LayerMask.NameToLayer("UI");
							}
							_naviSSA.transform.localPosition = pos;
							_naviSSA.transform.localScale = this.gameObject.transform.localScale;
							_naviSSPR = _naviSSA.SSRoot;
							_naviDMV = _naviSSA.SSView;
							_naviDMV.OffsetDrawQueue = drawOfs;
						}
					}
		}
		else
		{
			_naviSSA.transform.localPosition = pos;
			_naviDMV.OffsetDrawQueue = drawOfs;
		}
		if(_naviSSA != null)
		{
			_naviSSA.PlayWithLabel("loop", "end");
		}
	}
	
	/// <summary>
	/// ナビアイコン再生を終了します.
	/// </summary>
	public void SetNaviIconEnd()
	{
		if(_naviSSA == null)
		{
			return;
		}

		// The higher cutoff lets the end section play past frame 80 before Update loops again.
		_naviEndFrame = 120;
		//超特急決定アニメへ移行
		_naviSSA.PlayWithLabel("end", "_end");
	}

	/// <summary>
	/// ナビアイコンを削除します.
	/// </summary>
	public void DestroyNaviIcon()
	{
		if(_naviSSA != null)
		{
			DestroyImmediate(_naviSSA.gameObject, true);
			_naviSSA = null;
		}
	}
}
