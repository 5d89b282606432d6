using UnityEngine;

namespace Dalledex.Raid
{
	/// <summary>
	/// Empty placeholder behaviour.
	/// </summary>
	public class RaidMenuMemberReplayBtn : MonoBehaviour
	{
		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
		}
	}
}
