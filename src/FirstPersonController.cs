/*
 * Drives a CharacterController-based first-person character with its own accumulated motion model
 * instead of Rigidbody physics. Each physics step runs a fixed sequence: motor throttle from
 * moveDirection, jump bookkeeping, gravity and queued forces, slope sliding, one Move call, then
 * ground, ceiling and wall probes that deflect forces. Update separately runs SmoothMove, which
 * borrows the same transform and controller to advance a render-side smooth position, then
 * restores the fixed position. Soft forces are spread over steps through a 120-slot queue drained
 * front to back. Controller hits also push non-kinematic rigidbodies.
 */
using UnityEngine;

public class FirstPersonController : MonoBehaviour {

	[Header("Motor Settings")]
	public float motorAcceleration = 0.12f;
	public float motorDamping = 0.17f;
	public float motorAirSpeed = 0.3f;
	public float motorSlopeSpeedUp = 1f;
	public float motorSlopeSpeedDown = 1f;
	public float motorJumpForce = 0.16f;
	public float motorJumpForceDamping = 0.08f;
	/// <summary>
	/// Number of consecutive grounded physics steps, counted in UpdateJump, that StartJump requires
	/// after landing before it accepts another jump.
	/// </summary>
	public int motorJumpAntiBunnyHopDelay = 3;
	
	[Header("Physics Settings")]
	public float physicsForceDamping = 0.05f;
	public float physicsGravityModifier = 0.2f;
	public float physicsSlopeSlideLimit = 30f;
	public float physicsSlopeSlidiness = 0.15f;
	public float physicsSlopeSlideSpeedMax = 0.2f;
	public float physicsWallBounce;
	public float physicsWallFriction;
	
	[Header("Rigidbody Pushing")]
	public float pushPower = 2.0f;
	public float pushPowerMax = 20f;
	public float pushStepHeight = 0.3f;

	[Header("Advanced")]
	public float skinWidth = 0.08f;
	public LayerMask raycastLayerMask = -1;

	/// <summary>
	/// y drives forward/back and x drives strafing in UpdateMotor; nothing here clamps it, so
	/// larger values accelerate proportionally faster.
	/// </summary>
	[System.NonSerialized] public Vector2 moveDirection = Vector2.zero;

	// Fixed Position
	Vector3 m_fixedPosition = Vector3.zero;
	Vector3 m_prevPos = Vector3.zero;
	Vector3 m_prevDir = Vector3.zero;
	Vector3 m_newDir = Vector3.zero;
	/// <summary>
	/// Where FixedMove expected the controller to end up; UpdateCollisions compares it with the
	/// actual position to tell whether a ceiling or wall blocked the move.
	/// </summary>
	Vector3 m_predictedPos = Vector3.zero;
	
	// Smooth Position
	Vector3 m_smoothPosition = Vector3.zero;
	
	// Player Contact States
	bool m_grounded, m_groundedLast;
	bool m_headContact;
	bool m_wallContact;
	RaycastHit m_groundHitInfo;
	RaycastHit m_wallHitInfo;
	RaycastHit m_ceilingHitInfo;
	
	// Player Physics
	bool m_motorJumpActive;
	int m_motorJumpDelay;
	Vector3 m_motorDirection;
	Vector3 m_motorThrottle;
	Vector3 m_externalForce = Vector3.zero;
	/// <summary>
	/// Slot 0 is added to the external force on the next step and the rest shift down; a zero slot
	/// marks the end of the queue, so every loop over it stops at the first zero.
	/// </summary>
	Vector3[] m_smoothForceFrame = new Vector3[120];
	/// <summary>
	/// Per-step vertical speed from gravity, negative while falling; m_highestFallSpeed keeps the
	/// most negative value reached and becomes the landing impact.
	/// </summary>
	float m_fallSpeed;
	float m_lastFallSpeed;
	float m_highestFallSpeed;
	float m_fallImpact;
	float m_forceImpact;
	float m_forceMultiplier;
	
	// Sliding
	bool m_slide;
	bool m_slideFast;
	float m_currAntiBumpOffset;
	float m_slopeSlideSpeed;
	/// <summary>
	/// Time.time when the character first stood on ground steeper than the controller slope limit;
	/// 0 means it is not on such ground.
	/// </summary>
	float m_onSteepGroundSince;
	
	// Misc Physics
	float m_slopeFactor = 1f;
	
	// Cached Components
	Transform m_transform;
	CharacterController m_controller;

	
	#region Properties
	
	/// <summary>
	/// Reading gives the last fixed-step position, not the smoothed one.
	/// </summary>
	public Vector3 position {
		get { return m_fixedPosition; }
		set { SetPosition(value); }
	}
	
	public Quaternion rotation {
		get { return m_transform.rotation; }
		set { m_transform.rotation = value; }
	}
	
	public Vector3 smoothPosition { get { return m_smoothPosition; } }
	public Vector3 predictedPosition { get { return m_predictedPos; } }
	
	public bool isGrounded { get { return m_grounded; } }
	public bool isSliding { get { return m_slide; } }
	public Vector3 groundNormal { get { return m_grounded ? m_groundHitInfo.normal : Vector3.zero; } }
	public float groundAngle { get { return Vector3.Angle(m_groundHitInfo.normal, Vector3.up); } }
	public Collider groundCollider { get { return m_grounded ? m_groundHitInfo.collider : null; } }
	
	public bool wallContact { get { return m_wallContact; } }
	public Collider wallCollider { get { return m_wallContact ? m_wallHitInfo.collider : null; } }
	
	public bool headContact { get { return m_headContact; } }
	public Collider ceilingCollider { get { return m_headContact ? m_ceilingHitInfo.collider : null; } }
	
	#endregion
	
	
	#region Interaction Methods
	
	/// <summary>
	/// All three positions are written together; a stale m_prevPos would make the next wall sweep
	/// in DeflectHorizontalForce span the whole teleport distance.
	/// </summary>
	public void SetPosition (Vector3 newPosition)
	{
		m_transform.position = m_smoothPosition = m_prevPos = newPosition;
	}
	
	/// <summary>
	/// The vertical throttle is divided by timeScale because FixedMove multiplies motion by
	/// timeScale, so the first step's rise is unchanged in slow motion; e.g. 0.16 at timeScale 0.5
	/// becomes 0.32. Snapping the smooth y keeps the rendered position from lagging at takeoff.
	/// </summary>
	public bool StartJump ()
	{
		if (!m_grounded) return false;
		if (m_headContact) return false;
		if (m_motorJumpActive) return false;
		if (m_motorJumpDelay < motorJumpAntiBunnyHopDelay) return false;
		if (groundAngle > m_controller.slopeLimit) return false;
		
		m_motorJumpDelay = 0;
		m_motorJumpActive = true;
		m_smoothPosition.y = m_transform.position.y;
		m_motorThrottle.y = motorJumpForce / Time.timeScale;
		return true;
	}
	
	public void AddForce (Vector3 force)
	{
		// Under slow motion the force goes through AddSoftForce with one frame, which divides it
		// by timeScale.
		if (Time.timeScale >= 1f) {
			m_externalForce += force;
		} else {
			AddSoftForce(force, 1f);
		}
	}
	
	/// <summary>
	/// Splits the force evenly over frames steps (clamped 1 to 120): one share is applied now and
	/// frames-1 shares are added onto queue slots 0 upward, so overlapping soft forces stack.
	/// Example: force 3 over 3 frames at timeScale 1 adds 1 now and 1 to each of slots 0 and 1.
	/// </summary>
	public void AddSoftForce (Vector3 force, float frames)
	{
		if (Time.timeScale > 0) force /= Time.timeScale;
		frames = Mathf.Clamp(frames, 1f, 120f);
		m_externalForce += force / frames;
		for (int count = Mathf.RoundToInt(frames)-1, i = 0; i < count; i++) m_smoothForceFrame[i] += force / frames;
	}
	
	public void StopSoftForce ()
	{
		// Relies on the queue being contiguous, so clearing stops at the first empty slot.
		for (int i = 0; i < 120; i++) {
			if (m_smoothForceFrame[i] == Vector3.zero) break;
			m_smoothForceFrame[i] = Vector3.zero;
		}
	}
	
	public void Stop ()
	{
		m_fallSpeed = 0f;
		m_lastFallSpeed = 0f;
		m_highestFallSpeed = 0f;
		m_motorThrottle = Vector3.zero;
		m_motorDirection = Vector3.zero;
		m_externalForce = Vector3.zero;
		StopSoftForce();
		m_smoothPosition = m_transform.position;
		if (m_controller.enabled) m_controller.Move(Vector3.zero);
	}
	
	#endregion
	
	
	#region Engine Event Methods

	/// <summary>
	/// Starting grounded with m_groundedLast also true means the first step applies grounded
	/// gravity and raises no landing impact.
	/// </summary>
	void Awake ()
	{
		m_transform = transform;
		m_controller = GetComponent<CharacterController>();
		m_grounded = true;
		m_groundedLast = true;
		m_headContact = false;
		m_wallContact = false;
		SetPosition(m_transform.position);
	}
	
	void Update ()
	{
		if (Time.timeScale == 0f) return;
		SmoothMove();
	}
	
	void FixedUpdate ()
	{
		if (Time.timeScale == 0f) return;
		// Order matters: throttle and forces must be final before FixedMove, and UpdateCollisions
		// needs the contacts and predicted position FixedMove just produced; m_prevPos is stored
		// last as the start of the next step's wall sweep.
		UpdateMotor();
		UpdateJump();
		UpdateForces();
		UpdateSliding();
		FixedMove();
		UpdateCollisions();
		m_prevPos = m_transform.position;
	}

	#endregion
	

	#region Update Methods
	
	/// <summary>
	/// The slope factor is computed from the previous step's throttle. Horizontal throttle shrinks
	/// each step, e.g. by 1/1.17 on the ground at timeScale 1 with the default damping, and tiny
	/// components snap to zero so an idle throttle becomes exactly zero, which UpdateSliding tests.
	/// </summary>
	void UpdateMotor ()
	{
		UpdateSlopeFactor();
		float airSpeed = m_grounded ? 1f : motorAirSpeed;
		m_motorThrottle += moveDirection.y * (m_transform.TransformDirection(Vector3.forward * motorAcceleration * 0.1f * airSpeed) * m_slopeFactor);
		m_motorThrottle += moveDirection.x * (m_transform.TransformDirection(Vector3.right * motorAcceleration * 0.1f * airSpeed) * m_slopeFactor);
		m_motorThrottle.x /= 1f + (motorDamping * airSpeed * Time.timeScale);
		m_motorThrottle.z /= 1f + (motorDamping * airSpeed * Time.timeScale);
		m_motorThrottle.x = (Mathf.Abs(m_motorThrottle.x) < 0.0001f) ? 0f : m_motorThrottle.x;
		m_motorThrottle.y = (Mathf.Abs(m_motorThrottle.y) < 0.0001f) ? 0f : m_motorThrottle.y;
		m_motorThrottle.z = (Mathf.Abs(m_motorThrottle.z) < 0.0001f) ? 0f : m_motorThrottle.z;
	}
	
	/// <summary>
	/// Any airborne step marks a jump as active, so walking off a ledge also blocks jumping. The
	/// first grounded step only clears the flag, and later grounded steps count toward the
	/// anti-bunny-hop delay.
	/// </summary>
	void UpdateJump ()
	{
		if (!m_grounded) {
			m_motorJumpDelay = 0;
			m_motorJumpActive = true;
		} else {
			if (m_motorJumpActive) {
				m_motorJumpActive = false;
			} else {
				m_motorJumpDelay++;
			}
		}
		
		// Vertical throttle decays every step, so a jump impulse fades geometrically.
		m_motorThrottle.y /= 1f + (motorJumpForceDamping * Time.timeScale);
	}
	
	void UpdateForces ()
	{
		// Fall Speed
		if (m_grounded && m_fallSpeed <= 0) {
			m_fallSpeed = Physics.gravity.y * physicsGravityModifier * 0.002f;
		} else {
			m_fallSpeed += Physics.gravity.y * physicsGravityModifier * 0.002f;
		}
		
		if (m_fallSpeed < m_lastFallSpeed) m_highestFallSpeed = m_fallSpeed;
		m_lastFallSpeed = m_fallSpeed;
		
		// Apply SoftForces
		if (m_smoothForceFrame[0] != Vector3.zero) {
			m_externalForce += m_smoothForceFrame[0];
			for (int i = 0; i < 120; i++) { // Move forces to next frame
				m_smoothForceFrame[i] = (i < 120-1) ? m_smoothForceFrame[i+1] : Vector3.zero;
				if (m_smoothForceFrame[i] == Vector3.zero) break;
			}
		}
		
		// Global Force Damping
		// Reduces influence over time -- This is not physically based
		m_externalForce /= 1f + (m_grounded ? physicsForceDamping : 0f) * Time.timeScale;
	}
	
	/// <summary>
	/// Ground steeper than physicsSlopeSlideLimit slides. Up to the controller slope limit the
	/// slide speed is raised to a minimum and then decays; beyond it, speed grows with time spent
	/// there and is clamped between that minimum and physicsSlopeSlideSpeedMax.
	/// </summary>
	void UpdateSliding ()
	{
		bool slideSave = m_slide;
		bool slideFastSave = m_slideFast;
		
		m_slide = false;
		
		if (!m_grounded) {
			m_slideFast = false;
			m_onSteepGroundSince = 0f;
		} else if (groundAngle > physicsSlopeSlideLimit) {
			m_slide = true;
			if (groundAngle <= m_controller.slopeLimit) {
				m_slopeSlideSpeed = Mathf.Max(m_slopeSlideSpeed, physicsSlopeSlidiness * 0.01f);
				m_onSteepGroundSince = 0f;
				m_slideFast = false;
				m_slopeSlideSpeed = Mathf.Abs(m_slopeSlideSpeed) < 0.0001f ? 0f : m_slopeSlideSpeed / (1f+0.05f*Time.timeScale);
			} else {
				if (m_slopeSlideSpeed > 0.01f) m_slideFast = true;
				if (m_onSteepGroundSince == 0f) m_onSteepGroundSince = Time.time;
				
				m_slopeSlideSpeed += physicsSlopeSlidiness * 0.01f * (Time.time - m_onSteepGroundSince) * 0.125f * Time.timeScale;
				m_slopeSlideSpeed = Mathf.Max(physicsSlopeSlidiness * 0.01f, m_slopeSlideSpeed);
				m_slopeSlideSpeed = Mathf.Min(m_slopeSlideSpeed, physicsSlopeSlideSpeedMax);
			}
			
			// The double cross product yields the downhill direction along the surface with length
			// equal to the sine of the slope angle, so steeper ground pushes harder.
			AddForce(Vector3.Cross(Vector3.Cross(groundNormal, Vector3.down), groundNormal) * m_slopeSlideSpeed * Time.timeScale);
		} else {
			m_slideFast = false;
			m_slopeSlideSpeed = 0f;
			m_onSteepGroundSince = 0f;
		}
		
		// Cleared after the force is added, so the flag only reports sliding without movement
		// input while the slide force still applies.
		if (m_motorThrottle != Vector3.zero) m_slide = false;
		
		if (slideSave != m_slide) Events.instance.Raise(new EventSlide());
		if (slideFastSave != m_slideFast) Events.instance.Raise(new EventSlideFast());
	}
	
	void UpdateSlopeFactor ()
	{
		if (!m_grounded) {
			m_slopeFactor = 1f;
			return;
		}
		// Throttle aimed downhill leans toward the normal and gives a factor above 1. Example: on
		// a 30° slope, horizontal throttle straight downhill is 60° from the normal, giving 1.333;
		// with motorSlopeSpeedDown at 1 this becomes 1/1.333×1.2 = 0.9, while straight uphill
		// gives 0.667×1.2 = 0.8.
		m_slopeFactor = 1f + (1f - Vector3.Angle(m_groundHitInfo.normal, m_motorThrottle)/90f); // Intensity Relative to Slope and Movement Direction (Balanced for Acceleration)
		
		if (Mathf.Abs(1f-m_slopeFactor) < 0.01f) m_slopeFactor = 1f;
		else if (m_slopeFactor > 1f) { // Hill Downwards
			if (motorSlopeSpeedDown == 1f) {
				m_slopeFactor = 1f/m_slopeFactor;
				m_slopeFactor *= 1.2f;
			} else {
				m_slopeFactor *= motorSlopeSpeedDown;
			}
		} else { // Hill Upwards
			if (motorSlopeSpeedUp == 1f) {
				m_slopeFactor *= 1.2f;
			} else {
				m_slopeFactor *= motorSlopeSpeedUp;
			}
			// Uphill on ground steeper than the controller slope limit removes all acceleration.
			m_slopeFactor = (groundAngle > m_controller.slopeLimit) ? 0f : m_slopeFactor;
		}
	}
	
	void FixedMove ()
	{
		// Compute Character Movement
		m_motorDirection = Vector3.zero;
		m_motorDirection += m_externalForce;	// External Forces
		m_motorDirection += m_motorThrottle;	// Player Movement
		m_motorDirection.y += m_fallSpeed;		// Gravity
		
		// Anti Bumping
		m_currAntiBumpOffset = 0f;
		// Anti-bump pushes down by at least stepOffset or the horizontal speed so the character
		// stays on descending slopes and steps instead of skipping off them.
		if (m_grounded && m_motorThrottle.y <= 0.001f) {
			m_currAntiBumpOffset =
				Mathf.Max(m_controller.stepOffset,
				          Vector3.Scale(m_motorDirection, Vector3.one - Vector3.up).magnitude);
			m_motorDirection += m_currAntiBumpOffset * Vector3.down;
		}
		
		m_predictedPos =
			m_transform.position + MathUtil.NaNSafeVector3(m_motorDirection * Delta() * Time.timeScale, Vector3.zero);
		
		// Delta() converts the per-1/60 s values to the actual step length.
		m_controller.Move(MathUtil.NaNSafeVector3(m_motorDirection * Delta() * Time.timeScale, Vector3.zero)); // Move Character Controller
		
		// Update Contact States
		float h = m_controller.height, r = m_controller.radius;
		// The sphere starts one radius above the feet and reaches just past skinWidth; any hit
		// counts as grounded regardless of slope.
		Physics.SphereCast(new Ray(m_transform.position + (Vector3.up * r), Vector3.down), r, out m_groundHitInfo,
		                   skinWidth + 0.001f, raycastLayerMask.value);
		m_grounded = (m_groundHitInfo.collider != null);
		// The ceiling is only probed while airborne and the controller is moving up.
		if (!m_grounded && m_controller.velocity.y > 0) {
			Physics.SphereCast(new Ray(m_transform.position, Vector3.up), r, out m_ceilingHitInfo,
			                   (h - (r-skinWidth)) + 0.01f, raycastLayerMask.value);
			m_headContact = (m_ceilingHitInfo.collider != null);
		} else {
			m_headContact = false;
		}
		// Leaving the ground on a step that applied the anti-bump offset, such as walking off a
		// ledge, undoes that offset so the character is not yanked down at the edge; the
		// prediction and direction get the same correction.
		if (!m_grounded && m_groundedLast && m_currAntiBumpOffset != 0f) {
			m_controller.Move(MathUtil.NaNSafeVector3(m_currAntiBumpOffset * Vector3.up, Vector3.zero) * Delta() * Time.timeScale);
			m_predictedPos += MathUtil.NaNSafeVector3(m_currAntiBumpOffset * Vector3.up, Vector3.zero) * Delta() * Time.timeScale;
			m_motorDirection += m_currAntiBumpOffset * Vector3.up;
		}
	}
	
	/// <summary>
	/// If the smooth and fixed positions drift apart by more than the controller radius, the smooth
	/// position snaps back; otherwise it eases toward the fixed position by deltaTime each frame.
	/// </summary>
	void SmoothMove ()
	{

		m_fixedPosition = m_transform.position;
		m_transform.position = m_smoothPosition;
		// Move Smooth Position
		m_controller.Move(MathUtil.NaNSafeVector3(m_motorDirection * Delta() * Time.timeScale, Vector3.zero));
		m_smoothPosition = m_transform.position;
		m_transform.position = m_fixedPosition;
		
		// Correct Position
		if (Vector3.Distance(m_transform.position, m_smoothPosition) > m_controller.radius) {
			m_smoothPosition = m_transform.position;
		}
		
		m_smoothPosition = Vector3.Lerp(m_smoothPosition, m_transform.position, Time.deltaTime);
	}
	
	void UpdateCollisions ()
	{
		// Fall Impact
		if (m_grounded && !m_groundedLast) {
			m_smoothPosition.y = m_transform.position.y;
			m_fallImpact = -m_highestFallSpeed * Time.timeScale;
			DeflectDownForce();
			m_highestFallSpeed = 0f;
			Events.instance.Raise(new EventFallImpact(m_fallImpact));
			m_motorJumpActive = false;
			m_motorThrottle.y = 0f;
		} else {
			m_fallImpact = 0f;
		}
		
		m_groundedLast = m_grounded;
		
		// Deflect Upwards Force on Controller Collider
		if (m_predictedPos.y > m_transform.position.y) {
			if (m_externalForce.y > 0f || m_motorThrottle.y > 0f) {
				DeflectUpForce();
			}
		}
		
		// Deflect Horizontal Force on Controller Collider
		m_wallContact = false;
		// Horizontal deflection needs external force and an x or z result that differs from the
		// prediction.
		if ((m_predictedPos.x != m_transform.position.x || m_predictedPos.z != m_transform.position.z) && m_externalForce != Vector3.zero) {
			DeflectHorizontalForce();
		}
	}
	
	/// <summary>
	/// Landing on ground steeper than physicsSlopeSlideLimit seeds the slide speed from the impact;
	/// above 85° the impact becomes horizontal throttle along the normal and the character is not
	/// treated as standing.
	/// </summary>
	void DeflectDownForce ()
	{
		if (groundAngle > physicsSlopeSlideLimit) {
			m_slopeSlideSpeed = m_fallImpact * (0.25f * Time.timeScale);
		}
		if (groundAngle > 85f) {
			m_motorThrottle += Vector3.Scale(Vector3.right + Vector3.forward, groundNormal * m_fallImpact);
			m_grounded = false;
		}
	}
	
	void DeflectUpForce ()
	{
		if (!m_headContact) return;
		// The blocked upward push is redirected along the ceiling, scaled by 1 minus wall
		// friction; m_forceImpact keeps the part lost.
		m_newDir = Vector3.Cross(Vector3.Cross(m_ceilingHitInfo.normal, Vector3.up), m_ceilingHitInfo.normal);
		m_forceImpact = m_motorThrottle.y + m_externalForce.y;
		Vector3 ceilingForce = m_newDir * (m_motorThrottle.y + m_externalForce.y) * (1f-physicsWallFriction);
		m_forceImpact -= ceilingForce.magnitude;
		AddForce(ceilingForce * Time.timeScale);
		
		m_motorThrottle.y = 0f;
		m_externalForce.y = 0f;
		m_fallSpeed = 0f;
		m_newDir.x = m_transform.InverseTransformDirection(m_newDir).x;
		// The impact sign follows the local side the deflection runs to; a head-on hit picks a
		// side at random.
		float impact = (m_newDir.x < 0f || (m_newDir.x == 0f && Random.value < 0.5f)) ? -m_forceImpact : m_forceImpact;
		Events.instance.Raise(new EventHeadImpact(impact));
	}
	
	void DeflectHorizontalForce ()
	{
		// DeflectHorizontalForce Race Condition Fix
		// This is required to ensure capsuleCast works correctly against planes
		m_predictedPos.y = m_transform.position.y;
		m_prevPos.y = m_transform.position.y;
		m_prevDir = (m_predictedPos-m_prevPos).normalized;
		
		float h = m_controller.height;
		float r = m_controller.radius;
		Vector3 p0 = m_prevPos + Vector3.up * r;
		Vector3 p1 = p0 + Vector3.up * (h-2f*r);
		// The capsule sweep covers the previous-to-predicted path; without a hit the force is left
		// unchanged.
		if (!Physics.CapsuleCast(p0, p1, r, m_prevDir, out m_wallHitInfo, Vector3.Distance(m_prevPos, m_predictedPos), raycastLayerMask.value)) return;
		
		m_wallContact = true;
		m_newDir = Vector3.Cross(m_wallHitInfo.normal, Vector3.up).normalized;
		// Flips the tangent by the sign of the vertical part of this cross product, so the
		// deflection runs along the wall on the side chosen from the hit point and previous
		// position.
		if (Vector3.Dot(Vector3.Cross(m_wallHitInfo.point-m_transform.position, m_prevPos-m_transform.position), Vector3.up) > 0) {
			m_newDir = -m_newDir;
		}
		
		// Example: travelling 60° off the wall tangent with no friction keeps half the force.
		m_forceMultiplier =
			(Mathf.Abs(Vector3.Dot(m_prevDir, m_newDir))) * // Reduce normal force based on objects relative angles
				(1f-physicsWallFriction);
		if (physicsWallBounce > 0f) {
			m_newDir = Vector3.Lerp(m_newDir, Vector3.Reflect(m_prevDir, m_wallHitInfo.normal), physicsWallBounce);
			m_forceMultiplier =
				Mathf.Lerp(m_forceMultiplier, 1f, // Increase normal force if using bounciness
				           physicsWallBounce * (1f-physicsWallFriction));
		}
		
		float storeY = m_externalForce.y;
		m_forceImpact = 0f;
		
		m_externalForce.y = 0f;
		
		// Force Damping
		m_forceImpact = m_forceImpact + m_externalForce.magnitude;
		m_externalForce = m_newDir * m_externalForce.magnitude * m_forceMultiplier;
		m_forceImpact = m_forceImpact - m_externalForce.magnitude;
		
		// Queued shares keep their magnitudes but take the new direction and multiplier, so later
		// soft force slides along the wall instead of pushing into it.
		for (int i = 0; i < 120; i++) {
			if (m_smoothForceFrame[i] == Vector3.zero) break;
			m_smoothForceFrame[i] = m_smoothForceFrame[i].magnitude * (m_newDir * m_forceMultiplier);
		}
		
		// Revert Vertical Influence
		m_externalForce.y = storeY;
	}
	
	#endregion
	
	
	#region Rigidbody Pushing Logic

	/// <summary>
	/// Hits below pushStepHeight in local space are skipped as floor or step contacts.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		Rigidbody body = hit.collider.attachedRigidbody;
		if (body == null || body.isKinematic) return;
		
		// Step Height
		Vector3 dirLocal = m_transform.InverseTransformPoint(hit.point);
		if (dirLocal.y < pushStepHeight) return;
		
		// Push Velocity
		Vector3 dir = -Vector3.Reflect(hit.normal, Vector3.up);
		dir.y = 0f; // Remove Y from Push Direction
		// A horizontal length above 0.1 is required, so near-vertical normals from floor or
		// ceiling contacts push nothing.
		if (dir.sqrMagnitude > 0.01f) { // Min angle to apply a push
			dir.Normalize();
			// Push grows with squared controller speed; e.g. speed 2 with pushPower 2 gives
			// (0.1+4)×2 = 8.2, capped at pushPowerMax.
			Vector3 pushVelocity = dir * (0.1f+m_controller.velocity.sqrMagnitude) * pushPower;
			pushVelocity = Vector3.ClampMagnitude(pushVelocity, pushPowerMax); // Maximum force of a push
			body.AddForceAtPosition(pushVelocity, hit.point, ForceMode.VelocityChange);
		}		
	}
	
	#endregion


	#region Utilities

	/// <summary>
	/// Values are authored per 1/60 s; at a 50 Hz fixed step this returns 1.2.
	/// </summary>
	static float Delta()
	{
		return Time.deltaTime * 60;
	}

	#endregion
}
