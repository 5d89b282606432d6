/*
 * Shows a popup after presents are received. It starts hidden; SetData shows it with a headline
 * based on how many gifts came back, the first gift's name and, for items, its count. EndDialog
 * hides it again. An empty list shows the cached upper-limit text instead.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;

public class PresentDialog : MonoBehaviour
{
	private const int SCROLL_HEIGHT = 300;

	public UILabel m_label_dialog;
	public UILabel m_label_getWord;
	public UILabel m_label_count;

	private string UnitString;
	private string UpperLimitString;

	// Use this for initialization
	void Start ()
	{
		// Hidden on its first frame after caching the unit and limit strings; it stays hidden
		// until SetData.
		gameObject.SetActive( false );

		UnitString = " x ";
		UpperLimitString = GameData.GetLocalizedText ("PR_10", string.Empty);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/*
	 * 受け取ったプレゼントの情報をダイアログにセットする。
	 */
	public void SetData( List<Gift> _responseData )
	{
		gameObject.SetActive( true );

		m_label_count.gameObject.SetActive( false );
		m_label_count.text = string.Empty;

		//--受け取ったアイテムの総数が0（プレゼントを受け取っていない状態）
		if( _responseData.Count == 0 )
		{
			// An empty response means nothing was received, so only the limit text is shown,
			// centered, and the headline is hidden.
			m_label_dialog.text = UpperLimitString;
			m_label_dialog.transform.localPosition = Vector3.zero;
			m_label_getWord.gameObject.SetActive( false );
			return;
		}
		//--受け取ったアイテムが1つだけ
		else if( _responseData.Count == 1 )
		{

			m_label_getWord.text = GameData.GetLocalizedText("PR_07", string.Empty);
			m_label_getWord.gameObject.SetActive( true );
		}
		//--受け取ったアイテムが複数
		else
		{
			// PR_12 is formatted with the number of other gifts, so three gifts pass 2, since the
			// first is named separately.
			m_label_getWord.text = string.Format( GameData.GetLocalizedText("PR_12", string.Empty), _responseData.Count - 1 );
			m_label_getWord.gameObject.SetActive( true );
		}

		//--受け取ったアイテムがモンスター
		if( _responseData[0].GiftKind == gv.GiftType.Monster )
		{
			m_label_dialog.text = GameData.GetLocalizedText( _responseData[0].Name , string.Empty );
			m_label_dialog.transform.localPosition = Vector3.zero;
		}
		//--アイテムの場合
		else
		{
			//--受け取ったアイテムの名前表示
			m_label_dialog.text = GameData.GetLocalizedText( _responseData[0].Name , string.Empty );

			//--個数を表示
			if( _responseData[0].Count > 1 )
			{
				m_label_count.gameObject.SetActive( true );
				m_label_count.text = UnitString + _responseData[0].Count;
			}
		}

		//--ダイアログの位置調整。
		float _margin = ( _responseData[0].Count > 1 ) ? 10.0f : 0.0f;
		float _totalSize = m_label_dialog.localSize.x + m_label_count.localSize.x + _margin;
		m_label_dialog.transform.localPosition = new Vector3( ( m_label_dialog.localSize.x - _totalSize ) / 2.0f , 19.0f , 0);

		float _moveX = ( ( m_label_dialog.localSize.x / 2.0f ) + m_label_dialog.transform.localPosition.x + ( m_label_count.localSize.x / 2.0f ) + _margin );
		m_label_count.transform.localPosition = new Vector3( _moveX , m_label_count.transform.localPosition.y , m_label_count.transform.localPosition.z );
	}

	/*
	 * ダイアログを非表示にする
	 */
	public void EndDialog()
	{
		gameObject.SetActive( false );
	}
}
