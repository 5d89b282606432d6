/*
 * Fades a full-screen loading panel in or out. ApplyShow and ApplyHide only set the target mode,
 * and Update moves the panel alpha toward it by twice Director.RealTime each frame. The object
 * deactivates itself once faded out. The _ssa object stays hidden during any fade and is shown, if
 * requested, only at full opacity.
 */
using UnityEngine;

namespace Dalledex.UI
{
	public class UILoading : MonoBehaviour
	{
		private enum Modes
		{
			Hide,
			Show,
		}

		[SerializeField]
		private UIPanel _panel;
		[SerializeField]
		private UISprite _image;
		[SerializeField]
		private GameObject _ssa;
		[SerializeField]
		private BoxCollider _collider;
		/// <summary>
		/// Defaults to Hide, so unless ApplyShow is called the panel stays at alpha 0 and Update
		/// deactivates the object.
		/// </summary>
		private Modes _mode;
		[SerializeField]
		private float _uiScale = 1f;
		private bool _showSSA = true;

		public float Alpha
		{
			set
			{
				if (_panel != null)
				{
					_panel.alpha = value;
				}
			}
		}
		public GameObject SSAObject { get { return _ssa; } }

		private void Awake()
		{
			// Covers 1.3 times the UI size; for example, a width of 1000 at scale 1 gives 1300.
			float width = Director.UIWidth * 1.3f * _uiScale;
			float height = Director.UIHeight * 1.3f * _uiScale;

			_panel.alpha = 0;
			_image.width = (int)width;
			_image.height = (int)height;
			_collider.size = new Vector3(width, height, 0);
		}
		private void Update()
		{
			if (_mode == Modes.Hide)
			{
				_panel.alpha = Mathf.Clamp01(_panel.alpha - Director.RealTime * 2);
				if (Mathf.Approximately(_panel.alpha, 0))
				{
					gameObject.SetActive(false);
				}
			}
			else if (_mode == Modes.Show)
			{
				_panel.alpha = Mathf.Clamp01(_panel.alpha + Director.RealTime * 2);
				if (Mathf.Approximately(_panel.alpha, 1))
				{
					ShowSSA_(_showSSA);
				}
			}
		}

		public void ApplyShow(bool showSSA = true)
		{
			// Returning early stops a repeated call from overwriting _showSSA during a fade.
			if (_mode == Modes.Show)
			{
				return;
			}
			_mode = Modes.Show;
			_showSSA = showSSA;
			HideSSA_();
			gameObject.SetActive(true);
		}
		public void ApplyHide()
		{
			if (_mode == Modes.Hide)
			{
				return;
			}
			_mode = Modes.Hide;
			HideSSA_();
		}

		private void ShowSSA_(bool flag = true)
		{
			if (_ssa != null)
			{
				_ssa.SetActive(flag);
			}
		}
		private void HideSSA_()
		{
			if (_ssa != null)
			{
				_ssa.SetActive(false);
			}
		}

	}
}
