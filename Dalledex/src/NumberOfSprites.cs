/*
 * Renders a string as a row of UISprite children, one per character, drawn from mAtlas. Every
 * property setter and Start call ShowNumber, which rebuilds the children only when the text length
 * changes and otherwise reuses them. Each sprite is renamed, sized, scaled and tinted, and then
 * ShowLeft, ShowCenter or ShowRight positions them. These three functions advance by scaled sprite
 * width plus mCrack, or by a fixed width when mEqualInterval is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class NumberOfSprites : MonoBehaviour {
	private const float DefaultInterval = 22.0f;
	//数える数
	[SerializeField] public string mText = string.Empty;
	
	/// <summary>
	///  ソートの位置 左 ,真ん中, 右
	/// </summary>
	public enum SortPosition
	{
		Left,
		Center,
		Right
	}
	
	public string text{
		get{
			return mText;
		}
		set{
			mText = value ;
			ShowNumber("NO");
		}
	}
	

	
	[SerializeField] SortPosition mSortPos = SortPosition.Center ;
	public SortPosition SortPos{
		get{
			return mSortPos;
		}
		set{
			mSortPos = value;
			ShowNumber("NO"); 
		}
	}
		
	[SerializeField] float mFontScale = 1.0f;
	public float FontScale{
		get{
			return mFontScale;
		}
		set{
			mFontScale = value;
			ShowNumber("NO"); 		
		}
		
	}
	
	[SerializeField] bool mYellow;
	public bool Yellow{
		set{
			mYellow = value;
			ShowNumber("NO"); 			
		}
	}
	[SerializeField] bool mRed;
	public bool Red{
		set{
			mRed = value;
			ShowNumber("NO"); 			
		}
	}
	[SerializeField] bool mGreen;
	public bool Green{
		set{
			mGreen = value;
			ShowNumber("NO"); 			
		}
	}
		
	/// <summary>
	///  DefaultInterval(22.0f)の幅を使用するかどうか
	/// </summary>
	[SerializeField] bool mEqualInterval = false ; 
	public bool EqualInterval{
		set{
			mEqualInterval = value;	
			ShowNumber("NO"); 			
		}
	}
			
	[SerializeField] float mCrack;
	public float Crack{
		set{
			mCrack = value;
			ShowNumber("NO"); 			
		}
	}
		
	[SerializeField] int mDepth ;
	public int Depth{
		set{
			mDepth = value;	
			ShowNumber("NO"); 			
		}
	}
	
	[SerializeField] UIAtlas mAtlas = null ;
	
	// 生成した画像
	private List <UISprite> spObj = new List<UISprite>();
	
	/// <summary>
	/// Length of the last rendered text, 0 when nothing is shown; a different length forces a full
	/// rebuild, while an equal length reuses the sprites.
	/// </summary>
	private int oldDigit ;	 
	
	// Use this for initialization
	void Start () {
		ShowNumber("NO");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The default "NO" keeps the current mText, and any other argument replaces it, so
	/// ShowNumber("12") renders "12".
	/// </summary>
	public void ShowNumber(string setNo ="NO"){
		if (setNo != "NO")	mText = setNo;
		
		// Empty text destroys every child object and zeroes oldDigit, so the next non-empty text
		// always rebuilds.
		if(mText == string.Empty){
			foreach(GameObject obj in GameHelper.CollectGameObjects(this.gameObject).ToArray()){
				if(this.gameObject != obj)   GameObject.DestroyImmediate(obj.gameObject);
			}
			oldDigit = 0;
			return ;
		}
	
		bool diff = true;
		if ( oldDigit == mText.Length ) diff = false;
		
		oldDigit = mText.Length ;
		
		if ( diff ) {
			//////　子供をKillall
			foreach(GameObject obj in GameHelper.CollectGameObjects(this.gameObject).ToArray()){
				if(this.gameObject != obj)   GameObject.DestroyImmediate(obj.gameObject);
			}
			spObj.Clear();
			//////　子供を作る
			for (int i = 0 ; i < mText.Length ; i++) {
				// Each character gets a hidden child sprite on the UI layer that uses mAtlas and
				// mDepth; the sprites are added to spObj in text order.
				GameObject sp = new GameObject ();
				sp.layer = GameHelper.UILayer;
				sp.hideFlags = HideFlags.HideInHierarchy;
				sp.transform.parent = this.transform;
				sp.AddComponent <UISprite>();
				UISprite uiSp = sp.GetComponent<UISprite>();
				uiSp.atlas = mAtlas;
				uiSp.depth = mDepth;
				spObj.Add(uiSp);
			}
		}
		
		int k = 0; 
		foreach(var sp in spObj){
			if(mText[k] == ':'){
				sp.spriteName = "icon_select_colon" ; 
			}else if(mText[k] == '/'){
				sp.spriteName = "icon_slash" ; 
			}else if(mText[k] == 'L'){
				sp.spriteName = "icon_lv" ; 
			}else if(mText[k] == 'M'){
				sp.spriteName = "icon_lvmax" ; 
			}else if(mText[k] == 'S'){
				sp.spriteName = "icon_star" ; 
			}else if(mText[k] == 'A'){
				sp.spriteName = "icon_rank_sss" ; 
			}else if(mText[k] == 'B'){
				sp.spriteName = "icon_rank_ss" ; 
			}else if(mText[k] == 'C'){
				sp.spriteName = "icon_rank_s" ; 
			}else if(mText[k] == 'D'){
				sp.spriteName = "icon_rank_a" ; 
			}else if(mText[k] == 'E'){
				sp.spriteName = "icon_rank_b" ; 
			}else if(mText[k] == 'F'){
				sp.spriteName = "icon_rank_c" ; 
			}else if(mText[k] == 'G'){
				sp.spriteName = "icon_rank_d" ; 
			}else if(mText[k] == 'H'){
				sp.spriteName = "icon_rank_e" ; 
			}else{
				// Characters without a special case map to "icon_select_" plus the character, so
				// '7' uses "icon_select_7", and the atlas needs a sprite by that name.
				sp.spriteName = "icon_select_" + mText[k];
			}
			sp.depth = mDepth;
			sp.transform.localScale = new Vector3(mFontScale,mFontScale,1f);
			UISpriteData j = sp.GetAtlasSprite();
			// Sizes each sprite to its atlas entry's native size; layout then multiplies
			// localSize.x by mFontScale to match the localScale set above.
			sp.SetDimensions(j.width,j.height);
			
			sp.color = new Color(1f,1f,1f);
			// The checks run in order, so when several flags are set the last one wins: green over
			// red over yellow. With none set, the sprite stays white.
			if(mYellow ){
				sp.color = new Color(1f,1f,0f);
			}
			if(mRed ){
				sp.color = new Color(1f,0.4f,0.4f);
			}
			if(mGreen ){
				sp.color = new Color(0.6f,1f,0f);
			}
			
			k ++;
		}
		
		switch(mSortPos){
		case SortPosition.Left:
			ShowLeft(); 
			break;
		case SortPosition.Center:
			ShowCenter();
			break;
		case SortPosition.Right:
			ShowRight();
			break;
		}
		
	}
	
	
	/// <summary>
	/// Left-aligned from x=0: each center sits half an advance past the running edge; two 20-wide
	/// sprites with scale 1 and mCrack 2 land at 11 and 33.
	/// </summary>
	void ShowLeft(){	
		float j = 0f;
		foreach(var obj in spObj){
			
			float jj = obj.localSize.x * mFontScale + mCrack;	
			if (mEqualInterval) jj = DefaultInterval * mFontScale + mCrack;
			
			obj.transform.localPosition = new Vector3 ( j + (jj) / 2f , 0, 0);
			j+= jj;
		}	
	}
	
	/// <summary>
	/// Sums all advances first, then starts at minus half the total: the same two sprites give a
	/// total of 44, a start of -22 and centers at -11 and 11.
	/// </summary>
	void ShowCenter () {
		float k = 0f;
				
		foreach(var obj in spObj){
			float kk = obj.localSize.x * mFontScale + mCrack ;
			if (mEqualInterval) kk = DefaultInterval * mFontScale + mCrack;
			k+= kk;
		}	
		
		k=-(k/2);		
		foreach(var obj in spObj){
			float jj = obj.localSize.x * mFontScale + mCrack;
			if (mEqualInterval) jj = DefaultInterval * mFontScale + mCrack;
			
			obj.transform.localPosition = new Vector3 ( k + (jj /2) , 0, 0);
			k+= jj;
		}	
	}
	
	/// <summary>
	/// Walks from the last character backwards so the row ends at x=0; the same two sprites get
	/// centers at -11 for the second and -33 for the first.
	/// </summary>
	void ShowRight(){		
		
		float j =0 ;
		
		UISprite[] us = spObj.ToArray();
		for(int i=us.Length-1 ;i>=0; i-- ){
			float jj = us[i].localSize.x * mFontScale + mCrack;	
			if (mEqualInterval) jj = DefaultInterval * mFontScale + mCrack;
			
			us[i].transform.localPosition = new Vector3 ( j - (jj) / 2f , 0, 0);
			j-= jj ; 
		}
	}
}
