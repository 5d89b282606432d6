/*
 * Drives one stage poster. SetData fills the stage number, type colours, rank icon, stamina, clear
 * badge and wave count. Every frame, MainUpdate scales and darkens the poster by its distance from
 * the focus x, so the centered poster is full size and unshaded. A click only counts when the
 * poster is centered. The "new" marker is a looping sprite effect managed by IsNewIcon, and the
 * slide tweens report back to QuestPosterSort.
 */
using System;
using UnityEngine;

public class QuestStageData : QuestTweenBase{
	const float POSTER_MIN_SCALE = 0.8f;
	const float MIN_COLOR = 0.5f;

	#region Public
	public UILabel			m_label_stageNo;
	public UISprite			m_sprite_rank;
	public NumberSprite		m_label_wave;
	public UISprite			m_poster_frame;
	public UISprite			m_poster_fade;
	public UISprite			m_icon_Type;
	public UISprite			m_icon_clear;
	public GameObject		m_ssaPanel;
	private GameObject		m_icon_new;
	public UISprite[]		m_SetTypeColorSprite;
	public UILabel[]		m_SetTypeColorLabel;
	public QuestPosterSort	m_posterSort;
	public GameObject[]		m_StaminaObj;
	public Vector3	m_ScrollCenter;
	#endregion
	#region Private
	/// <summary>
	/// AREA_SPACE and FORCUS_POSX are world-space distances. SetData scales them by the menu's
	/// world scale.
	/// </summary>
	private float	AREA_SPACE = 400;
	private float	FORCUS_POSX = -62;
	/// <summary>
	/// Holds the last percentage MainUpdate applied, so an out-of-range poster is updated only
	/// once.
	/// </summary>
	private float	m_oldParcent = 0f;
	private QuestMenu	_questMenu;
	private int	m_stageNo;
	private QuestBundleLoad	m_questBundle;
	private SojournSSA	m_newSSA;
	Color[]	StageTypeColor = new Color[] {
		new Color( 83.0f/255.0f, 43.0f/255.0f, 19.0f/255.0f ),		// Normal
		new Color( 54.0f/255.0f, 73.0f/255.0f, 24.0f/255.0f ),		// Middle Boss
		new Color( 152.0f/255.0f, 33.0f/255.0f, 33.0f/255.0f )		// Big Boss
	};
	#endregion
	
	/// <summary>
	/// Setting this when the effect exists only shows or hides it. Otherwise, only a true value
	/// creates it, from the cached "SEF_new" prefab.
	/// </summary>
	public bool IsNewIcon {
		set {
			if ( m_newSSA != null ) {
				m_newSSA.SetActive(value);
			}
			else {
				if ( value == true ) {
					GameObject _pref_new_sprite	= m_questBundle.GetCache().GetResource( "SEF_new", typeof(GameObject) ) as GameObject;
					if ( _pref_new_sprite != null ) {
						SojournSSA ssa = SojournSSA.Factory( _pref_new_sprite, m_ssaPanel );
						// PlayTimes is set to 0 and the start label to "loop".
						ssa.PlayTimes = 0;
						Script_SpriteStudio_PartsRoot ssaRoot = ssa.SSRoot;
						ssaRoot.NameLabelStart = "loop";
						ssa.transform.parent = m_ssaPanel.transform;
						ssa.transform.localScale = Vector3.one;
						ssa.transform.localPosition = Vector3.zero;
						
						GameHelper.SetLayerToAllGameObjects( ssa.gameObject, GameHelper.UILayer );
						m_newSSA = ssa;
						m_newSSA.transform.localPosition = new Vector3(-95, 160, 0);
					}
				}
			}
		}
	}
	
	public void StartNewOpenIconAnimation()
	{
		if ( m_newSSA == null ) { return; }
		Script_SpriteStudio_PartsRoot ssaRoot = m_newSSA.SSRoot;
		ssaRoot.NameLabelStart = string.Empty;
		ssaRoot.NameLabelEnd = "loop";
		ssaRoot.PlayTimes = 1;
		// Plays the intro from the start to the "loop" label once. It then destroys the effect and
		// recreates it through IsNewIcon, so the marker continues in its looping form.
		m_newSSA.ExitCallback 		= 
			delegate()
				{	
					Destroy(m_newSSA.gameObject);
					m_newSSA = null;
					IsNewIcon = true;
					return true;
				};
	}

	public enum ClearSituation
	{
		NONE,
		NEW,
		CLEAR,
		PERFECT
	}
	
	public struct UseData
	{
		public int stageNo;
		public int stageLv;
		public ClearSituation clearSituation;
		public int stageType;
		public int defaultStamina;
		public int campaignStamina;
		public int wave;
	}

	void Awake () {
		// Finds the bundle loader by its absolute scene path. The loader's cache supplies the
		// effect prefabs.
		m_questBundle = transform.Find("/QuestMenu/BundleLoader/UIQuestBundle").GetComponent<QuestBundleLoad>();
		// Runs the base Start now, so the tween arrays are filled before QuestPosterSort reads
		// GetNewSlide on a newly created poster.
		base.Start();
	}

	// Use this for initialization
	void OnEnable () {
		// Setting a non-zero old value forces MainUpdate to refresh the scale and fade, even when
		// the poster is out of range.
		m_oldParcent = 1;
		MainUpdate();
	}
	
	// Update is called once per frame
	protected override void Update () {
		MainUpdate();
		State.Update();
	}

	//-------------------------------------------------------------------------------
	// Set Data.
	//-------------------------------------------------------------------------------
	public void SetData(QuestMenu _questmenu, Vector3 _pos, UseData _data )
	{
		// These multiply on every SetData call.
		AREA_SPACE *= _questmenu.transform.lossyScale.x;
		FORCUS_POSX *= _questmenu.transform.lossyScale.x;

		int colorId = 0;
		// Stage type 1 maps to colour 0, type 10 to colour 1 and type 20 to colour 2. Any other
		// type keeps colour 0.
		switch (_data.stageType) {
			case 1:		colorId = 0;	break;
			case 10:	colorId = 1;	break;
			case 20:	colorId = 2;	break;
		}

		m_ScrollCenter = _pos;
		_questMenu = _questmenu;
		m_stageNo = _data.stageNo;
		m_label_stageNo.color = StageTypeColor[(int)colorId];
		// The stage number is zero-padded to three digits. For example, 7 becomes "007".
		m_label_stageNo.text = String.Format( "{0:D3}", _data.stageNo );

		m_sprite_rank.spriteName = GameHelper.GetRankIconName( _data.stageLv );
		UISpriteData _atlasData = m_sprite_rank.GetAtlasSprite();
		// Resizes the sprite to the atlas sprite's own size, so each rank icon shows at its native
		// dimensions.
		m_sprite_rank.SetDimensions( _atlasData.width, _atlasData.height );

		SetStageType( colorId );
		SetStamina( _data.defaultStamina, _data.campaignStamina );
		SetClearSituation( _data.clearSituation );

		m_label_wave.text = _data.wave.ToString();
	}


	private void SetStageType( int _type )
	{
		for ( int i = 0 ; i < m_SetTypeColorLabel.Length ; i ++ ) {
			m_SetTypeColorLabel[i].color = StageTypeColor[_type];
		}
		for ( int i = 0 ; i < m_SetTypeColorSprite.Length ; i ++ ) {
			m_SetTypeColorSprite[i].color = StageTypeColor[_type];
		}
		
		string[] _name = {
			"icon_stage_normal",
			"icon_stage_mediumboss",
			"icon_stage_bigboss"
		};
		m_icon_Type.spriteName = _name[_type];
	}

	private void SetStamina( int _defStamina, int _camStamina )
	{
		GameObjects _num;
		// Equal values show the first stamina object. Different values show the second one, which
		// has a campaign figure, and hide the other.
		if ( _defStamina == _camStamina ) {
			_num = GameHelper.CollectGameObjects(m_StaminaObj[0]);
			m_StaminaObj[1].SetActive( false );
		} else {
			_num = GameHelper.CollectGameObjects(m_StaminaObj[1]);
			m_StaminaObj[0].SetActive( false );
		}
		// Objects named "DefaultStamina" and "CampaignStamina" in the chosen group get their
		// numbers by name.
		foreach( GameObject _root in _num ) {
			if ( _root.name == "DefaultStamina" ) {
				_root.transform.GetComponent<NumberSprite>().text = _defStamina.ToString();
			}
			if ( _root.name == "CampaignStamina" ) {
				_root.transform.GetComponent<NumberSprite>().text = _camStamina.ToString();
			}
		}
	}
	
	private void UpdatePosterScale( float _parcent )
	{
		// Scale runs linearly from 0.8 at 0 percent to 1.0 at 100 percent. For example, 0.5 gives
		// 0.9.
		float _size = 1.0f - POSTER_MIN_SCALE; 
		float _scale = _size * _parcent;
		_scale = _scale + POSTER_MIN_SCALE;
		m_poster_frame.transform.localScale = new Vector3( _scale, _scale, _scale );
		m_poster_fade.transform.localScale = new Vector3( _scale, _scale, _scale );
	}

	private void UpdatePosterFade( float _parcent )
	{
		// Fade alpha runs from 0.5 at 0 percent to 0 at 100 percent. For example, 0.5 gives 0.25.
		float _alpha = MIN_COLOR * ( 1 - _parcent );
		m_poster_fade.color = new Color( 0, 0, 0, _alpha );
	}
	
	void OnClick()
	{
		// Clicks are ignored unless the poster is within 0.05 world units of the focus x, so only
		// the centered poster opens its stage.
		float _space = Mathf.Abs(transform.position.x - FORCUS_POSX);
		if ( _space > 0.05f ) { return; }
		_questMenu.OnClickSelectStage();
	}

	//-------------------------------------------------------------------------------
	// Set Status.
	//-------------------------------------------------------------------------------
	private void SetClearSituation( ClearSituation _situation )
	{
		string[] _situationName = {
			"badge_clear",
			"badge_perfect"
		};
		switch ( _situation ) {
		case ClearSituation.NEW:
			// A new stage shows the new marker and no clear badge.
			IsNewIcon = true;
			m_icon_clear.gameObject.SetActive( false );
			break;
		case ClearSituation.CLEAR:
			m_icon_clear.spriteName = _situationName[0];
			break;
		case ClearSituation.PERFECT:
			m_icon_clear.spriteName = _situationName[1];
			break;
		case ClearSituation.NONE:
			m_icon_clear.gameObject.SetActive( false );
			break;
		}
	}

	//	Update.
	private void MainUpdate()
	{
		// Scale.
		float _parcent = 0;
		// Inside one AREA_SPACE of the focus x, the percentage is 1 minus the fractional distance.
		// Example: with a space of 400, a focus of -62 and a position of 138, the distance is 200,
		// which gives 0.5.
		if ( transform.position.x <= AREA_SPACE + FORCUS_POSX && transform.position.x >= -AREA_SPACE + FORCUS_POSX ) {
			_parcent = ( AREA_SPACE - Mathf.Abs( transform.position.x - FORCUS_POSX) ) / AREA_SPACE;
			
			UpdatePosterScale( _parcent );
			UpdatePosterFade( _parcent );
		}
		else if ( m_oldParcent != 0 ) {
			// Scale
			UpdatePosterScale( _parcent );
			
			// Alpha
			UpdatePosterFade( _parcent );
		}
		m_oldParcent = _parcent;
	}

	public int GetStageId()
	{
		return m_stageNo;
	}

	public void TweenNewSlide()
	{
		PlayTweenWithTagId("NewSlide", true);
	}
	
	public void TweenNewSliders()
	{
		PlayTweenWithTagId("NewSliders", true);
	}

	public void SlideTweenEnd()
	{
		// Runs the callback that QuestPosterSort stored in NewPosterSlide, if there is one.
		if ( m_posterSort.SlideCallBack != null ) { m_posterSort.SlideCallBack(); }
	}

	bool NewOpenSSAEnd(GameObject go) 
	{ 
		return false;
	}
	
	public void NewOpenSSAView()
	{
		GameObject _pref_ssa = m_questBundle.GetCache().GetResource("SEF_unlock_stage", typeof(GameObject)) as GameObject;
		if ( _pref_ssa != null )
		{
			OneShotSSA _newSSA = OneShotSSA.Factory(_pref_ssa, m_ssaPanel);
			_newSSA.transform.parent = m_ssaPanel.transform;
			_newSSA.transform.localScale = Vector3.one;
			_newSSA.transform.localPosition = Vector3.zero;
			m_icon_new = _newSSA.SSRoot.gameObject;
			Script_SpriteStudio_PartsRoot ssaRoot = _newSSA.SSRoot;
			ssaRoot.PlayTimes = 1;
			// NewOpenSSAEnd is registered as the play-end handler for this one-shot effect.
			ssaRoot.FunctionPlayEnd = new Library_SpriteStudio.FunctionCallBackPlayEnd(NewOpenSSAEnd);
			GameHelper.SetLayerToAllGameObjects( ssaRoot.gameObject, GameHelper.UILayer );
		}
	}

	public TweenPosition GetNewSlide()
	{
		return GetPosTweenTagId( "NewSlide" );
	}

	public TweenPosition GetNewSliders()
	{
		return GetPosTweenTagId( "NewSliders" );
	}
}
