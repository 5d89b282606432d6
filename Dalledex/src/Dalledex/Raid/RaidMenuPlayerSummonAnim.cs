/*
 * Repeats a rotation tween with a 2.5 second pause between runs. Awake disables the TweenRotation,
 * Start enables it so it plays, and Onfinished rewinds it and plays it forward again after the
 * pause.
 */
using UnityEngine;
using System.Collections;

namespace Dalledex.Raid
{
	public class RaidMenuPlayerSummonAnim : MonoBehaviour
	{
		private GameObject Summon;
		private TweenRotation rotation;
		
		// Use this for initialization
		void Awake()
		{
			
			Summon = this.gameObject;
			rotation = Summon.GetComponent<TweenRotation>();
			rotation.enabled = false;
		}
		
		// Use this for initialization
		void Start()
		{
			StartAnimation();
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		public void StartAnimation()
		{
			rotation.enabled = true;
		}
		
		/// <summary>
		/// Nothing in this class calls it; the loop continues only if the tween's finished event is
		/// wired here.
		/// </summary>
		public void Onfinished()
		{
			rotation.ResetToBeginning();
			AnimSeq();
		}
		
		void AnimSeq()
		{
			StartCoroutine( "SleepAnimation" );
		}
		
		IEnumerator SleepAnimation()
		{
			yield return new WaitForSeconds( 2.5f );
			
			rotation.enabled = true;
			rotation.PlayForward();
		}
	}
}
