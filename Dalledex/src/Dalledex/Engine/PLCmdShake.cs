/*
 * Shakes the battle camera found by the name "FieldCamera" for a life given in 60-per-second
 * frames. Each tick it sets the camera's ShakeOffset between min and max. The amplitude curve is
 * driven by elapsed progress and the result is scaled by a decay curve of the 2D distance between
 * the owning unit and the camera. Without that camera the command does nothing.
 */
using UnityEngine;
using Dalledex.Battle;

namespace Dalledex.Engine
{
	public class PLCmdShake: PLCmdBase
	{
		#region Data
		private float _lifetime = 0.0f;
		private float _worktime = 0.0f;
		private Dalledex.Battle.BattleCamera _camera;
		
		[SerializeField]
		private int _lifeFrame = 30;

		[SerializeField]
		private Vector2 _minValue = Vector2.zero;
		
		[SerializeField]
		private Vector2 _maxValue = Vector2.zero;
		
		[SerializeField]
		private AnimationCurve _amplitude = new AnimationCurve();
		
		[SerializeField]
		private AnimationCurve _decay = new AnimationCurve();
		#endregion
		
		
		#region Life cycle
		protected override void Awake()
		{
			base.Awake();
			
			this._lifetime = this._lifeFrame / 60.0f;
			
			var go = GameObject.Find("FieldCamera");
			
			if(null != go)
			{
				this._camera = go.GetComponent<BattleCamera>();
			}
		}
		
		
		protected override void Start()
		{
		}
		
		
		protected override void Update()
		{
		}
		
		
		public override bool Tick(float dt)
		{
			if(false == base.Tick(dt))
			{
				return false;
			}
			
			if(this.IsRunning && false == IsWakeUp)
			{
				IsWakeUp = true;
				// Restarts the elapsed time on every wake-up, so a rewound command shakes again.
				this._worktime = 0.0f;
			}
			
			if(IsWakeUp && this._worktime <= this._lifetime && null != this._camera)
			{
				this._worktime += dt;
				
				var src = (Vector2)this.OwnerUnit.transform.position;
				var dst = (Vector2)this._camera.transform.position;
				
				// Progress from 0 to 1 over the life. At 0.25 s of a 0.5 s life the amplitude
				// curve is read at 0.5.
				float amp = Mathf.Clamp01(this._worktime / this._lifetime);
				float scale = this._amplitude.Evaluate(amp);
				// The decay curve is indexed by distance in world units, not by time.
				float decay = this._decay.Evaluate((dst - src).magnitude);
				
				Vector2 r = Vector2.Lerp(this._minValue, this._maxValue, scale) * decay;
				
				if(null != this._camera)
				{
					this._camera.ShakeOffset = r;
				}
			}
			
			return true;
		}
		#endregion
		
		
		#region Property
		public float Lifetime{ get { return this._lifetime; } set { this._lifetime = value; } }
		
		public Vector2 MinValue { get { return this._minValue; } set { this._minValue = value; } }
		public Vector2 MaxValue { get { return this._maxValue; } set { this._maxValue = value; } }

		public AnimationCurve Amplitude { get { return this._amplitude; } set { this._amplitude = value; } }
		public AnimationCurve Decay { get { return this._decay; } set { this._decay = value; } }
		
		public override string CommandName { get { return "shake"; } }
		#endregion
	}
}
