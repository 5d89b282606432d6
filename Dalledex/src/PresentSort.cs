/*
 * Builds the scrollable present list. SetData creates one PresentData row per gift under this
 * grid, allows scrolling only when there are more than three, and resets the view position.
 * CheckItem marks rows whose id matches received gifts, and DataDeleate destroys the rows and
 * resets the clip offset. m_presentData is shared by all three, so SetData must run before the
 * other two.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Dalledex.Model;


public class PresentSort : MonoBehaviour
{
	//--スクロールを始める画角以下のフレーム内のページ数
	private const int OVER_FREAME_COUNT = 3;

	public GameObject prefab_PresentData;
	public PresentBox _presentBox;
	public UILabel m_label_NowNumber;
	public GameObject _PresentScrollView;

	private List<PresentData> m_presentData;

	private Vector3 Reset_PresentScrollViewPos;

	// Use this for initialization
	void Start ()
	{
		//--プレゼントボックスを開くたびにスクロールビューのポジションをリセットするため
		Reset_PresentScrollViewPos = _PresentScrollView.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/*
	 * 取得してきたプレゼントのデータをもとに生成する
	 */
	public void SetData( List< Gift > _data )
	{
		//--描画描画したデータを格納しておくリストを生成
		m_presentData = new List<PresentData>();

		//--プレゼントボックスのデータが入っていることを伝えるラベル
		m_label_NowNumber.text = _data.Count().ToString();

		//--プレゼントボックスに入っているアイテムの数だけ、プレゼントデータのプレハブを生成
		foreach( Gift _pd in _data )
		{
			// Each row is parented here, gets the gift id appended to its name, and has its scale
			// reset to 1 after parenting.
			GameObject lpObject = Instantiate( prefab_PresentData ) as GameObject;
			lpObject.transform.parent = transform;
			lpObject.name += _pd.Id;
			lpObject.transform.localScale = new Vector3( 1.0f , 1.0f , 1.0f );

			PresentData _p_d = lpObject.GetComponent<PresentData>();

			_p_d.SetData( _presentBox , _pd );

			m_presentData.Add( _p_d );
		}

		//--アイテム数によってスクロールビューのon/off
		if( _data.Count() > OVER_FREAME_COUNT )
		{
			// Dragging is allowed only with more than three rows; with three or fewer the view
			// stays fixed.
			_PresentScrollView.GetComponent<UIScrollView>().enabled = true;
		}
		else
		{
			_PresentScrollView.GetComponent<UIScrollView>().enabled = false;
		}

		//--ポジションのリセット
		_PresentScrollView.transform.localPosition = Reset_PresentScrollViewPos;
		// Asks the UIGrid to lay out the new children.
		transform.GetComponent<UIGrid>().repositionNow = true;

	}


	/*
	 * 取得したプレゼントを描画しているリストを参照して、取得したアイテムにチェックをかける
	 */
	public void CheckItem( List< Gift > _data )
	{

		//--描画しているアイテムを格納する一時的なリスト
		List<PresentData> _checkData = new List<PresentData>();

		//--取得済データの数だけ展開
		foreach( Gift _gd in _data )
		{
			//--描画しているアイテムの数だけ展開
			foreach( PresentData _pd in m_presentData )
			{
				//--取得したアイテムと描画しているアイテムが一致したら
				if( _pd.GetPresentID() == int.Parse(_gd.Id) )
				{
					//--一時的なリストに追加
					_checkData.Add( _pd );
				}
			}
		}

		//--取得したアイテムを格納したリストを参照してチェックをつける。
		foreach( PresentData _cd in _checkData )
		{
			// Matches are collected first and checked afterward; a gift id that matches several
			// rows checks all of them.
			_cd.SetCheck();
		}
	}

	public void DataDeleate()
	{
		foreach( PresentData _pd in m_presentData )
		{
			// Destroy takes effect at the end of the frame, and the list keeps these references
			// until SetData replaces it.
			Destroy( _pd.gameObject );
		}

		//--クリップ領域のポジションをリセット
		_PresentScrollView.GetComponent<UIPanel>().clipOffset = new Vector2( 0f,0f );
	}
}
