using UnityEngine;

/// <summary>
/// Drives the ragdoll while jumping or falling: launch, pose, grabbing toward a target, and air
/// control.
/// </summary>
public class Jump : MonoBehaviour
{
	public float jumpStrength;					// Determines the maximum jump strength.
	public float airSpeed = 5;					// Speed that you can control your character in the air.
	public float currentJumpStrength;			// The current jump strength.
	public float jumpTimer;						// Timer for the jump.
	public float fallTime;						// Determines the time to play jump animation.
	private bool jumped;						// Determines if the character is jumping or not.
	private Vector3 inputDirection;				// The keyboard input direction.
	
	private Player player;
	private Targeting targeting;
	
	void Start()
	{
		player = gameObject.GetComponent<Player>();
		targeting = player.part["targetFinder"].GetComponent<Targeting>();
	}
	
	void FixedUpdate()								// FixedUpdate is called once every physics tick.
	{
		inputDirection = player.direction;			// Macro for movement direction.
		
		if (player.state == Player.State.Jumping || player.state == Player.State.Falling)
		{
			if (jumpTimer < fallTime)
			{
				// The active jump pose runs only while applyedForce is above a quarter of force
				// and before fallTime; otherwise the body just falls.
				if (player.applyedForce > player.force/4)
				{
					Jumping();
				}
				else
				{
					Falling();	
				}
			}
			else
			{
				Falling();
			}
			
			jumpTimer += Time.deltaTime;
		}
		else
		{
			jumped = false;
			jumpTimer = 0;
		}
		
		//== Counts up the jump strength
		currentJumpStrength += jumpStrength*5*Time.deltaTime;
		if (currentJumpStrength > jumpStrength)
		{
			currentJumpStrength = jumpStrength;
		}
	}
	
	void Jumping()
	{
		// jumped limits the launch impulse to once per airborne phase; it resets only when the
		// state leaves jumping and falling.
		if (jumped == false && player.onGround == true)
		{
			player.part["chest"].rigidbody.AddForce(Vector3.up*currentJumpStrength, ForceMode.Impulse);
			
			currentJumpStrength -= jumpStrength*40*Time.deltaTime;
			if (currentJumpStrength < 0)
			{
				currentJumpStrength = 0;
			}
			
			jumped = true;
		}
		
		// Locks rotation on feet while jumping off a surface.
		player.part["ball"].rigidbody.freezeRotation = true;
		
		// Looking behind towards directional movment gives the character more of a forward snap effect.
		Vector3 aggression = inputDirection + Vector3.down;
		Vector3 target = inputDirection;
		
		// Looks at target when character jumps.
		if (targeting.grabTarget != null)
		{
			target = targeting.grabTarget.transform.position - player.part["head"].position;
		}
		
		// Ducking in the air.
		if (player.duck == false)
		{
			Straighten(player.part["chest"], player.part["ball"], Vector3.up, player.applyedForce);
		}
		else 
		{
			// This code contorts the character into a duck-like pose.
		 	player.part["chest"].rigidbody.AddRelativeTorque(-Vector3.left*1000, ForceMode.Impulse);
		}
		
		// Head follow.
		AlignToVector(player.part["head"], player.part["head"].forward, target, player.applyedForce);
		
		// Agression for the body.
		AlignToVector(player.part["chest"], player.part["chest"].forward, aggression, player.applyedForce*10);
		AlignToVector(player.part["hips"], player.part["hips"].forward, aggression, player.applyedForce*10);
		
		// Relax stiff joints.
		player.part["leftThigh"].rigidbody.AddTorque(-player.part["chest"].right*20, ForceMode.Impulse);
		player.part["leftLeg"].rigidbody.AddTorque(player.part["chest"].right, ForceMode.Impulse);
		player.part["rightThigh"].rigidbody.AddTorque(-player.part["chest"].right*20, ForceMode.Impulse);
		player.part["rightLeg"].rigidbody.AddTorque(player.part["chest"].right, ForceMode.Impulse);
		
		// Finds out the angle between target and chest to see if grab is bellow hips and prevents grabbing backwards.
		float angle = Mathf.Infinity;
		if (targeting.grabTarget != null)
		{
			Vector3 grabVector = targeting.grabTarget.collider.bounds.center - player.part["hips"].collider.bounds.center;
			angle = Vector3.Angle(grabVector, player.part["hips"].up);
		
			// Grabbing
			if (targeting.grabTarget != null && angle <= 90)
			{
				Debug.DrawLine(player.part["head"].collider.bounds.center, targeting.grabTarget.collider.bounds.center);
				
				player.part["leftHand"].rigidbody.AddForce((targeting.grabTarget.collider.bounds.center - player.part["leftHand"].position).normalized*2, ForceMode.Impulse);
				player.part["rightHand"].rigidbody.AddForce((targeting.grabTarget.collider.bounds.center - player.part["rightHand"].position).normalized*2, ForceMode.Impulse);
				player.part["chest"].rigidbody.AddForce(-(targeting.grabTarget.collider.bounds.center - player.part["chest"].position).normalized*4, ForceMode.Impulse);
			}
		}
		
		// Jump beat animation.
		if (targeting.grabTarget == null || angle > 90)
		{
			Debug.DrawRay(player.part["head"].collider.bounds.center, Vector3.up);
			
			player.part["leftHand"].rigidbody.AddForce(player.part["chest"].forward*2, ForceMode.Impulse);
			player.part["rightHand"].rigidbody.AddForce(player.part["chest"].forward*2, ForceMode.Impulse);
			
			player.part["leftForarm"].rigidbody.AddForce(-player.part["chest"].right*2, ForceMode.Impulse);
			player.part["rightForarm"].rigidbody.AddForce(player.part["chest"].right*2, ForceMode.Impulse);
			player.part["hips"].rigidbody.AddForce(-player.part["chest"].forward*4, ForceMode.Impulse);
		}
		
		// Movement in the air.
		if (player.direction != Vector3.zero)
		{
			player.part["chest"].rigidbody.AddForce(aggression*airSpeed, ForceMode.Impulse);
		}
	}
	
	void Falling()
	{
		Vector3 aggression = inputDirection + Vector3.down;
		Vector3 target = inputDirection;
		
		// Looks at target when character jumps.
		if (targeting.grabTarget != null)
		{
			target = targeting.grabTarget.transform.position - player.part["head"].position;
		}
		
		// Head follow.
		AlignToVector(player.part["head"], player.part["head"].forward, target, player.applyedForce);
		
		// Movement in the air.
		if (player.direction != Vector3.zero)
		{
			player.part["hips"].rigidbody.AddForce(inputDirection*airSpeed, ForceMode.Impulse);
		}
	}
	
	void AlignToVector(Transform part, Vector3 axis, Vector3 direction, float applyedForce)
	{
		// Opposite forces at mirrored points make a pure torque turning the axis toward direction;
		// this uses player.applyedForce, so the applyedForce argument and the *10 multiplier from
		// callers are ignored.
		part.rigidbody.AddForceAtPosition(-axis, direction.normalized*player.applyedForce, ForceMode.Impulse);
		part.rigidbody.AddForceAtPosition(axis, -direction.normalized*player.applyedForce, ForceMode.Impulse);
	}
	
	void Straighten(Transform partA, Transform partB, Vector3 direction, float applyedForce)
	{
		// Pulls partA along direction and partB against it to stretch the body straight; the
		// applyedForce argument is ignored in favor of player.applyedForce.
		partA.rigidbody.AddForce(direction*player.applyedForce, ForceMode.Impulse);
		partB.rigidbody.AddForce(-direction*player.applyedForce, ForceMode.Impulse);
	}
}
