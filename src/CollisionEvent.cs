/*
 * Runs on each ragdoll body part and turns its physics contacts into game effects. Start looks up
 * this part's key in the root Player's part dictionary, and every handler depends on that key.
 * Enter and Exit pass the collision to CollisionSorter, which uses the contact normal to choose
 * between ground handling (state change and footstep sound) and damage sent to the root
 * HealthAndStamina. Hands with a grab flag set also try to attach a HingeJoint. Separately,
 * contacts with surfaces not tagged as characters keep the Player's leg and ball ground flags
 * current. Update counts down the sound retrigger delays.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionEvent : MonoBehaviour
{
	/// <summary>
	/// Stays null if this transform is not a value in player.part, which makes every collision
	/// handler do nothing.
	/// </summary>
	private string thisPartName;
	private Player player;
	private HealthAndStamina health;
	public AudioClip[] stepSound;
	private float stepRetriggerDelay;
	public AudioClip[] punchSound;
	private float punchRetriggerDelay;
	
	void Start()
	{
		Transform root = transform.root;
		player = root.GetComponent<Player>();
		health = root.GetComponent<HealthAndStamina>();
		
		// Compares by reference; if the same transform appeared under two keys, the later one
		// enumerated would win.
		foreach (KeyValuePair<string, Transform> bodyPartObject in player.part)
		{
			if (bodyPartObject.Value == transform)
			{
				thisPartName = bodyPartObject.Key;
			}
		}
	}
	
	void Update()
	{
		if (stepRetriggerDelay > 0) stepRetriggerDelay -= Time.deltaTime;
		if (punchRetriggerDelay > 0) punchRetriggerDelay -= Time.deltaTime;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		CollisionSorter(collision, false, false);
		
		if (thisPartName != null)
		{
			if (collision.contacts.Length > 0)
			{
				// Skips contacts with colliders from this character's own hierarchy, such as its
				// other limbs.
				if (collision.contacts[0].otherCollider.transform.root != transform.root)
				{
					// Other players and mobs never count as ground for the foot and ball flags.
					if (collision.transform.root.tag != "Player" && collision.transform.root.tag != "Player (Dont Track)" && collision.transform.root.tag != "Mob")
					{
						if (thisPartName == "leftLeg") player.leftLegOnGround = true;
						if (thisPartName == "rightLeg") player.rightLegOnGround = true;
						if (thisPartName == "ball") player.ballOnGround = true;
					}
				}
			}
		}
	}
	
	void OnCollisionStay(Collision collision)
	{
		// Re-asserts the ground flags on every step of contact, but runs no ground, damage or grab
		// checks.
		if (thisPartName != null)
		{
			if (collision.contacts.Length > 0)
			{
				if (collision.contacts[0].otherCollider.transform.root != transform.root)
				{
					if (collision.transform.root.tag != "Player" && collision.transform.root.tag != "Player (Dont Track)" && collision.transform.root.tag != "Mob")
					{
						if (thisPartName == "leftLeg") player.leftLegOnGround = true;
						if (thisPartName == "rightLeg") player.rightLegOnGround = true;
						if (thisPartName == "ball") player.ballOnGround = true;
					}
				}
			}
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		CollisionSorter(collision, true, false);
		
		if (thisPartName != null)
		{
			if (collision.contacts.Length > 0)
			{
				if (collision.contacts[0].otherCollider.transform.root != transform.root)
				{
					if (collision.transform.root.tag != "Player" && collision.transform.root.tag != "Player (Dont Track)" && collision.transform.root.tag != "Mob")
					{
						// Clears the flag when this part leaves a non-character surface; if
						// another such contact remains, OnCollisionStay sets it again on the next
						// step.
						if (thisPartName == "leftLeg") player.leftLegOnGround = false;
						if (thisPartName == "rightLeg") player.rightLegOnGround = false;
						if (thisPartName == "ball") player.ballOnGround = false;
					}
				}
			}
		}
	}
	
	void CollisionSorter(Collision collision, bool collisionExit, bool collisionStay)
	{
		if (player != null)
		{
			if (player.state != Player.State.Dead)
			{
				if (thisPartName != null)
				{
					if (collision.contacts.Length > 0)
					{
						if (collision.contacts[0].otherCollider.transform.root != transform.root)
						{
							// Gives 0 degrees for a flat floor and 90 for a wall. A contact up to
							// 45 degrees counts as landing unless the player is falling or
							// jumpReset is still positive; every other contact is tested for
							// damage instead.
							float angle = Vector3.Angle(collision.contacts[0].normal, Vector3.up);
							if (angle <= 45 && player.state != Player.State.Falling && player.jumpReset <= 0)
							{
								GroundCheck(collision, collisionStay);
							}
							else
							{
								DamageCheck(collision);
							}
							
							// Hands only grab while the player is not stunned, and only if the
							// matching grab flag is held.
							if (player.state != Player.State.Stunned)
							{
								if (thisPartName == "leftHand" && player.leftGrab) GrabCheck(collision);
								if (thisPartName == "rightHand" && player.rightGrab) GrabCheck(collision);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The temporary object lives clip.length/pitch seconds, which is the playback time at that
	/// pitch: a 2 s clip at pitch 0.5 lasts 4 s.
	/// </summary>
	void SoundAtPoint(AudioClip clip, Vector3 position, float volume, float pitch)
	{
	    GameObject go = new GameObject();
	    go.transform.position = position;
	    go.name = clip.name;
	    go.AddComponent<AudioSource>();
		go.audio.pitch = pitch;
	    go.audio.PlayOneShot(clip, volume);
	    Destroy(go, clip.length/pitch);
	}
	
	void DamageCheck(Collision collision)
	{
		float bodyMass = 0; 
		float damage = 0;
		// Impact speed decides whether a hit counts; harmful tags multiply it by 10, so 2 m/s
		// counts as 20 and passes the 15 threshold.
		float impactSpeed = collision.relativeVelocity.magnitude;
		
		if (collision.rigidbody)
		{
			bodyMass = collision.rigidbody.mass;
			// Damage is the approach speed along the normal times the other body's mass over 100.
			// For example, 20 m/s into a 5 kg body gives 1, or 10 if the body is harmful.
			damage = Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity)*collision.rigidbody.mass/100;
			
			if (collision.rigidbody.tag == "Body Part (Harmful)" || collision.rigidbody.tag == "Prop (Harmful)")
			{
				damage *= 10;
				impactSpeed *= 10;
			}
		}
		else
		{
			// Objects without a rigidbody count as 1000 kg. A head-on hit at 16 m/s passes the
			// speed threshold and gives about 160 damage.
			bodyMass = 1000;
			damage = Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity)*bodyMass/100;
		}
		
		if (impactSpeed > 15)
		{
			// Weak-point parts make TakeDamage double the amount.
			if (transform.tag == "Body Part (Weak Point)")
			{
				health.TakeDamage(collision, Mathf.RoundToInt(damage), true);
			}
			else
			{
				health.TakeDamage(collision, Mathf.RoundToInt(damage), false);
			}
		}
	}
	
	void GroundCheck(Collision collision, bool collisionStay)
	{
		if (player.state != Player.State.Dead && player.state != Player.State.Stunned)
		{
			// Any qualifying ground contact overrides Jumping or Falling with a state taken from
			// the current input.
			if (player.direction == Vector3.zero)
			{
				player.state = Player.State.Standing; 
			}
			else
			{
				player.state = Player.State.Running;
			}
			
			// Touching ground with a part other than a foot or the ball clears canJump.
			if (thisPartName != "leftLeg" && thisPartName != "rightLeg" && thisPartName != "ball") player.canJump = false;
		
			if (!collisionStay)
			{
				if (stepSound.Length > 0)
				{
					if (thisPartName == "leftLeg" || thisPartName == "rightLeg")
					{
						if (stepRetriggerDelay <= 0)
						{
							// A landing at 5 m/s plays at volume 0.5; contacts under 1 m/s stay
							// silent.
							float volume = collision.relativeVelocity.magnitude;
							if (volume > 1)
							{
								float pitch = Random.Range(0.5f, 1.0f);
								int sound = Random.Range(0, stepSound.Length);
								// Dividing by timeScale keeps steps audible in slow motion: pitch
								// 0.8 at timeScale 0.5 becomes 1.6.
								SoundAtPoint(stepSound[sound], collision.contacts[0].point, volume/10, pitch/Time.timeScale);
								stepRetriggerDelay = 0.1f;
							}
						}
					}
				}
			}
		}
	}
	
	void GrabCheck(Collision collision)
	{
		// Allows one joint per part, and never a joint to this character's own body.
		if (transform.root != collision.transform.root && gameObject.GetComponent<HingeJoint>() == null)
		{
			HingeJoint hinge = gameObject.AddComponent<HingeJoint>();
			hinge.useLimits = true;
			
			// Binds hand to prop with a physical joint.
			if (collision.rigidbody)
			{
				hinge.connectedBody = collision.rigidbody;
				hinge.breakForce = 150;
			}
			else
			{
				// With no connected body, Unity anchors the joint to the world.
				hinge.connectedBody = null;
				hinge.breakForce = 150;
			}
		}
	}
}
