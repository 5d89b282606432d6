/*
 * Shows a result badge on this object's UISprite. Start always picks badge_getaway, sizes it
 * through ChangeMark, then places it at (-240, 50) on the OBJ2D render layer.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuResultMark : MonoBehaviour
	{
		private GameObject obj;
		private UISprite ResultMark;
		
		// Use this for initialization
		void Awake()
		{
			obj = this.gameObject;
			ResultMark = obj.GetComponent<UISprite>();
		}
		
		void ChangeMark( string Name )
		{
			ResultMark.spriteName = Name;
			var _uiIRect = ResultMark.GetComponent<UIRect>();
			// The local position is read before SetRect and written back after it, so this call
			// only resizes the widget to 500 by 500 and leaves it where it was.
			var _position = _uiIRect.transform.localPosition;
			_uiIRect.SetRect( 0, 0, 500, 500 );
			_uiIRect.transform.localPosition = _position;
		}
		
		// Use this for initialization
		void Start()
		{
			ChangeMark( "badge_getaway" );
			obj.transform.localPosition = new Vector3( -240.0f, 50.0f, 0.0f );
			obj.layer = (int)render_layer.OBJ2D;
		}
		
		// Update is called once per frame
		void Update()
		{
		}
	}
}
