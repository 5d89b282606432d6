/*
 * Sizes a widget and its collider once in Awake, to 1.3 times the UI dimensions scaled by
 * _uiScale.
 */
using UnityEngine;

namespace Dalledex.UI
{
	public class UIOverlay : MonoBehaviour
	{
		[SerializeField]
		private UIWidget _widget;
		[SerializeField]
		private BoxCollider _collider;
		[SerializeField]
		private float _uiScale = 1f;

		private void Awake()
		{
			float width = Director.UIWidth * 1.3f * _uiScale;
			float height = Director.UIHeight * 1.3f * _uiScale;

			_widget.width = (int)width;
			_widget.height = (int)height;
			_collider.size = new Vector3(width, height, 0);
		}
	}
}
