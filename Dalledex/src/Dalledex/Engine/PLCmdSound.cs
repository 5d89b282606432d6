/*
 * Plays an aliased audio clip once when the command first ticks while running. The volume is the
 * master volume times the SE volume times the command's own volume. A pitch of exactly 1 uses the
 * shared main source, while any other pitch gets a source of its own added to this object, so a
 * custom pitch is set there rather than on the shared source. A missing alias or a value that is
 * not a clip plays nothing and logs nothing.
 */
using UnityEngine;

namespace Dalledex.Engine
{
	public class PLCmdSound: PLCmdBase
	{
		#region Data
		private AudioSource _source;
		private AudioClip _clip;
		
		[SerializeField]
		private string _aliasName = string.Empty;
		
		[SerializeField]
		[Range(0.0f, 1.0f)]
		private float _volume = 1.0f;
		
		[SerializeField]
		[Range(0.0f, 10.0f)]
		private float _pitch = 1.0f;
		#endregion
		
		
		#region Life cycle
		protected override void Awake()
		{
			base.Awake();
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
			
			// The source is chosen once, on the first tick after the base check passes, and kept
			// even if Pitch changes later.
			if(null == this._source)
			{
				if(1.0f == this._pitch)
				{
					this._source = Director.SoundManager.MainSource;
				}
				else
				{
					this._source = this.gameObject.AddComponent<AudioSource>();
				}
			}
			
			if(this.IsRunning && false == this.IsWakeUp)
			{
				IsWakeUp = true;
				
				Object obj = null;
				
				// The clip is looked up once and cached. Assigning Clip beforehand skips the
				// lookup.
				if(null == this._clip)
				{
					var table = this.OwnerUnit.Aliases.GetTable();
					
					if(true == table.TryGetValue(this._aliasName, out obj))
					{
						this._clip = obj as AudioClip;
					}
				}
				
				if(null != this._source && null != this._clip)
				{
					GameData gameData = Director.GameData;
					// For example, master 0.8, SE 0.5 and volume 1 play at 0.4.
					float sevol = gameData.MasterVolume * gameData.SEVolume * this._volume;

					this._source.pitch = this._pitch;
					this._source.PlayOneShot(this._clip, sevol);
				}
			}
			
			return true;
		}
		#endregion
		
		
		#region Property
		public string AliasName { get { return this._aliasName; } set { this._aliasName = value; } }
		public float Volume { get { return this._volume; } set { this._volume = value; } }
		public float Pitch { get { return this._pitch; } set { this._pitch = value; } }
		
		public override string CommandName { get { return "sound"; } }
		public override string Desciption { get { return "play sound effect command."; } }
		
		public AudioClip Clip { get { return this._clip; } set { this._clip = value; } }
		#endregion
	}
}
