// Stand-in for the Unity engine (UnityEngine): NavMeshAgent walking its transform in a straight line (no navigation mesh).
namespace UnityEngine {
	public sealed class NavMeshAgent : Behaviour {
		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float baseOffset { get; set; }
		public bool hasPath { get; private set; }
		Vector3 target;

		/// <summary>Setting it starts the walk there.</summary>
		public Vector3 destination {
			get { return hasPath ? target : transform.position; }
			set { target = value; hasPath = true; }
		}

		/// <summary>Straight-line distance left to the destination; 0 without one.</summary>
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }

		/// <summary>Moves speed x deltaTime toward the destination (never past it)
		/// and turns to face the direction of travel.</summary>
		internal override void EngineUpdate() {
			if (!hasPath) return;
			Vector3 pos = transform.position, to = target - pos;
			float step = Mathf.Min(speed * Time.deltaTime, to.magnitude);
			if (step <= 0f) return;
			Vector3 dir = to.normalized;
			transform.position = pos + dir * step;
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
