/*
 * Works out which poster index the carousel anchor is on from how far the anchor has moved left in
 * world units, clamped to the poster count set by SetCursor.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestCursorSort : MonoBehaviour
{	
	#region 定数
	private const string FORCUS_SPRITE = "icon_carousel_on";
	private const string NOT_SPRITE = "icon_carousel_off";
	#endregion

	#region フィールド
	public GameObject pref_cursor;
	public GameObject m_anchorobj;

	private float CURSOR_SPACE = 25;
	private float AREA_SPACE = 400.0f;

	private float m_startpos_x;
	private int m_posterCnt;

	private List<UISprite> m_cursorList = new List<UISprite>();
	#endregion

	void Start ()
	{
		AREA_SPACE *= transform.lossyScale.x;
		CURSOR_SPACE *= transform.lossyScale.x;
		m_startpos_x = m_anchorobj.transform.position.x;
		// Replaces the anchor's start X read above with 0, so the index is measured from world X
		// 0.
		m_startpos_x = 0f;
	}

	void Update ()
	{

	}
	
	#region アクセッサ

	public void SetCursor( int _count )
	{
		m_posterCnt = _count;
	}

	public void DeleateCursor()
	{
		foreach( UISprite cur in m_cursorList )
		{
			GameObject.Destroy(cur.gameObject);
		}
		m_cursorList = new List<UISprite>();
	}
	
	public int GetForcusPoster()
	{
		// Example: with AREA_SPACE 400, an anchor at −820 gives round(2.05) = 2. Any X right of 0
		// gives 0, and with a count of 0 the clamp returns −1.
		int num = Mathf.RoundToInt( Mathf.Abs( (m_anchorobj.transform.position.x - m_startpos_x ) / AREA_SPACE ) );
		if( m_anchorobj.transform.position.x - m_startpos_x > 0 )
		{
			num = 0;	
		}

		if( num > (m_posterCnt - 1) )
		{
			num = m_posterCnt-1;
		}

		return num;
	}
	#endregion

}
