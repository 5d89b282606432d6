using UnityEngine;

public class QuestHomeBtTween : QuestTweenBase {
	private bool _viewFlg = false;
	
	void Awake()
	{
		this.transform.localPosition = new Vector3( 1500f, 0, 0 );
	}
	
	/// <summary>
	/// Enter plays only once while the button is shown; Leave clears the flag, so Enter plays
	/// again after a Leave.
	/// </summary>
	public void SetView( bool view )
	{
		if( view )
		{
			if( !_viewFlg )
			{
				PlayTweenWithTagId("HomeBtEnter",true);
				_viewFlg = true;
			}
		}
		else
		{
			PlayTweenWithTagId("HomeBtLeave",true);
			_viewFlg = false;
		}
	}
}
