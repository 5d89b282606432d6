/*
 * Shows the normal effect on demand. Generate activates the serialized base object and has its
 * NormalSSA start with the raid bundle's resource cache, the origin position and a draw-queue
 * offset of 100. Destroy has that component remove the effect.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Raid {
	public class GenerateNormalSSA : MonoBehaviour {
		//参照用変数
		RaidMenuData _raidMenuData;

		[SerializeField]
		GameObject _ssaBase;

		Vector3 _ssaIconPos = new Vector3(0, 0, 0);
		int _ssaIconDrawOfs = 100;
		
		
		void Awake()
		{
			_raidMenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
		}
	
		public void Generate()
		{
			if(this._ssaBase != null)
			{
				this._ssaBase.SetActive(true);
				NormalSSA ssa = this._ssaBase.GetComponent<NormalSSA>();
				ssa.SetNormalSSAStart(_raidMenuData.RaidBundle.GetCache(), _ssaIconPos, _ssaIconDrawOfs);
			}
		}
		
		public void Destroy()
		{
			if(this._ssaBase != null)
			{
				NormalSSA ssa = this._ssaBase.GetComponent<NormalSSA>();
				ssa.DestroyNormalSSA();
			}
		}
		
		void Start () {
		
		}
		
		void Update () {
		
		}
	}
}
