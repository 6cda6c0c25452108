/*
 * Holds one fighter's state and turns either a human's controls or simple mob logic into the flags
 * that Movement and other components read, such as direction, duck, punches and grabs. Awake maps
 * named child paths to body parts, then moves every part with a rigidbody directly under the root
 * and makes it simulated, so the hierarchy paths only hold before that step. Each Update reads
 * input while the player is able, tracks time in the air, and ramps applyedForce down when dead,
 * stunned or falling and back up otherwise. Mobs pick the nearest enemy in front of them and steer
 * through a NavMeshAgent on a child object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	
	// player variables
	public int player; // player number, from 0
	public string gangName = "None"; // current gang
	public Color actorColor = Color.gray; // actor color
	/// <summary>
	/// Full strength; applyedForce moves between 0 and this value.
	/// </summary>
	public float force = 80; // default force level
	
	// gameplay variables
	public Vector3 direction; // xz movement direction
	
	/// <summary>
	/// Seconds left before another jump is accepted.
	/// </summary>
	public float jumpReset; // resert after jumping for a time
	public bool canJump;
	
	public bool onGround; // player ground state
	public float fallTimer;
	/// <summary>
	/// Time with no leg or ball contact; the player counts as airborne only after it passes 0.5
	/// seconds.
	/// </summary>
	public float groundTimer;
	
	/// <summary>
	/// Seconds the left button has been held; a release under 0.2 is a punch, holding past 0.2
	/// becomes a grab.
	/// </summary>
	public float leftHandTimer;
	public bool leftGrab;
	public bool leftPunch;
	public bool leftLift;
	public bool leftInputDown;
	public float rightHandTimer;
	public bool rightGrab;
	public bool rightPunch;
	public bool rightLift;
	public bool rightInputDown;
	public bool taunt;
	public bool duck;
	
	public float applyedForce; // force used in movement
	/// <summary>
	/// Seconds to wait before a new punch: 0.05 for humans, 0.05 plus up to 0.5 for mobs.
	/// </summary>
	public float punchRetriggerDelay;
	
	// mob variables
	public bool mob;
	public NavMeshAgent agent;
	public Player target;   
	public bool targetInRange;
	/// <summary>
	/// Flips on each mob punch so strikes alternate hands.
	/// </summary>
	private bool handToggle;
	
	// body collision variables
	public bool leftLegOnGround;
	public bool rightLegOnGround;
	public bool ballOnGround;
	
	// body state variables
	public bool grabNotMoveableLeft;
	public bool grabNotMoveableRight;
	public bool climb;
	
	// body state enum
	public enum State {
		Standing,
		Ducking,
		Running,
		Jumping,
		Falling,
		Stunned,
		Dead
	}
	public State state;
	
	// body part variables
	public Dictionary<string,Transform> part = new Dictionary<string,Transform>(); 
	
	void Awake() {
		// set movement variables
		applyedForce = force;
		
		// set actor color
		renderer.material.color = actorColor;
		
		// tag actor as player
		tag = "Player";
		
		// set actor name
		transform.name = "Player " + player;
		
		// setup dictionary with body parts
		part["head"] = transform.Find("hips/chest/head");
		part["chest"] = transform.Find("hips/chest");
		part["hips"] = transform.Find("hips");
		part["stomach"] = transform.Find("hips/stomach");
		part["groin"] = transform.Find("hips/groin");
		part["leftArm"] = transform.Find("hips/chest/leftArm");
		part["leftForarm"] = transform.Find("hips/chest/leftArm/leftForarm");
		part["leftHand"] = transform.Find("hips/chest/leftArm/leftForarm/leftHand");
		part["leftThigh"] = transform.Find("hips/leftThigh");
		part["leftLeg"] = transform.Find("hips/leftThigh/leftLeg");
		part["rightArm"] = transform.Find("hips/chest/rightArm");
		part["rightForarm"] = transform.Find("hips/chest/rightArm/rightForarm");
		part["rightHand"] = transform.Find("hips/chest/rightArm/rightForarm/rightHand");
		part["rightThigh"] = transform.Find("hips/rightThigh");
		part["rightLeg"] = transform.Find("hips/rightThigh/rightLeg");
		part["ball"] = transform.Find("hips/ball");
		part["targetFinder"] = transform.Find("hips/chest/targetFinder");
		
		// create unparented rigidbody bodyparts
		foreach(KeyValuePair<string, Transform> item in part) {
			if (item.Value.rigidbody) {
				// Moves the part directly under the root; paths such as "hips/chest" stop matching
				// after this, which is why all lookups happen first.
				item.Value.parent = transform;
				// Makes the rigidbody simulated by physics rather than following its transform.
				item.Value.rigidbody.isKinematic = false;
			}
		}
		
		// ignore collisions between carious colliders
		CapsuleCollider[] chestCols = part["chest"].GetComponents<CapsuleCollider>();
		CapsuleCollider[] stomachCols = part["stomach"].GetComponents<CapsuleCollider>();
		foreach(CapsuleCollider chestCol in chestCols) {
			foreach(CapsuleCollider stomachCol in stomachCols) {			
				Physics.IgnoreCollision(chestCol, stomachCol);
				Physics.IgnoreCollision(stomachCol, part["hips"].collider);
				Physics.IgnoreCollision(stomachCol, part["groin"].collider);
				Physics.IgnoreCollision(stomachCol, part["leftThigh"].collider);
				Physics.IgnoreCollision(stomachCol, part["rightThigh"].collider);
			}
			Physics.IgnoreCollision(chestCol, part["leftArm"].collider);
			Physics.IgnoreCollision(chestCol, part["rightArm"].collider);
			Physics.IgnoreCollision(chestCol, part["hips"].collider);
			Physics.IgnoreCollision(chestCol, part["groin"].collider);			
		}
		
		// initialise agent
		agent = transform.Find("agent").GetComponent<NavMeshAgent>();
	}
	
	// Use this for initialization
	void Start () {		
		// check GUI slot is available
		GameObject obj = GameObject.FindWithTag("Scene Manager");
		SceneManager sceneManager = obj.GetComponent<SceneManager>();
		// Human players only: the index must be below totalPlayers, and a player with no score
		// left is removed; Destroy takes effect at the end of the frame, so the color line still
		// runs.
		if (!mob) {
			if (player < sceneManager.totalPlayers) {
				if (sceneManager.score[player] <= 0) {
					Destroy(gameObject);
				}
				sceneManager.guiTextColor[player] = new Color(actorColor.r, actorColor.g, actorColor.b, 0.8f);
			} else {
				Destroy(gameObject);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {	
		// player state events ignored after being stunned, or dead
		if (state != State.Stunned && state != State.Dead) {
			
			// target input
			if (mob) {
				// target keeps its previous value when no candidate qualifies this frame.
				FindClosestTarget();
				if (target != null) {
					// reset attack
					if (Vector3.Distance(target.part["chest"].position, part["chest"].position) > 1) {
						targetInRange = false;
					}
					if (Vector3.Angle(target.part["chest"].position - part["chest"].position, part["chest"].forward) > 90) {	
						targetInRange = false;
					}
					if (Vector3.Distance(target.part["chest"].position, part["chest"].position) < 0.5f) {	
						targetInRange = false;
					}
				}
			}	
			
			// detect player input
        	MovementInput();
			DuckInput();
			JumpInput();
			LeftHandInput();
			RightHandInput();
			TauntInput();
			ClimbInput();			
			
			// curing manoeuvers while in the air
			if (!leftLegOnGround&&!rightLegOnGround&&!ballOnGround) {
        		// Airtime accumulates only up to about 0.5 seconds; gaps between contacts shorter
        		// than that never change onGround or state.
        		if (groundTimer < 0.5f) {
					groundTimer = groundTimer + Time.deltaTime;	
				}
				if (groundTimer > 0.5f) {
					// player is in midair
					onGround = false;
					// A jump in progress is not replaced by Falling.
					if (state != State.Jumping) {
						state = State.Falling;
					}
				}
			}
			// back to the ground after falling
			if (leftLegOnGround||rightLegOnGround||ballOnGround) {
				onGround = true;
				groundTimer = 0;
				if (state == State.Falling) {
					state = State.Standing;
				}
			}
		} else {
			// player returns to neutral posture after being stunned
			leftGrab = false;
			rightGrab = false;
			leftLift = false;
			rightLift = false;
			leftPunch = false;
			rightPunch = false;
			taunt = false;
			
			leftHandTimer = 0;
			part["leftHand"].tag = "Body Part";
			rightHandTimer = 0;
			part["rightHand"].tag = "Body Part";
			
			// Jump is re-armed so it works as soon as the player recovers.
			canJump = true;
			jumpReset = 0;
		}
		
		if (state == State.Dead) {
			// Untagging removes the body from the "Player" search in FindClosestTarget, so mobs
			// stop choosing it.
			tag = "Untagged";
		}
		
		// change player force
		if (state == State.Dead || state == State.Stunned || state == State.Falling) {
			// decay force when dead, stunned, or falling
			if (applyedForce > 0) {
				// Decays at half of force per second: with force 80, full to zero takes 2 seconds.
				applyedForce = applyedForce - Time.deltaTime*(force/2);
			}
			if (applyedForce < 0) {
				applyedForce = 0;
			}
		} else {
			// back to max when normal
			if (applyedForce < force) {
				// Recovers at a sixth of force per second: from 0 back to 80 takes 6 seconds.
				applyedForce = applyedForce + Time.deltaTime*(force/6);
			}
			if (applyedForce > force) {
				applyedForce = force;
			}
		}
		
		// player punch repeating control
		if (punchRetriggerDelay > 0) {
			punchRetriggerDelay = punchRetriggerDelay - Time.deltaTime;
		}
	}		
		
	// user input settings
	void LeftHandInput() {
		if (!mob) // code ignored by mobs
		{  		
			// While held, grab is set once the hold passes 0.2 seconds, and holding Action at the
			// same time adds lift.
			if (cInput.GetButton("P"+(player+1)+" Left Punch & Grab")) {
				leftInputDown = true;
				if (leftHandTimer > 0.2f) {
					leftGrab = true;
				}
				leftHandTimer = leftHandTimer + Time.deltaTime;
				if (cInput.GetButton("P"+(player+1)+" Action")) {
					leftLift = true;
				} else {
					leftLift = false;
				}
			}
			if (cInput.GetButtonUp("P"+(player+1)+" Left Punch & Grab")) {
				leftInputDown = false;
				// A short tap becomes a punch only if the retrigger delay has run out; release
				// always ends grab and lift.
				if (leftHandTimer <= 0.2f && punchRetriggerDelay <= 0) {
					punchRetriggerDelay = 0.05f;
					leftPunch = true;
				}
				leftGrab = false;
				leftLift = false;
				leftHandTimer = 0;
			}
		} else {   // mob left punch
			// Both hand methods run this branch for mobs each frame; the first to fire sets
			// punchRetriggerDelay above zero, so at most one punch is thrown per frame.
			if (targetInRange && punchRetriggerDelay <= 0) {
				handToggle = !handToggle;
				punchRetriggerDelay = 0.05f + Random.Range(0.0f, 0.5f);
				if (handToggle) {
					rightPunch = true;
				}
				if (!handToggle) {
					leftPunch = true;
				}
			}
		}
	}
	void RightHandInput() {
		if (!mob) // code ignored by mobs
		{  		
			if (cInput.GetButton("P"+(player+1)+" Right Punch & Grab")) {
				rightInputDown = true;
				if (rightHandTimer > 0.2f) {
					rightGrab = true;
				}
				rightHandTimer = rightHandTimer + Time.deltaTime;
				if (cInput.GetButton("P"+(player+1)+" Action")) {
					rightLift = true;
				} else {
					rightLift = false;
				}
			}
			if (cInput.GetButtonUp("P"+(player+1)+" Right Punch & Grab")) {
				rightInputDown = false;
				if (rightHandTimer <= 0.2f && punchRetriggerDelay <= 0) {
					punchRetriggerDelay = 0.05f;
					rightPunch = true;
				}
				rightGrab = false;
				rightLift = false;
				rightHandTimer = 0;
			}
		} else {   // mob right punch
			if (targetInRange && punchRetriggerDelay <= 0) {
				handToggle = !handToggle;
				punchRetriggerDelay = 0.05f + Random.Range(0.0f, 0.5f);
				if (handToggle) {
					rightPunch = true;
				}
				if (!handToggle) {
					leftPunch = true;
				}
			}
		}
	}
	void MovementInput() {
		// setup axis to reset back to zero
		direction = Vector3.zero;
		
		if (!mob) // code ignored by mobs
        {
			// directional movement
			if(cInput.GetAxis("P"+(player+1)+" Vertical")!=0 || cInput.GetAxis("P"+(player+1)+" Horizontal")!=0 ) {
				Vector3 forward = Camera.main.transform.TransformDirection(Vector3.forward); 
				forward.y = 0;
				forward = forward.normalized;
				// forward turned a quarter turn in the xz plane: camera forward (0,0,1) gives
				// right (1,0,0).
				Vector3 right = new Vector3(forward.z, 0, -forward.x);
				float v = cInput.GetAxis("P"+(player+1)+" Vertical"); 
				float h = cInput.GetAxis("P"+(player+1)+" Horizontal"); 
				direction = h * right + v * forward;	
				// Normalizes only above length 1, so diagonal input (1,1) becomes length 1 while a
				// partial stick tilt stays below it.
				if (direction.sqrMagnitude > 1) {
					direction.Normalize();
				}
			}
		} else { // mob movement
			// Mobs walk toward their agent and stop within 0.5 units; this direction is not
			// flattened, so it keeps any height difference.
			float targetDistance = Vector3.Distance (part["chest"].position, agent.transform.position);
			if (targetDistance > 0.5f) {
				direction = agent.transform.position - part["chest"].position;
				if (direction.sqrMagnitude > 1) {
					direction.Normalize();
				}
			}
		}
	}
	void DuckInput() {
		// Mobs never duck.
		if (!mob && cInput.GetButton("P"+(player+1)+" Duck")) {
			duck = true;
		} else {
			duck = false;
		}
	}
	void TauntInput() {
		if (!mob && cInput.GetButton("P"+(player+1)+" Gesture")) {
			taunt = true;
		} else if (mob && target != null) {
			// Mobs taunt once their target is dead.
			if (target.state == State.Dead) {
				taunt = true;
			} else {
				taunt = false;
			}
		} else {
			taunt = false;
		}
	}
	void JumpInput() {
		// jump state
		if (jumpReset <= 0 && !mob) {
			if (cInput.GetButton("P"+(player+1)+" Jump")&&canJump) {
		    	if (state == State.Standing || state == State.Running) {
					jumpReset = 0.2f;
			    	canJump = false;
					state = State.Jumping;
				}
        	}
			if (!cInput.GetButton("P"+(player+1)+" Jump")) {
				canJump = true;
			}
		}
		
        if (jumpReset > 0) {
			jumpReset = jumpReset - Time.deltaTime;
		}
	}
	void ClimbInput() {
		// directional movement
		if (!mob)
		{
			// Reads the Jump button too, so jumping and climbing are requested together; mobs keep
			// their last climb value.
			if(cInput.GetButton("P"+(player+1)+" Jump")) {
				climb = true;
			} else {
				climb = false;
			}
		}
	}
	
	// agent managment
	void FindClosestTarget () {
		// find every agent in the scene
		GameObject[] agents = GameObject.FindGameObjectsWithTag ("Player");
		float closestDistance = Mathf.Infinity;
		
		for (int currentAgent = 0; currentAgent < agents.Length; currentAgent++){
			Player targetPlayer = agents[currentAgent].GetComponent<Player>();
			
			if (targetPlayer.gangName != gangName && targetPlayer.state != State.Dead && targetPlayer.state != State.Stunned) {
				// target distance and agent is close
				float targetDistance = Vector3.Distance (targetPlayer.part["chest"].position, part["chest"].position);
				float targetAngle = Vector3.Angle(targetPlayer.part["chest"].position - part["chest"].position, part["chest"].forward);
				
				// A candidate must be closer than any earlier one, within 10 units, in front of
				// the chest and under a different root, which excludes this player; targetInRange
				// and the agent destination are set again for each closer candidate, so the
				// closest one decides them.
				if (targetDistance < closestDistance && targetDistance < 10 && targetAngle < 90 && agents[currentAgent].transform.root != transform.root) {
					closestDistance = targetDistance;
					target = targetPlayer;
					
					// agent is in range to strike
					if (targetDistance < 1.5f) {
						targetInRange = true;
					} else {
						targetInRange = false;
					}
					
					// Keeps the agent leashed: within 2 units of the chest it heads for the
					// target, otherwise it is called back to the chest.
					if (Vector3.Distance (agent.transform.position, part["chest"].position) < 2) {
						agent.SetDestination(target.part["chest"].position);
					} else {
						agent.SetDestination(part["chest"].position);
					}
				}
			}
		}
	}
}
