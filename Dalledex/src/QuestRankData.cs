/*
 * Shows up to one row per entry of UseData, with name, points and rank. Ranks 1 to 3 get a medal
 * sprite, higher ranks show a number label, and rank 0 hides both. Visibility and placement come
 * from tag-based tweens in QuestTweenBase.
 */
using UnityEngine;

public class QuestRankData : QuestTweenBase {
	public struct UseData
	{
		public int rankNo;
		public string name;
		public int point;
	}
	
	public UISprite[]	m_icon_rank_no;
	public UILabel[]	m_label_rankname;
	public UILabel[]	m_label_rankpoint;
	public UILabel[]	m_label_rank_no;
	public GameObject[]	m_icon_noRibon_rank_no;

	private string[] RANKING_ICON_NAME = new string[]{
		"icon_medal_1",
		"icon_medal_2",
		"icon_medal_3"
	};
	
	void Awake() {
		// Starts at zero scale, so the view stays hidden until the enter tween plays.
		transform.localScale = Vector3.zero;
	}
	
	public void SetData( UseData[] _data )
	{
		for ( int i = 0 ; i < _data.Length ; i ++ ) {
			// Entry i writes to row i of each parallel array, so the arrays need at least as many
			// rows as there are entries.
			m_label_rankname[i].text = _data[i].name;
			// An empty name is shown as "-".
			if ( _data[i].name == string.Empty ) { m_label_rankname[i].text = "-"; }
			m_label_rankpoint[i].text = _data[i].point.ToString();
			SetRankNo( _data[i].rankNo, _data[i].point, i );
		}
	}
	
	private void SetRankNo( int _rankNo, int point, int _root )
	{
		// Rank 0 hides both the medal and the ribbon-less rank icon.
		if(_rankNo == 0) {
			m_icon_noRibon_rank_no[_root].gameObject.SetActive( false );
			m_icon_rank_no[_root].gameObject.SetActive( false );
		}
		else if ( _rankNo <= 3 ) {
			m_icon_noRibon_rank_no[_root].gameObject.SetActive( false );
			m_icon_rank_no[_root].spriteName = RANKING_ICON_NAME[_rankNo-1];
		}
		else {
			m_icon_rank_no[_root].gameObject.SetActive( false );
			m_label_rank_no[_root].text = _rankNo.ToString();
		}
	}
	
	public void SetView( bool view )
	{
		if ( view == true ) {
			PlayTweenWithTagId("RankDataEnter", true);		
		}
		else {
			PlayTweenWithTagId("RankDataLeave", true);		
		}
	}
	
	public void SetTweenPosition( bool isArea )
	{
		if ( isArea == true ) {
			PlayTweenWithTagId("RankDataAreaPos", true);		
		}
		else {
			PlayTweenWithTagId("RankDataStagePos", true);		
		}
	}
	
	public void SetPosition( bool isArea )
	{
		// Only the stage layout gets a fixed position. The area layout keeps its current one.
		if ( isArea == false ) {
			transform.localPosition = new Vector3( 110.5f, 190f, 0 );		
		}
	}
}
