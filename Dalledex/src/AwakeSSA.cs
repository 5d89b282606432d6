/*
 * Shows a one-shot sprite effect as a child of this object. The first SetAwakeSSAStart builds it
 * from the cached "SEF_rs_awake" prefab, and later calls only move it and change its draw-queue
 * offset. When the effect exits, SetAwakeSSAEnd tells the scene's "RaidMenuData" object to show
 * the first attack. DestroyAwakeSSA removes the effect so the next start builds a new one.
 */
using UnityEngine;

public class AwakeSSA : MonoBehaviour
{
	OneShotSSA	_awakeSSA;
	Script_SpriteStudio_PartsRoot _awakeSSPR;
	Script_SpriteStudio_DrawManagerView _awakeDMV;
	
	void Awake ()
	{
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void SetAwakeSSAStart(ResourceCache cache,UnityEngine.Vector3 pos, int drawOfs)
	{
		// The effect is created only once. If the prefab is not in the cache, nothing is built and
		// a later call tries again.
		if( _awakeSSA == null )
		{
			GameObject _resource = cache.GetResource("SEF_rs_awake", typeof(GameObject)) as GameObject;
			if( _resource != null )
			{
				_awakeSSA = OneShotSSA.Factory(_resource);
				if(_awakeSSA != null)
				{
					_awakeSSA.transform.parent = this.transform;
					_awakeSSA.gameObject.layer = LayerMask.NameToLayer("UI");
					_awakeSSA.transform.localPosition = pos;
					_awakeSSA.transform.localScale = this.gameObject.transform.localScale;
					_awakeSSPR = _awakeSSA.SSRoot;
					_awakeDMV = _awakeSSA.SSView;
					_awakeDMV.OffsetDrawQueue = drawOfs;
					// The exit hook passes control to the raid menu through SetAwakeSSAEnd.
					_awakeSSA.ExitCallback  = delegate() { 
						SetAwakeSSAEnd();
						return false;
					};
				}
			}
		}
		else
		{
			_awakeSSA.transform.localPosition = pos;
			_awakeDMV.OffsetDrawQueue = drawOfs;
		}
	}
	
	public void SetAwakeSSAEnd() 
	{ 
		RaidMenuData _raidMenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
		_raidMenuData.OnShowFirstAttack_();
	}
	
	public void DestroyAwakeSSA() 
	{
		if ( _awakeSSA != null ) {
			GameObject.DestroyImmediate( _awakeSSA.gameObject, true );
			// Clearing the reference makes the next SetAwakeSSAStart create a new effect rather
			// than reuse the destroyed one.
			_awakeSSA = null;
		}
	}
}
