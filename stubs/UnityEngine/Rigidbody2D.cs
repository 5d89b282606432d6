// Stands in for the Unity engine: UnityEngine.Rigidbody2D (velocity integrated each frame with gravity and drag by Physics2D).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool simulated { get; set; } = true;
		public bool fixedAngle { get; set; }
		public bool freezeRotation { get => fixedAngle; set => fixedAngle = value; }
		public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public float rotation { get => transform.eulerAngles.z; set { var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); } }
		public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (isKinematic) return;
			velocity += force / (mass <= 0f ? 1f : mass) * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
		}
		/// <summary>
		/// Divides by mass, where Unity divides torque by the body's inertia.
		/// </summary>
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { if (!isKinematic) angularVelocity += torque / (mass <= 0f ? 1f : mass) * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime); }
		/// <summary>
		/// Moves the body at once; Unity moves it during the next physics step.
		/// </summary>
		public void MovePosition(Vector2 p) => position = p;
		public void MoveRotation(float angle) => rotation = angle;
		/// <summary>
		/// Bodies never sleep here; Unity lets a resting body sleep.
		/// </summary>
		public bool IsSleeping() => false;
		public bool IsAwake() => true;
		public void Sleep() { velocity = Vector2.zero; angularVelocity = 0f; }
		public void WakeUp() { }
		internal override void OnAttached() => Physics2D.s_Bodies.Add(this);
		internal override void OnDetached() => Physics2D.s_Bodies.Remove(this);
	}

	public class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }
		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}
}
