/*
 * Moves the transfer plate so the field being edited stays in view: up 250 units for the first
 * field, up 400 for the second, and back to 0 on MoveDown. OK and Cancel are hidden while the
 * plate is raised and shown again when it is lowered.
 */
using UnityEngine;
using Dalledex;
using Dalledex.UI;
using Dalledex.Menu;


namespace Dalledex.Menu
{
	public class TitleMenuPosition : MonoBehaviour
	{
		[SerializeField]
		private GameObject _OKBtn;

		[SerializeField]
		private GameObject _CancelBtn;

		private TitleMenuData _titleMenuData;

		private void Start()
		{
			_titleMenuData = GameObject.Find("TitleMenuData").GetComponent<TitleMenuData>();
		}

		private void Update()
		{
			
		}

		public void MoveUp_U()
		{
			base.transform.localPosition = new Vector3 (0.0F, 250.0F, 0.0F);
			_OKBtn.SetActive(false);
			_CancelBtn.SetActive(false);
		}

		public void MoveDown()
		{
			base.transform.localPosition = new Vector3 (0.0F, 0.0F, 0.0F);
			_OKBtn.SetActive(true);
			_CancelBtn.SetActive(true);
		}
		
		public void MoveUp_D()
		{
			base.transform.localPosition = new Vector3 (0.0F, 400.0F, 0.0F);
			_OKBtn.SetActive(false);
			_CancelBtn.SetActive(false);
		}
	}
}
