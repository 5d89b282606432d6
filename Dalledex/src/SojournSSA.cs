using UnityEngine;

/// <summary>
/// Sojourn ssa.
/// 足止めエフェクトのSSA
/// </summary>
public class SojournSSA : OneShotSSA {
	protected override void Start()
	{
		base.Start();
	}
	
	//NOTE:'virtual'をつけていないUnity標準の関数のサブクラスでの上書きを禁止
	protected override void Update()
	{
		base.Update();
	}
	
	/// <summary>
	/// Always reports true to the animation library and ignores the exit callback's result.
	/// </summary>
	protected override bool CallBackPlayEnd_(GameObject go)
	{
		if(_onExit != null)
			_onExit();
		
		return true;
	}

	/// <summary>
	/// 初期化ステート.
	/// </summary>
	protected override StateStack.Result StateInit_()
	{
		StateStack.Result ret = base.StateInit_();
		return ret;
	}
	
	/// <summary>
	/// メイン
	/// </summary>
	protected override StateStack.Result StateMain_()
	{
		// Goes straight to waiting without checking playback.
		StateStack.Result ret = StateStack.Result.Continue;
		
		State.Swap(StateWait_, 0, 0, 0);
		
		return ret;
	}
	
	/// <summary>
	/// wait
	/// </summary>
	protected override StateStack.Result StateWait_()
	{
		// Never destroys the object, so the effect lingers until something else removes it.
		StateStack.Result ret = StateStack.Result.Yield;
		
		return ret;
	}

	/// <summary>
	/// Factory the specified _assetsPool, assetName and drawView.
	/// </summary>
	/// <param name="_assetsPool">_assets pool.</param>
	/// <param name="assetName">Asset name.</param>
	/// <param name="drawView">Draw view.</param>
	/// <param name="instantiateFlag">If set to <c>true</c> instantiate flag.</param>
	public static new SojournSSA Factory(Dalledex.Engine.AssetsController _assetsPool, string assetName, GameObject drawView=null, bool instantiateFlag=false)
	{
		return SojournSSA.Factory( _assetsPool.GetSSAPrefab(assetName), drawView, instantiateFlag);
	}
	
	/// <summary>
	/// Factory the specified prefab and drawView.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	/// <param name="drawView">Draw view.</param>
	/// <param name="instantiateFlag">If set to <c>true</c> instantiate flag.</param>
	public static new SojournSSA Factory(GameObject prefab, GameObject drawView=null, bool instantiateFlag=false)
	{
		if(prefab == null)
			return null;
		
		GameObject obj = new GameObject();
		SojournSSA ret = obj.AddComponent<SojournSSA>();
		
		obj.name = prefab.name;
		if(drawView == null){
			drawView = obj;
		}
		ret._ssd = drawView.GetComponent<Script_SpriteStudio_DrawManagerView>();
		if(ret._ssd == null){
			ret._ssd = drawView.AddComponent<Script_SpriteStudio_DrawManagerView>();
		}
		if(drawView.GetComponent<MeshFilter>() == null){
			drawView.AddComponent<MeshFilter>();
		}
		if(drawView.GetComponent<MeshRenderer>() == null){
			drawView.AddComponent<MeshRenderer>();
		}
		
		ret.DrawView = drawView;
		ret.Prefab = prefab;
		
		if(instantiateFlag){
			ret.InstantiateSSA();
		}
		
		return ret;
	}
}
