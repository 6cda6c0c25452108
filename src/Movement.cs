/*
 * Drives a physics-based ragdoll each fixed step. It reads the direction, force and duck flags
 * that Player keeps and picks a standing or running posture from them. Posture comes from
 * acceleration forces and torques on the body-part rigidbodies in Player.part, never from setting
 * transforms. Running steps a six-phase limb cycle shared by legs and arms, with the two sides
 * three phases apart, and rolls a ball part under the body to travel. runTimer links the two
 * modes: FixedUpdate sets it to -1 whenever the player stands, and Running reseeds the cycle when
 * it sees a negative value.
 */
using UnityEngine;

public class Movement : MonoBehaviour {
	
	// gameplay variables
	public float movementSpeed;
	private Vector3 inputDirection;
	/// <summary>
	/// Stride clock in seconds; -1 marks that the limb cycle must be reseeded on the next running
	/// step.
	/// </summary>
	private float runTimer;
	/// <summary>
	/// Current phase, 0 to 5, of the left limb cycle, passed to both MoveLeg and MoveArm for that
	/// side.
	/// </summary>
	public int leftLimbPosition;
	public int rightLimbPosition;
	
	// player object variables
	private Player player;
	
	// body part variables
	private Targeting targeting;
	
	// other variable
	public float animationSpeed = 0.1f;
			
	void Start () {
		player = gameObject.GetComponent<Player>();
		// Relies on Player.Awake having filled part, which Unity runs before any Start.
		targeting = player.part["targetFinder"].GetComponent<Targeting>();
		
		// setup body motions
		player.part["ball"].rigidbody.useConeFriction = true;
		// Caps ball spin; Running reapplies the same cap every step.
		player.part["ball"].rigidbody.maxAngularVelocity = movementSpeed;
	}
	
	void FixedUpdate () {		
		// read player input		
		inputDirection = player.direction;
		
		// player state controllers
		if (player.state != Player.State.Stunned && player.state != Player.State.Dead) {
			// Only Standing and Running are driven here, so Jumping, Falling and Ducking states
			// get no posture forces from this component.
			if (player.state == Player.State.Standing || player.state == Player.State.Running) {
				if (inputDirection == Vector3.zero) {
					// standing
					Standing();
					player.state = Player.State.Standing;
					// Marks the stride for reseeding so the next run starts from a random leg.
					runTimer = -1;
				} else {
					// Running needs more than a quarter of full force; with force 80, applyedForce
					// must exceed 20, otherwise the standing posture is used even while input is
					// held.
					if (player.applyedForce > player.force/4) {
						// running
						Running();
						player.state = Player.State.Running;
						runTimer = runTimer + Time.deltaTime;
					} else {
						// standing
						Standing();
						player.state = Player.State.Standing;
						runTimer = -1;
					}
				}
			}
		}
	}
	
	void Standing () {
		// freeze ball rotation 
		player.part["ball"].rigidbody.freezeRotation = true;
		
		// neutral standing position
		if (player.duck) {
			// -Vector3.left equals Vector3.right, so chest and hips get opposite torques about
			// their local x axes, folding the body into a crouch.
			player.part["chest"].rigidbody.AddRelativeTorque(-Vector3.left*200, ForceMode.Acceleration);
			player.part["hips"].rigidbody.AddRelativeTorque(Vector3.left*200, ForceMode.Acceleration);
		} else {
			// Pulls the upright parts apart so the ragdoll holds its height; thighs and legs get a
			// quarter of that pull.
			Straighten(player.part["chest"], player.part["ball"], Vector3.up, player.applyedForce);
			Straighten(player.part["leftThigh"], player.part["leftLeg"], Vector3.up, player.applyedForce/4);
			Straighten(player.part["rightThigh"], player.part["rightLeg"], Vector3.up, player.applyedForce/4);	
		}
		
		// Adding Vector3.down tilts the facing target below horizontal; with no input it points
		// straight down.
		Vector3 newDirection = player.direction + Vector3.down;
		Vector3 newLookDirection = player.direction;
		
		// overwrite head angle if a target is found
		if (targeting.grabTarget != null) {
			// The head aims from its own position toward the grab target instead of along the
			// input.
			newLookDirection = targeting.grabTarget.transform.position - player.part["head"].position;
		}		
		// point head in direction
		AlignToVector(player.part["head"], player.part["head"].forward, newLookDirection, player.applyedForce);		
		// body align with direction
		AlignToVector(player.part["chest"], player.part["chest"].forward, newDirection, player.applyedForce*10);
		
		// power stance angle
		AlignToVector(player.part["hips"], player.part["hips"].forward, newDirection, player.applyedForce*10);
	}
	
	void Running () {
		// player running rotation
		if (player.applyedForce < player.force || player.duck) {
			// The ball spins freely only at full force and when not ducking; otherwise its
			// rotation is locked.
			player.part["ball"].rigidbody.freezeRotation = true;
		} else {
			player.part["ball"].rigidbody.freezeRotation = false;
		}
		
		Vector3 newDirection = inputDirection + Vector3.down;
		Vector3 newLookDirection = inputDirection;
		
		// overwrite head angle if a target is found
		if (targeting.grabTarget != null) {
			newLookDirection = targeting.grabTarget.transform.position - player.part["head"].position;
		}
		
		// ducking body posture
		if (player.duck) {
			player.part["chest"].rigidbody.AddRelativeTorque(-Vector3.left*200, ForceMode.Acceleration);
			player.part["hips"].rigidbody.AddRelativeTorque(Vector3.left*200, ForceMode.Acceleration);
			
			// ball up
			Straighten(player.part["hips"], player.part["ball"], Vector3.up, player.applyedForce);
		} else {
			// chest right
			Straighten(player.part["chest"], player.part["ball"], Vector3.up, player.applyedForce);
		}
		
			
		// head position
		AlignToVector(player.part["head"], player.part["head"].forward, newLookDirection, player.applyedForce);		
		//  chest angled forwards
		AlignToVector(player.part["chest"], player.part["chest"].forward, newDirection, player.applyedForce);
		// hips torque
		AlignToVector(player.part["hips"], player.part["hips"].forward, newDirection, player.applyedForce);
		
        // Compares the input with the chest's left and right sides to choose a turn about world
        // up; if both angles are equal, as with input straight ahead or straight behind, no
        // turning torque is applied.
        float leftDegree = Vector3.Angle(inputDirection, -player.part["chest"].right); // angle of body to move direction
		float rightDegree = Vector3.Angle(inputDirection, player.part["chest"].right);
		if (leftDegree < rightDegree) {
			player.part["chest"].rigidbody.AddTorque(-Vector3.up*100000, ForceMode.Acceleration);
			player.part["hips"].rigidbody.AddTorque(-Vector3.up*100000, ForceMode.Acceleration);
		}
		if (rightDegree < leftDegree) {
			player.part["chest"].rigidbody.AddTorque(Vector3.up*100000, ForceMode.Acceleration);
			player.part["hips"].rigidbody.AddTorque(Vector3.up*100000, ForceMode.Acceleration);
		}
		
		// left & right limb sequence timer
		if (runTimer < 0) {
			// randomise which leg strides first
			int randomStart = Random.Range(0, 2);
			// Random.Range with ints excludes its upper bound, so this is 0 or 1; the sides start
			// three phases apart, half the six-phase cycle, so legs and arms alternate.
			if (randomStart == 1) {
				leftLimbPosition = 0;
				rightLimbPosition = 3;
				runTimer = 0;
			} else {
				leftLimbPosition = 3;
				rightLimbPosition = 0;
				runTimer = 0;
			}
		}
		// Once runTimer reaches animationSpeed it restarts at 0 and both sides step to their next
		// phase.
		if (runTimer < animationSpeed) {
			runTimer = runTimer + Time.deltaTime;
		} else {		
			runTimer = 0;
			leftLimbPosition++;
			rightLimbPosition++;
		}
		// Wrapping keeps both positions within 0 to 5, the only values MoveLeg and MoveArm act on.
		if (leftLimbPosition >= 6) {
			leftLimbPosition = 0;
		}
		if (rightLimbPosition >= 6) {
			rightLimbPosition = 0;
		}
		
		// move player legs in running motion
		MoveLeg(player.part["chest"], player.part["leftThigh"], player.part["leftLeg"], leftLimbPosition);
		MoveLeg(player.part["chest"], player.part["rightThigh"], player.part["rightLeg"], rightLimbPosition);
		
		// move player arms in running motion
		MoveArm(player.part["chest"], player.part["leftArm"], player.part["leftForarm"], player.part["leftHand"], leftLimbPosition);
		MoveArm(player.part["chest"], player.part["rightArm"], player.part["rightForarm"], player.part["rightHand"], rightLimbPosition);
		
		// move player ball
		player.part["ball"].rigidbody.maxAngularVelocity = movementSpeed;
		// (z, 0, -x) is the input turned a quarter turn in the xz plane, a horizontal spin axis
		// perpendicular to travel; input (1,0,0) gives axis (0,0,-1).
		Vector3 torqueDir = new Vector3(inputDirection.z, 0, -inputDirection.x);
		float inputAngle = Vector3.Angle(inputDirection, player.part["chest"].forward);
		// Full drive only once the chest faces within 30 degrees of the input; while still turning
		// the ball gets a tenth, so the body mostly turns before it travels.
		if (inputAngle < 30) {
			player.part["ball"].rigidbody.AddTorque(torqueDir * movementSpeed, ForceMode.Acceleration);
		} else {
			player.part["ball"].rigidbody.AddTorque(torqueDir * (movementSpeed / 10), ForceMode.Acceleration);
		}
	}
		
	// body part methods
	void AlignToVector(Transform part, Vector3 axis, Vector3 direction, float applyedForce) {
		// The two forces cancel, leaving a pure torque of 2*applyedForce*(axis ×
		// direction.normalized) that turns axis toward direction; e.g. axis forward and direction
		// right give a torque about up. ForceMode.Acceleration makes it independent of the part's
		// mass.
		part.rigidbody.AddForceAtPosition(-axis, direction.normalized * applyedForce, ForceMode.Acceleration);
		part.rigidbody.AddForceAtPosition(axis, -direction.normalized * applyedForce, ForceMode.Acceleration);
	}
	/// <summary>
	/// Pulls partA along direction and partB the opposite way to stretch the pair, with the given
	/// applyedForce.
	/// </summary>
	void Straighten(Transform partA, Transform partB, Vector3 direction, float applyedForce) {
		// ForceMode.Acceleration ignores mass, so both parts get the same acceleration whatever
		// their weights.
		partA.rigidbody.AddForce(direction * applyedForce, ForceMode.Acceleration);
		partB.rigidbody.AddForce(-direction * applyedForce, ForceMode.Acceleration);
	}
	// limb sequences
	void MoveLeg(Transform chest, Transform thigh, Transform leg, int position) {
		// Phases 0–1 push back, 2–3 extend, 4 lifts the leg and chest, 5 swings forward; any other
		// value applies nothing.
		switch (position) {
			case 0:
			case 1:
				// push backwards
				AlignToVector(thigh, -thigh.up, inputDirection, player.applyedForce);
				AlignToVector(leg, leg.up, inputDirection, player.applyedForce);
				
				// push body down
				thigh.rigidbody.AddTorque(-player.part["chest"].right * 20, ForceMode.Acceleration);
				leg.rigidbody.AddTorque(player.part["chest"].right * 20, ForceMode.Acceleration);
				break;
			case 2:
			case 3:
				// extend leg
				AlignToVector(thigh, -thigh.up, inputDirection, player.applyedForce);
				AlignToVector(leg, -leg.up, inputDirection, player.applyedForce);
				break;
			case 4:
				// pull leg forwards
				AlignToVector(thigh, thigh.up, chest.up, player.applyedForce);
				AlignToVector(leg, leg.up, chest.up, player.applyedForce);
				
				// curl toes			
				leg.rigidbody.AddForceAtPosition(Vector3.down*player.applyedForce/10, -leg.up, ForceMode.Acceleration);
				
				// push body up
				chest.rigidbody.AddForce(Vector3.up*player.applyedForce/5, ForceMode.Acceleration);
				break;
			case 5:	
				// push forwards
				AlignToVector(thigh, thigh.up, inputDirection, player.applyedForce);
				AlignToVector(leg, leg.up, inputDirection, player.applyedForce);
				
				// push body up
				chest.rigidbody.AddForce(Vector3.up*player.applyedForce/5, ForceMode.Acceleration);
				break;
		}
	}
	public void MoveArm (Transform chest, Transform arm, Transform forarm, Transform hand, int position) {
		// force hands out
		AlignToVector(chest, chest.up, chest.forward, player.applyedForce);
		
		// Phases 2–3 swing forward, 4–5 back and 0–1 hold the default pose; the two arms are
		// always three phases apart.
		switch (position) {
			case 2:
			case 3:
				// push forwards
				AlignToVector(arm, arm.up, -inputDirection, player.applyedForce*10);
				AlignToVector(forarm, forarm.up, inputDirection, player.applyedForce*10);
				forarm.rigidbody.AddForce(-inputDirection*2, ForceMode.Acceleration);
				break;
			case 4:
			case 5:
				// push backwards
				AlignToVector(arm, arm.up, -chest.forward, player.applyedForce*10);
				AlignToVector(forarm, forarm.up, -chest.forward, player.applyedForce*10);
				forarm.rigidbody.AddForce(inputDirection, ForceMode.Acceleration);
				break;
			case 0:
			case 1:
				// default position
				AlignToVector(arm, arm.up, inputDirection, player.applyedForce*10);
				AlignToVector(forarm, forarm.up, -inputDirection, player.applyedForce*10);
				forarm.rigidbody.AddForce(chest.up, ForceMode.Acceleration);
				break;
		}
	}
}
