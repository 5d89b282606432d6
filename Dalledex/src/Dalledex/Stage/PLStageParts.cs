using UnityEngine;

namespace Dalledex.Stage
{
	/// <summary>
	/// A stage prop that belongs to a range of waves: it is on the field from its enter wave through
	/// its leave wave. Entering shows it (and plays its animator's Enter); leaving plays its
	/// animator's Leave, or hides it when it has no animator.
	/// </summary>
	public class PLStageParts: MonoBehaviour
	{
		[SerializeField]
		private int _enterWaveNo = 0;
		
		[SerializeField]
		private int _leaveWaveNo = 99;
		
		
		public void Show()
		{
			this.gameObject.SetActive(true);
		}
		
		
		public void Hide()
		{
			this.gameObject.SetActive(false);
		}
		
		
		public void DoEnter()
		{
			this.Show();
			
			var animator = this.GetComponent<Animator>();
			if(null != animator)
			{
				animator.SetTrigger("Enter");
			}
		}
		
		
		public void DoLeave()
		{
			var animator = this.GetComponent<Animator>();
			if(null != animator)
			{
				animator.SetTrigger("Leave");
			}
			else
			{
				this.Hide();
			}
		}
		
		
		#region Property
		public int EnterWaveNo { get { return this._enterWaveNo; } }
		public int LeaveWaveNo { get { return this._leaveWaveNo; } }
		#endregion
	}
}
