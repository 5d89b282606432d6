/*
 * Drives one poster in the quest area carousel. SetData fills the name, ticket, ribbon, bingo
 * percentages and event count from a UseData, and spawns the area's SSA animation under
 * m_ssaPanel. Each frame, _StateMain turns the poster's world X distance from the focus X into a
 * 0..1 value. That value scales the poster and banner, fades the shadows, picks the SSA frame and
 * slides the small parts, so the centred poster is full size and unshaded. Event areas (areaType
 * 10 to 19) show a countdown and a count, and a click reaches QuestMenu only from the centred
 * poster while its event is still open.
 */
using UnityEngine;

public class QuestAreaData : QuestTweenBase
{
	#region 構造体

	/// <summary>
	/// Values SetData reads to fill one poster; areaType 10 to 19 marks a timed event area, and
	/// cache must hold an "SSA" prefab or only an error is logged.
	/// </summary>
	public struct UseData
	{
		public int areaID;
		public int areaNo;
		public string areaName;
		public bool ticketFlg;
		public string SetCampaign;
		public int[] bingoAchieve;
		public int areaType;
		public string lastTime;
		public int lastCnt;
		public string assetBundle;
		public ResourceCache cache;
		public bool initFlg;
		public int areaPriority;
	}

	#endregion

	#region 定数

	/// <summary>
	/// Height factor for the poster frame and shadow when the campaign text is empty;
	/// UpdatePosterScale applies it to the Y scale only.
	/// </summary>
	private const float NOT_CAMPAIGN_FRAME_SIZE_H = 0.95f;
	private const float NOT_CAMPAIGN_BANNER_Y = -140f;
	private const float NOT_CAMPAIGN_NAME_Y = 16f;
	private const float SSA_SCALE = 0.8f;
	private const float POSTER_MIN_SCALE = 0.8f;

	#endregion

	#region フィールド

	public GameObject m_icon_ticket;

	public UISprite m_icon_ribbon;
	public UILabel m_label_ribbon;

	public UILabel m_label_areaName;
	public UISprite m_sprite_shadow;
	public UISprite m_event_shadow;
	public UISprite m_event_bottom_shadow;

	public UILabel m_time_localize;
	public UILabel[] m_label_bingo_achieve;

	public GameObject m_icon_cnt_time;
	public UILabel m_label_area_time;
	public UILabel m_label_area_cnt;

	/// <summary>
	/// Distance from the focus X at which the 0..1 value reaches zero, followed by the focus X
	/// itself; SetData multiplies both by the menu's lossy X scale, and this compounds on every
	/// SetData call.
	/// </summary>
	private float AREA_SPACE = 400.0f;
	private float FORCUS_POSX = -62.0f;
	/// <summary>
	/// Shadow alpha at value 0; the focused poster gets alpha 0.
	/// </summary>
	private float MIN_COLOR = 0.5f;

	private Script_SpriteStudio_PartsRoot m_ssa = null;
	private GameObject m_NewSSA = null;

	public GameObject m_poster_frame;
	public GameObject m_poster_banner;
	public GameObject m_ssaPanel;
	private string[] m_bundleAsset = null;
	/// <summary>
	/// Either 1 or NOT_CAMPAIGN_FRAME_SIZE_H; it multiplies only the Y scale of the frame and the
	/// shadow.
	/// </summary>
	private float m_poster_campaignSize = 1.0f;

	private int m_areaNo;
	private int m_areaID;

	private QuestMenu _questMenu;

	public Vector3 m_ScrollCenter;

	/// <summary>
	/// Stays empty for non-event areas, which makes IsTimeOut false and UpdateEventTimeCount return
	/// at once.
	/// </summary>
	private string m_eventEndTime = string.Empty;
	private int m_eventCount = 0;

	/// <summary>
	/// Written by SetBingoAchieve and read by SetCampaign, so bingo must be set first.
	/// </summary>
	private bool m_bingoAchiveView = false;

	public QuestPosterSort m_posterSort;
	private QuestBundleLoad m_questBundle;

	#endregion

	#region 非公開メソッド

	/// <summary>
	/// Becomes true once the span from now to m_eventEndTime has no positive days, hours, minutes
	/// or seconds part. Now is UTC shifted by nine hours, and DateTime.Parse throws on a string it
	/// cannot read. Example: with 30 s left, Seconds is 30 and the result is false; with zero or
	/// negative time left it is true.
	/// </summary>
	private bool IsTimeOut
	{
		get
		{
			if( m_eventEndTime == string.Empty )
			{
				return false;
			}
			System.DateTime now = System.DateTime.UtcNow;
			now = now.AddHours(9);
			
			System.DateTime endTime = System.DateTime.Parse(m_eventEndTime);
			
			System.TimeSpan timeSpan = endTime - now;
			
			if( timeSpan.Days > 0 )
			{
				return false;
			}
			
			if( timeSpan.Hours > 0 )
			{
				return false;
			}
			
			if( timeSpan.Minutes > 0 )
			{
				return false;
			}
			
			if( timeSpan.Seconds > 0 )
			{
				return false;
			}

			return true;
		}
	}

	void Awake()
	{
		// Looks the loader up by an absolute scene path, so the scene must have a QuestMenu root
		// with this hierarchy.
		m_questBundle = transform.Find("/QuestMenu/BundleLoader/UIQuestBundle").GetComponent<QuestBundleLoad>();
		base.Start();
	}

	void OnEnable()
	{
		// Lays the poster out as soon as it is enabled, instead of waiting for Update.
		_StateMain();
	}

	void OnClick()
	{
		// Only the poster within 0.05 world units of the focus X reacts to a click.
		float range = Mathf.Abs( transform.position.x - FORCUS_POSX );
		if( range > 0.05f )
		{
			return;
		}

		GameHelper.Log("range" + range + "posx" + transform.position.x );

		// The count/time icon is active only for event areas; those areas reject the click once
		// expired or once the count is zero or below.
		if( m_icon_cnt_time.activeSelf )
		{
			if( this.IsTimeOut )
			{
				return;
			}

			if( m_eventCount <= 0 )
			{
				return;
			}
		}

		_questMenu.OnClickSelectArea(m_areaNo);
		return;
	}

	public void SetData( QuestMenu _questmenu, Vector3 _pos, QuestAreaData.UseData _data)
	{
		// Converts the spacing into world units, because _StateMain and OnClick compare world
		// positions.
		AREA_SPACE *= _questmenu.transform.lossyScale.x;
		FORCUS_POSX *= _questmenu.transform.lossyScale.x;

		_questMenu = _questmenu;

		m_areaNo = _data.areaNo;
		m_areaID = _data.areaID;

		string tmpName = GameData.GetLocalizedText(_data.areaName, string.Empty ).Replace("\n",string.Empty);

		m_label_areaName.text = tmpName;
		
		SetTicket(_data.ticketFlg);
		
		// Must run before SetCampaign, which offsets the name label according to
		// m_bingoAchiveView.
		SetBingoAchieve( _data.bingoAchieve, _data.areaType );

		SetCampaign( _data.SetCampaign );

		SetAreaTimeCnt( _data.areaType, _data.lastTime, _data.lastCnt );

		// The SSA instance is parented to m_ssaPanel, and Update toggles that panel by its child
		// count.
		if( _data.cache != null )
		{
			GameObject prefab = _data.cache.GetResource("SSA", typeof(GameObject)) as GameObject;
			if ( prefab != null )
			{
				// （インスタンスの生成．メモリ上に．層構造のパスあり）
				SojournSSA prefObj = SojournSSA.Factory( prefab, m_ssaPanel, true );
				prefObj.transform.parent = m_ssaPanel.transform;
				prefObj.transform.localScale = Vector3.one;
				prefObj.transform.localPosition = Vector3.zero;
				m_ssa = prefObj.SSRoot;
				m_ssa.transform.localScale = new Vector3(SSA_SCALE, SSA_SCALE, SSA_SCALE);
				
				GameHelper.SetLayerToAllGameObjects( prefObj.SSRoot.gameObject, GameHelper.UILayer );

			} else {
				GameHelper.Error( "area icon prefab not found areaID" + m_areaID );
			}
		} else {
			GameHelper.Error( "area icon prefab not found areaID" + m_areaID );
		}
		
	}
	#endregion
	
	protected override void Update ()
	{
		// Layout runs only while this poster's lossy scale equals the menu's, so it pauses
		// whenever the two differ.
		if( _questMenu.transform.lossyScale == transform.lossyScale )
		{
			_StateMain();
		}

		// Hides the panel while it holds no SSA child.
		if( m_ssaPanel.transform.childCount == 0 )
		{
			m_ssaPanel.SetActive(false);
		}
		else
		{
			m_ssaPanel.SetActive(true);
		}

		UpdateEventTimeCount();
	}

	private void SetTicket( bool _flg )
	{
		m_icon_ticket.SetActive(_flg);
	}

	private void SetCampaign( string _text )
	{
		// fix lowers the name label by 16 when bingo is hidden. With empty text the name goes to
		// 16 + fix, that is 0 without bingo or 16 with it.
		float fix = 0;
		if( !m_bingoAchiveView )
		{
			fix -= NOT_CAMPAIGN_NAME_Y;
		}

		// Empty text shrinks the frame height to 0.95, moves the banner to Y -140 and hides the
		// ribbon, returning before any ribbon text is set.
		if( _text == string.Empty )
		{
			m_poster_campaignSize = NOT_CAMPAIGN_FRAME_SIZE_H;
			m_poster_banner.transform.localPosition = new Vector3( m_poster_banner.transform.localPosition.x, NOT_CAMPAIGN_BANNER_Y, m_poster_banner.transform.localPosition.z);
			m_label_areaName.transform.localPosition = new Vector3( m_label_areaName.transform.localPosition.x, NOT_CAMPAIGN_NAME_Y + fix, m_label_areaName.transform.localPosition.z);
			m_icon_ribbon.gameObject.SetActive(false);
			return;
		}

		// Holds the label's current Y, so with campaign text the name is only shifted by fix.
		float width = m_label_areaName.transform.localPosition.y;

		m_label_areaName.transform.localPosition = new Vector3( m_label_areaName.transform.localPosition.x, width + fix, m_label_areaName.transform.localPosition.z);

		m_label_ribbon.text = GameData.GetLocalizedText( _text, string.Empty );
		
		UILabel _font = m_label_ribbon.GetComponent<UILabel>();

		// The ribbon only widens, never shrinks. A label 200 wide gives 248, which replaces a 220
		// ribbon width, while a 300 ribbon keeps its width.
		Vector2 fontSize = _font.localSize * 1.24f;

		if( fontSize.x > m_icon_ribbon.localSize.x )
		{
			m_icon_ribbon.SetDimensions( (int)fontSize.x, (int)m_icon_ribbon.localSize.y );
		}	

	}
	
	private void SetBingoAchieve( int[] _par, int areaType )
	{
		// Event areas hide the parent of each bingo label; every other type prints percentages.
		// _par must be no longer than m_label_bingo_achieve.
		if( areaType >= 10 && areaType < 20 )
		{
			for( int i=0; i < _par.Length; i++ )
			{
				m_label_bingo_achieve[i].transform.parent.gameObject.SetActive(false);
			}
			m_bingoAchiveView = false;
			return;
		}

		for( int i=0; i < _par.Length; i++ )
		{
			m_label_bingo_achieve[i].text = _par[i].ToString() + "%";
			
			// Exactly 100 turns the label yellow; other values keep the label's existing colour.
			if( _par[i] == 100 )
			{
				m_label_bingo_achieve[i].color = new Color(1,1,0);
			}
		}

		m_bingoAchiveView = true;
	}
	
	private void SetAreaTimeCnt( int areaType, string _time, int _cnt )
	{
		// Non-event types hide the count/time icon, which also skips the expiry and count checks
		// in OnClick.
		if( areaType < 10 || areaType >= 20 )
		{
			m_icon_cnt_time.SetActive(false);
			return;
		}

		m_eventEndTime = _time;
		m_eventCount = _cnt;
		m_label_area_cnt.text = _cnt.ToString();
	}

	/// <summary>
	/// Shows only the largest positive unit. For example, 1 day 5 h shows 1 with QU_11, 3 h 20 min
	/// shows 3 with QU_13, and under an hour shows minutes with QU_15, clamped to 0 once past the
	/// end. Seconds are dropped, so 59 s shows 0.
	/// </summary>
	private void UpdateEventTimeCount()
	{
		if( m_eventEndTime == string.Empty )
		{
			return;
		}
		
		System.DateTime now = System.DateTime.UtcNow;
		now = now.AddHours(9);
		
		System.DateTime endTime = System.DateTime.Parse(m_eventEndTime);
		
		System.TimeSpan timeSpan = endTime - now;
		
		if( timeSpan.Days > 0 )
		{
			m_label_area_time.text = timeSpan.Days.ToString();
			m_time_localize.text = GameData.GetLocalizedText("QU_11", string.Empty);

		}
		else if( timeSpan.Hours > 0 )
		{
			m_label_area_time.text = timeSpan.Hours.ToString();
			m_time_localize.text = GameData.GetLocalizedText("QU_13", string.Empty);			
		}
		else
		{
			int min = ( timeSpan.Minutes >= 0 ? timeSpan.Minutes : 0 );
			m_label_area_time.text = min.ToString();
			m_time_localize.text = GameData.GetLocalizedText("QU_15", string.Empty);
		}

		// Places the number left of the unit label: that label's X minus its width minus a gap of
		// 5.
		float locatex = m_time_localize.transform.localPosition.x - ( m_time_localize.localSize.x + 5 );

		m_label_area_time.transform.localPosition = new Vector3( locatex, -1f, 0 );
		
	}

	/// <summary>
	/// Maps the value to a frame counted back from the end. For example, FrameNoEnd 31 gives
	/// maxFrame 30; value 0.5 then gives frame 15, value 1 gives frame 0 and value 0 gives 30.
	/// </summary>
	private void UpdateSSA(float _parcent)
	{
		if( m_ssa == null )
		{
			return;
		}

		int maxFrame = m_ssa.FrameNoEnd - 1;
		
		float frameLength = Mathf.CeilToInt((float)maxFrame * ( 1 - _parcent));
		
		m_ssa.AnimationPlay(0,0,(int)frameLength);
		m_ssa.AnimationFraming();
	}

	private void UpdatePosterScale(float _parcent)
	{
		// Scale runs from 0.8 at value 0 to 1 when focused; value 0.5 gives 0.9, and with no
		// campaign the Y becomes 0.9 × 0.95 = 0.855.
		float range = 1.0f - POSTER_MIN_SCALE;

		float poster_scale = ( range * _parcent ) + POSTER_MIN_SCALE;
		
		
		m_poster_frame.transform.localScale = new Vector3( poster_scale, poster_scale * m_poster_campaignSize, poster_scale);
		m_sprite_shadow.transform.localScale = new Vector3( poster_scale, poster_scale * m_poster_campaignSize, poster_scale);
		
	}

	private void UpdateBannerScale(float _parcent)
	{
		float range = 1f;

		// The banner scale equals the value, so the banner collapses to zero away from the focus.
		float banner_scale = range * _parcent;

		m_poster_banner.transform.localScale = new Vector3( banner_scale, banner_scale, banner_scale);
		
	}
	
	private void UpdateColor(float _parcent)
	{
		// Alpha is 0.5 × (1 − value): 0.5 far away, 0.25 at value 0.5 and 0 when focused. The same
		// black tint goes on every SSA material.
		float range = MIN_COLOR * ( 1 - _parcent);

		Color color_4 = new Color(0,0,0,range);

		m_sprite_shadow.color = color_4;
		m_event_shadow.color = color_4;
		m_event_bottom_shadow.color = color_4;
		
		if( m_ssa == null )
		{
			return;
		}

		foreach( Material mate in m_ssa.TableMaterial)
		{
			mate.color = color_4;
		}
	}

	private void UpdatePartsPosition(float _parcent)
	{

		// Each active part is lerped between its value-0 and value-1 local positions; inactive or
		// missing parts stay where they are.
		if( m_icon_cnt_time.activeSelf )
		{
			Vector2 tmpRight = new Vector2(200, 120);
			Vector2 tmpLeft = new Vector2(150, 80);
			
			float tmpX = Mathf.Lerp( tmpLeft.x, tmpRight.x, _parcent );
			float tmpY = Mathf.Lerp( tmpLeft.y, tmpRight.y, _parcent );
				
			m_icon_cnt_time.transform.localPosition = new Vector3( tmpX, tmpY, 0f );
		}

		if( m_NewSSA != null && m_NewSSA.activeSelf )
		{
			Vector2 tmpRight = new Vector2(-120, 135);
			Vector2 tmpLeft = new Vector2(-80, 95);
			
			float tmpX = Mathf.Lerp( tmpLeft.x, tmpRight.x, _parcent );
			float tmpY = Mathf.Lerp( tmpLeft.y, tmpRight.y, _parcent );
			
			m_NewSSA.transform.localPosition = new Vector3( tmpX, tmpY, 0f );
		}

		if( m_ssa != null && m_ssa.gameObject.activeSelf )
		{
			Vector2 tmpRight = new Vector2(0, 0);
			Vector2 tmpLeft = new Vector2(0, -30);
			
			float tmpX = Mathf.Lerp( tmpLeft.x, tmpRight.x, _parcent );
			float tmpY = Mathf.Lerp( tmpLeft.y, tmpRight.y, _parcent );
			
			m_ssa.transform.localPosition = new Vector3( tmpX, tmpY, 0f );
		}

		if( m_icon_ribbon != null && m_icon_ribbon.gameObject.activeSelf )
		{
			Vector2 tmpRight = new Vector2(0, -95);
			Vector2 tmpLeft = new Vector2(0, -120);
			
			float tmpX = Mathf.Lerp( tmpLeft.x, tmpRight.x, _parcent );
			float tmpY = Mathf.Lerp( tmpLeft.y, tmpRight.y, _parcent );
			
			m_icon_ribbon.transform.localPosition = new Vector3( tmpX, tmpY, 0f );
		}

	}

	#region State
	
	/// <summary>
	/// Inside ±AREA_SPACE of the focus, value = (AREA_SPACE − |x − focus|) / AREA_SPACE; outside
	/// that range it is 0. With AREA_SPACE 400 and focus −62, x = 138 gives 0.5. Anything above
	/// 0.98 snaps to 1, so the centred poster is exactly full size.
	/// </summary>
	void _StateMain()
	{
		float parcent = 0f;

		if( transform.position.x <= ( AREA_SPACE + FORCUS_POSX ) )
		{
			if( transform.position.x >= ( -AREA_SPACE + FORCUS_POSX ) )
			{
				parcent = ( AREA_SPACE - Mathf.Abs(transform.position.x - FORCUS_POSX ) ) / AREA_SPACE;
				
				if( parcent > 0.98f )
				{
					parcent = 1.0f;
				}
				
				UpdateSSA(parcent);
				
				UpdatePosterScale(parcent);
				
				UpdateBannerScale(parcent);
				
				UpdateColor(parcent);
				
				UpdatePartsPosition(parcent);
				return;
			}
		}

		UpdateSSA(parcent);
		
		UpdatePosterScale(parcent);
		
		UpdateBannerScale(parcent);
		
		UpdateColor(parcent);
		
		UpdatePartsPosition(parcent);

	}

	#endregion

	public int GetAreaId()
	{
		return m_areaID;
	}

	/// <summary>
	/// Forwards the end of a slide tween to QuestPosterSort's callback when one is set.
	/// </summary>
	public void SlideTweenEnd()
	{
		if( m_posterSort.SlideCallBack != null )
		{
			m_posterSort.SlideCallBack();
		}
	}

	/// <summary>
	/// Plays the new badge once up to the "loop" label. Its exit callback then destroys it and
	/// builds a second instance with PlayTimes 0 that starts at "loop". Both instances are kept in
	/// m_NewSSA, which UpdatePartsPosition moves, and the loader cache must already hold SEF_new.
	/// </summary>
	public void NewIconView()
	{
		GameObject prefab   = m_questBundle.GetCache().GetResource("SEF_new", typeof(GameObject)) as GameObject;
		if ( prefab != null )
		{
			// （インスタンスの生成．メモリ上に．層構造のパスあり）
			SojournSSA prefObj = SojournSSA.Factory( prefab, m_ssaPanel, true );
			prefObj.transform.parent = m_ssaPanel.transform;
			prefObj.transform.localScale = Vector3.one;
			prefObj.transform.localPosition = Vector3.zero;
			prefObj.PlayTimes = 1;
			m_NewSSA = prefObj.SSRoot.gameObject;
			GameHelper.SetLayerToAllGameObjects( m_NewSSA, GameHelper.UILayer );
			prefObj.SSRoot.NameLabelStart = string.Empty;
			prefObj.SSRoot.NameLabelEnd = "loop";
			prefObj.ExitCallback = delegate()
			{
				GameObject.Destroy(m_NewSSA);
				m_NewSSA = null;

				prefObj = SojournSSA.Factory( prefab, m_ssaPanel, true );
				prefObj.transform.parent = m_ssaPanel.transform;
				prefObj.transform.localScale = Vector3.one;
				prefObj.transform.localPosition = Vector3.zero;
				prefObj.PlayTimes = 0;
				m_NewSSA = prefObj.SSRoot.gameObject;
				prefObj.SSRoot.NameLabelStart = "loop";

				GameHelper.SetLayerToAllGameObjects( m_NewSSA, GameHelper.UILayer );

				return true;
			};
		}
	}

	public void NewOpenSSAView()
	{
		// Spawns the unlock effect once under m_ssaPanel, with NewOpenSSAEnd as its end handler.
		GameObject prefab = m_questBundle.GetCache().GetResource("SEF_unlock_area", typeof(GameObject)) as GameObject;

		if( prefab != null ){
			OneShotSSA prefObj = OneShotSSA.Factory(prefab,m_ssaPanel,true);
			prefObj.transform.parent = m_ssaPanel.transform;
			prefObj.transform.localScale = Vector3.one;
			prefObj.transform.localPosition = Vector3.zero;
			prefObj.PlayTimes = 1;
			prefObj.SSRoot.FunctionPlayEnd = NewOpenSSAEnd;
			GameHelper.SetLayerToAllGameObjects( prefObj.SSRoot.gameObject, GameHelper.UILayer );
		}
	}


	#region スワイプ時ポスターチューン
	public void SelectTween()
	{
		// The SelectPosition endpoints are taken from the current position, so they must be set
		// before that tween plays.
		SetTweenPosition( m_areaNo );

		PlayTweenWithTagId("SelectScale",true);
		PlayTweenWithTagId("SelectPosition",true);
	}

	public void TweenNewSlide()
	{
		PlayTweenWithTagId("NewSlide",true);
	}

	public void TweenNewSliders()
	{
		PlayTweenWithTagId("NewSliders",true);
	}

	public void NoSelectTween()
	{
		PlayTweenWithTagId("NoSelectScale",true);
	}
	#endregion

	private bool NewOpenSSAEnd(GameObject go)
	{
		return false;
	}

	private void SetTweenPosition( int id = 0 )
	{
		// Moves the poster from its current local X at Y 0 to a point 280 to the left and 295 up.
		TweenPosition tween = GetPosTweenTagId("SelectPosition");

		Vector3 pos = this.transform.localPosition;
		tween.from = new Vector3(pos.x,0,0);
		tween.to = new Vector3(pos.x-280,295,0);

	}

	public TweenPosition GetNewSlide()
	{
		return GetPosTweenTagId("NewSlide");
	}

	public TweenPosition GetNewSliders()
	{
		return GetPosTweenTagId("NewSliders");
	}
}
