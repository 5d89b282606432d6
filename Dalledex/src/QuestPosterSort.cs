/*
 * Builds a horizontal row of quest posters from area or stage data, places them one grid cell
 * apart, and drives the scroll panel that shows them. m_CenterScrollPos, captured in Awake, is the
 * reference point: every scroll move is measured from it, and GetForcusPoster turns the panel
 * offset back into a poster index. For a newly opened entry the last poster starts hidden.
 * SetInitPosterJust then places the panel and sets up the slide tweens, and NewPosterSlide plays
 * them. Posters invoke the stored callback through SlideCallBack when their slide ends.
 * NewOpenIconView and NewOpenEffect then decorate that last poster.
 */
using UnityEngine;

public class QuestPosterSort : MonoBehaviour {
	public QuestPosterSort() { }
	public System.Action SlideCallBack { get { return m_NewPosterSlide; } }

	public QuestCursorSort m_cursor;
	public GameObject pref_PosterData;
	public QuestMenu _questMenu;
	public GameObject m_PosterScroll;
	private Vector3 m_CenterScrollPos;
	
	/// <summary>
	/// Poster objects in creation order. Index i sits at i cell widths, and the last entry is
	/// treated as the newly opened one.
	/// </summary>
	GameObjects m_poster = new GameObjects();
	private System.Action m_NewPosterSlide;

	void Awake () {
		m_CenterScrollPos = m_PosterScroll.transform.localPosition;
	}

	public void SetPoster( QuestAreaData.UseData[] _useData, bool newOpen )
	{
		for ( int i=0; i<_useData.Length; ++i ){
			GameObject _pref_poster = (GameObject)GameObject.Instantiate( pref_PosterData, transform.position, Quaternion.identity );
			_pref_poster.transform.parent = transform;
			_pref_poster.name = "AreaData" + _useData[i].areaID;
			// The prefab's local scale is multiplied by this object's world scale. Sort later
			// resets every poster to unit scale.
			float _scale = _pref_poster.transform.localScale.x * transform.lossyScale.x;
			_pref_poster.transform.localScale = new Vector3( _scale, _scale, _scale );
			QuestAreaData _areaData = _pref_poster.transform.GetComponent<QuestAreaData>();
			_areaData.SetData( _questMenu, m_CenterScrollPos, _useData[i] );
			// Gives the poster a link back here so its slide-end handler can reach SlideCallBack.
			_areaData.m_posterSort = GetComponent<QuestPosterSort>();

			//同梱サーバー用
			if ( newOpen && i == _useData.Length - 1 ){
				_pref_poster.SetActive( false );
			}

			m_poster.Add( _pref_poster );
		}

		// Lays out every poster, including those from earlier calls, because SetPoster appends and
		// does not clear.
		Sort();
	}
	public void SetPoster( QuestStageData.UseData[] _useData, bool newOpen )
	{
		for ( int i=0; i<_useData.Length; ++i ){
			GameObject _pref_poster = (GameObject)GameObject.Instantiate( pref_PosterData, transform.position, Quaternion.identity );
			_pref_poster.name = "StageData" + _useData[i].stageNo;
			_pref_poster.transform.parent = transform;
			float _scale = _pref_poster.transform.localScale.x * transform.lossyScale.x;
			_pref_poster.transform.localScale = new Vector3( _scale, _scale, _scale );
			QuestStageData _questData = _pref_poster.transform.GetComponent<QuestStageData>();
			_pref_poster.transform.GetComponent<QuestStageData>().SetData( _questMenu, m_CenterScrollPos, _useData[i] );
			_questData.m_posterSort = GetComponent<QuestPosterSort>();

			//同梱サーバー用
			if ( newOpen && i == _useData.Length - 1 ){
				_questData.IsNewIcon = false;
				_pref_poster.SetActive( false );
			}

			m_poster.Add( _pref_poster );
		}

		Sort();
	}

	public void DeleatePoster() {
		foreach ( GameObject _poster in m_poster ) {
			Destroy( _poster );
		}
		// Starts a new list so later calls index only the posters created after this.
		m_poster = new GameObjects();
	}

	public void InitScrollPos(){
		// Returns the panel to its starting x. The clip offset is set to the negative of that x,
		// so the visible window matches the start position.
		m_PosterScroll.transform.localPosition = new Vector3( m_CenterScrollPos.x, m_PosterScroll.transform.localPosition.y, m_PosterScroll.transform.localPosition.z );
		UIPanel _panel = m_PosterScroll.GetComponent<UIPanel>();
		_panel.clipOffset = new Vector2( -m_CenterScrollPos.x, 0 );
	}

	public void SetInitPoster( int _no=-1, bool scroll=true )
	{
		// The default of -1 selects the last poster.
		if ( _no == -1 ) { _no = m_poster.Count - 1; }

		if ( scroll == true ){
			GameObject[] _posters = m_poster.ToArray();
			if ( _posters.Length <= 0 ) { return; }

			// With scroll on, UICenterOnChild moves the view to the chosen poster. The panel is
			// not set directly.
			GetComponent<UICenterOnChild>().CenterOn( _posters[_no].transform );
			return;
		}

		float _oldPos = m_PosterScroll.transform.localPosition.x;
		UIGrid _uiGrid = GetComponent<UIGrid>();
		// Jumps without animation. Example: a cell width of 200 and poster 3 place the panel at
		// center.x - 600.
		m_PosterScroll.transform.localPosition = new Vector3( m_CenterScrollPos.x - _uiGrid.cellWidth*_no, m_PosterScroll.transform.localPosition.y, m_PosterScroll.transform.localPosition.z );

		_oldPos = m_PosterScroll.transform.localPosition.x - _oldPos;
		UIPanel _panel = m_PosterScroll.GetComponent<UIPanel>();
		// The clip offset moves by the opposite of the panel's move. If the panel moved -600,
		// clipOffset.x grows by 600, so the clip area stays where it was while the contents shift.
		_panel.clipOffset = new Vector2( _panel.clipOffset.x - _oldPos, 0 );
	}

	public void SetScrollView( bool _flg ) {
		m_PosterScroll.GetComponent<UIScrollView>().enabled = _flg;
	}

	public int GetFoucusAreaId()
	{
		GameObject[] _posters = m_poster.ToArray();
		QuestAreaData _area_data = _posters[GetForcusPoster()].GetComponent<QuestAreaData>();
		if ( _area_data == null ) { return 0; }
		return _area_data.GetAreaId();
	}

	public int GetFoucusStageId()
	{
		GameObject[] _posters = m_poster.ToArray();
		QuestStageData _stage_data = _posters[GetForcusPoster()].GetComponent<QuestStageData>();
		if ( _stage_data == null ) { return 0; }
		return _stage_data.GetStageId();
	}

	public void SetInitPosterJust()
	{
		GameObject[] _posters = m_poster.ToArray();
		UIGrid _uiGrid = GetComponent<UIGrid>();
		float _width = _uiGrid.cellWidth;

		if ( _posters.Length <= 0 ) { return; }

		// This branch runs when there are at least two posters. The second-to-last poster is
		// centered, and the hidden last poster slides in over it.
		if ( _posters.Length-2 >= 0 ) {
			SetInitPoster( _posters.Length-2 );
			float _oldPos = m_PosterScroll.transform.localPosition.x;
			// Sets the panel directly to the centered position for poster n-2. Example: with 4
			// posters and a width of 200, x becomes center.x - 400.
			m_PosterScroll.transform.localPosition = new Vector3( m_CenterScrollPos.x + (2 - _posters.Length) * _width, m_PosterScroll.transform.localPosition.y, m_PosterScroll.transform.localPosition.z );
			// Uses the local x captured above, like the other clip offsets built from local
			// positions.
			_oldPos = ( 2 - _posters.Length ) * _width + _oldPos;
			UIPanel _panel = m_PosterScroll.GetComponent<UIPanel>();
			_panel.clipOffset = new Vector2( -_oldPos, 0 );

			GameObject _newPoster = _posters[_posters.Length-1];
			_newPoster.SetActive( true );

			TweenPosition _newPosTween = null;
			// Collects one slide tween per older poster. They are read as the same component type
			// as the new poster, area or stage.
			TweenPosition[] _sliders = new TweenPosition[_posters.Length-1];
			QuestAreaData _newAreaPoster = _newPoster.GetComponent<QuestAreaData>();
			if ( _newAreaPoster != null ){
				for ( int i = 0 ; i < _posters.Length - 1 ; i ++ ) {
					QuestAreaData _poster = _posters[i].GetComponent<QuestAreaData>();
					_sliders[i] = _poster.GetNewSliders();
				}
				_newPosTween = _newAreaPoster.GetNewSlide();
			}
			QuestStageData _newStagePoster = _newPoster.GetComponent<QuestStageData>();
			if ( _newStagePoster != null ){
				for ( int i = 0 ; i < _posters.Length - 1 ; i ++ ) {
					QuestStageData _poster = _posters[i].GetComponent<QuestStageData>();
					_sliders[i] = _poster.GetNewSliders();
				}
				_newPosTween = _newStagePoster.GetNewSlide();
			}
			// Each older poster slides one cell left. Example: poster 1 at 200 moves to 0.
			for ( int i = 0 ; i < _sliders.Length ; i ++ ) {
				_sliders[i].from = _posters[i].transform.localPosition;
				_sliders[i].to = new Vector3( _posters[i].transform.localPosition.x - _width, _posters[i].transform.localPosition.y, _posters[i].transform.localPosition.z );
			}
			// The new poster starts one cell past its sorted slot and slides two cells left. With
			// 4 posters and a width of 200, it goes from 800 to 400, the slot just emptied by
			// poster 2.
			_newPoster.transform.localPosition = new Vector3( _width * _posters.Length, _newPoster.transform.localPosition.y, _newPoster.transform.localPosition.z );
			_newPosTween.from = _newPoster.transform.localPosition;
			_newPosTween.to = new Vector3( _newPoster.transform.localPosition.x - _width*2, _newPoster.transform.localPosition.y, _newPoster.transform.localPosition.z );

		} else {
			// This branch runs with exactly one poster. The panel is shifted one cell right of
			// center.
			float _oldPos = m_PosterScroll.transform.localPosition.x;
			m_PosterScroll.transform.localPosition = new Vector3( m_CenterScrollPos.x + _uiGrid.cellWidth, m_PosterScroll.transform.localPosition.y, m_PosterScroll.transform.localPosition.z );
			GameObject _newPoster = _posters[_posters.Length-1];
			_newPoster.SetActive( true );

			TweenPosition _newPosTween = new TweenPosition();
			QuestAreaData _newAreaPoster = _newPoster.GetComponent<QuestAreaData>();
			if ( _newAreaPoster != null ){
				_newPosTween = _newAreaPoster.GetNewSlide();
			}
			QuestStageData _newStagePoster = _newPoster.GetComponent<QuestStageData>();
			if ( _newStagePoster != null ){
				_newPosTween = _newStagePoster.GetNewSlide();
			}
			// The only poster starts two cells out and slides one cell left, ending at one cell
			// width.
			_newPoster.transform.localPosition = new Vector3( _width * (_posters.Length+1), _newPoster.transform.localPosition.y, _newPoster.transform.localPosition.z );
			_newPosTween.from = _newPoster.transform.localPosition;
			_newPosTween.to = new Vector3( _newPoster.transform.localPosition.x - _width*1, _newPoster.transform.localPosition.y, _newPoster.transform.localPosition.z );

			// The new icon of a lone stage poster is switched off.
			QuestStageData _stagePosterNew = _posters[_posters.Length-1].GetComponent<QuestStageData>();
			if ( _stagePosterNew != null ) {
				_stagePosterNew.IsNewIcon = false;
			}
		}
	}

	public void NewPosterSlide( System.Action callback )
	{
		GameObject[] _posters = m_poster.ToArray();
		GameObject _newPoster = _posters[_posters.Length-1];
		// SendMessage reaches TweenNewSlide or TweenNewSliders on whichever poster component is
		// attached.
		_newPoster.SendMessage( "TweenNewSlide" );
		for( int i = 0 ; i < _posters.Length-1 ; i ++ ) {
			_posters[i].SendMessage( "TweenNewSliders" );
		}
		// Stored for the posters' slide-end handler, which reads it through SlideCallBack.
		m_NewPosterSlide = callback;
	}
	
	/// <summary>
	/// Shows the new-icon animation on the last poster, for whichever of the area or stage
	/// component it has.
	/// </summary>
	public void NewOpenIconView()
	{
		GameObject[] _posters = m_poster.ToArray();
		QuestAreaData	_areaPoster = _posters[_posters.Length-1].GetComponent<QuestAreaData>();
		if ( _areaPoster != null ) {
			_areaPoster.NewIconView();
		}
		QuestStageData	_stagePoster = _posters[_posters.Length-1].GetComponent<QuestStageData>();
		if ( _stagePoster != null ) {
			_stagePoster.IsNewIcon = true;
			_stagePoster.StartNewOpenIconAnimation();
		}
	}
	
	public void NewOpenEffect()
	{
		GameObject[] _posters = m_poster.ToArray();
		QuestAreaData	_areaPoster = _posters[_posters.Length-1].GetComponent<QuestAreaData>();
		if ( _areaPoster != null ) {
			_areaPoster.NewOpenSSAView();
		}
		QuestStageData	_stagePoster = _posters[_posters.Length-1].GetComponent<QuestStageData>();
		if ( _stagePoster != null ) {
			_stagePoster.NewOpenSSAView();
		}

	}
	
	public void StageSelectTween()
	{
		GameObject[] _posters = m_poster.ToArray();
		for(  int i = 0 ; i < _posters.Length ; i ++ ) {
			QuestAreaData _area = _posters[i].GetComponent<QuestAreaData>();
			// Only the focused poster gets the selected tween. Every poster is read as an area
			// poster here.
			if ( i == GetForcusPoster() ) {
				_area.SelectTween();
			}
			else {
				_area.NoSelectTween();
			}
		}
	}

	public void Sort()
	{
		UIGrid _uiGrid = GetComponent<UIGrid>();
		GameObject[] _posters = m_poster.ToArray();
		for ( int i = 0 ; i < _posters.Length ; i ++ ) {
			_posters[i].transform.localScale = Vector3.one;
			// Places posters left to right one cell width apart from x = 0.
			_posters[i].transform.localPosition = new Vector3( i * _uiGrid.cellWidth, 0, 0 );
		}
	}

	public int GetForcusPoster()
	{
		UIGrid _uiGrid = GetComponent<UIGrid>();
		if( m_poster.Count == 0 ) { return 0; }
		// _pos is how far the view has scrolled past the first poster. Example: with a cell width
		// of 200 and the panel at center.x - 400, the first poster is at 0, so _pos is 400.
		float _pos = -m_PosterScroll.transform.localPosition.x - m_poster[0].transform.localPosition.x + m_CenterScrollPos.x;
		// Rounds to the nearest cell. In the example, 400 / 200 gives index 2.
		int _no = Mathf.RoundToInt(Mathf.Abs(_pos / _uiGrid.cellWidth));
		GameHelper.Log( "Pos:" + _pos + " now_Area" + _no );
		// A negative _pos means the view is scrolled before the first poster, so poster 0 is
		// returned. The next check clamps overshoot to the last index.
		if ( _pos < 0 ) {
			_no = 0;
		}
		if ( _no > m_poster.Count-1 ) {
			_no = m_poster.Count-1;
		}
		return _no;
	}
	// サーバパラメータ更新用
	public void Reset()
	{
		// The layout and scroll are reset only when exactly one poster exists.
		if ( m_poster.Count == 1 )
		{
			Sort();
			// InitScrollPos
			m_PosterScroll.transform.localPosition = new Vector3( m_CenterScrollPos.x, m_PosterScroll.transform.localPosition.y, m_PosterScroll.transform.localPosition.z );
			UIPanel _panel = m_PosterScroll.GetComponent<UIPanel>();
			_panel.clipOffset = new Vector2( 0, 0 );
		}
	}
}
