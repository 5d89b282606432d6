/*
 * Fills an area banner with its name, an optional campaign ribbon and an icon made from the cached
 * "Icon" prefab. SetData leaves the banner inactive until SetView(true) plays the enter tween and
 * activates it.
 */
using UnityEngine;

public class QuestStageAreaData : QuestTweenBase {
	const float CAMPAIGN_HEIGHT = -12;
	
	public UILocalize	m_label_ribbon;
	public GameObject	m_icon_ribbon;
	public GameObject	m_sprite_area_pos;
	public UILocalize	m_label_areaname;

	GameObject m_sprite_area;
	
	void Awake() {
		// Starts at zero scale, so the banner is invisible until its enter tween plays.
		transform.localScale = Vector3.zero;
	}
	
	public void SetData( QuestAreaData.UseData _data, ResourceCache _cache )
	{
		SetCampaign( _data.SetCampaign );
		m_label_areaname.key = _data.areaName;
		// Stays hidden until SetView(true) is called.
		gameObject.SetActive( false );

		// Removes any icon from an earlier SetData before building a new one.
		Destroy(m_sprite_area);
		GameObject _resource = _cache.GetResource("Icon", typeof(GameObject)) as GameObject;
		if(_resource != null)
		{
			m_sprite_area = GameObject.Instantiate(_resource,m_sprite_area_pos.transform.localPosition,Quaternion.identity) as GameObject;
			m_sprite_area.transform.parent = m_sprite_area_pos.transform;
			m_sprite_area.transform.localScale = Vector3.one;
			m_sprite_area.transform.localPosition = Vector3.zero;
			m_sprite_area.GetComponent<UI2DSprite>().depth = 302;
			// The icon is set to the UI layer so the UI camera renders it.
			GameHelper.SetLayerToAllGameObjects( m_sprite_area, GameHelper.UILayer );
		}

	}
	
	private void SetCampaign( string _text ) {
		// An empty campaign text hides the ribbon and moves the name back to y = 0.
		if ( _text == string.Empty ) {
			m_icon_ribbon.SetActive( false );
			m_label_areaname.transform.localPosition = new Vector3( m_label_areaname.transform.localPosition.x, 0, m_label_areaname.transform.localPosition.z );
			return;
		}

		m_icon_ribbon.SetActive( true );
		// With a campaign, the name moves down to CAMPAIGN_HEIGHT to make room for the ribbon.
		m_label_areaname.transform.localPosition = new Vector3( m_label_areaname.transform.localPosition.x, CAMPAIGN_HEIGHT, m_label_areaname.transform.localPosition.z );
		m_label_ribbon.key = _text;
	}
	
	public void SetView( bool view )
	{
		if ( view == true ) {
			PlayTweenWithTagId("StageAreaEnter", true);
			gameObject.SetActive( true );
		}
		else {
			PlayTweenWithTagId("StageAreaLeave", true);
		}
	}
}
