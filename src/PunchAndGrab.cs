/*
 * Moves a ragdoll's punches, grabs, lifts and taunts by applying impulses to the rigidbodies
 * listed in Player.part on each physics step, driven by input flags on Player and paid for from
 * HealthAndStamina.stamina. The Targeting component on the "targetFinder" part supplies the punch
 * and grab targets. A grab only pushes a hand toward a target; any HingeJoint on the hand counts
 * as a hold, and LetGo releases it by destroying those joints. A punch is a timed sequence
 * advanced by a per-hand timer and ended by clearing the Player flag.
 */
using UnityEngine;

public class PunchAndGrab : MonoBehaviour
{

	public bool useStamina;

	private Player player;
	private HealthAndStamina stats;

	private Targeting targeting;

	private float leftTimer;
	private float rightTimer;

	private float punchCost;
	private float grabCost = 1.1f;
	private float liftCost = 5;

	public float liftForce = 20;

	void Start ()
	{
		player = gameObject.GetComponent<Player> ();

		stats = gameObject.GetComponent<HealthAndStamina> ();

		// Start requires the Player to have a "targetFinder" part that carries a Targeting
		// component.
		targeting = player.part ["targetFinder"].GetComponent<Targeting> ();
	}

	void FixedUpdate ()
	{
		// Stamina must stay above grabCost (1.1) before a hand is pushed toward a target or
		// lifted.
		if (player.leftGrab && stats.stamina > grabCost) {
			Grab (player.part ["leftHand"]);
		}

		if (player.rightGrab && stats.stamina > grabCost) {
			Grab (player.part ["rightHand"]);
		}

		// Stamina drains by 1.1 per physics step while either grab input is held and either hand
		// has a joint, and only once per step even when both hands hold.
		if (player.leftGrab || player.rightGrab) {
			if (player.part ["leftHand"].GetComponent<HingeJoint> () != null || player.part ["rightHand"].GetComponent<HingeJoint> () != null) {
				stats.stamina -= grabCost;
			}
		}

		// A hold ends when the input is released or stamina falls to 1.1 or below; at stamina 1.0,
		// for example, both hands' joints are destroyed.
		if (!player.leftGrab || stats.stamina <= grabCost) {
			LetGo (player.part ["leftHand"]);
		}

		if (!player.rightGrab || stats.stamina <= grabCost) {
			LetGo (player.part ["rightHand"]);
		}

		if (player.taunt) {
			Taunt ();
		}

		// Inside FixedUpdate, Time.deltaTime is the fixed step, so a punch lasts about 0.6 s of
		// physics time.
		if (player.leftPunch) {
			leftTimer += Time.deltaTime;
			Punch (player.part ["leftArm"], player.part ["leftForarm"], player.part ["leftHand"], leftTimer);
		}

		if (player.rightPunch) {
			rightTimer += Time.deltaTime;
			Punch (player.part ["rightArm"], player.part ["rightForarm"], player.part ["rightHand"], rightTimer);
		}
	}

	/// <summary>
	/// Runs in phases keyed on the elapsed timer: up to 0.2 s a wind-up pulls the forearm back and
	/// raises the hand; between 0.2 and 0.4 s the hand is tagged harmful and thrown with recoil;
	/// from 0.6 s the tag resets and the punch ends. Between 0.4 and 0.6 s no force is applied.
	/// </summary>
	void Punch (Transform arm, Transform forarm, Transform hand, float timer)
	{
		if (timer <= 0.2f) {
			// With useStamina, forces scale by stamina/100, so stamina 50 gives a forearm impulse
			// of 15 instead of 30; in the hand impulse only the forward term is scaled and
			// chest.up is added unscaled.
			if (useStamina) {
				forarm.rigidbody.AddForce (-player.part["chest"].forward * (30 * stats.stamina / 100), ForceMode.Impulse);
				hand.rigidbody.AddForce (player.part["chest"].up + player.part["chest"].forward * (20 * stats.stamina / 100), ForceMode.Impulse);
			} else {
				forarm.rigidbody.AddForce (-player.part["chest"].forward * 30, ForceMode.Impulse);
				hand.rigidbody.AddForce (player.part["chest"].up + player.part["chest"].forward * 20, ForceMode.Impulse);
			}
		}

		if (timer > 0.2f && timer < 0.4f) {
			hand.rigidbody.tag = "Body Part (Harmful)";
			
			Vector3 direction = Vector3.zero;
			float force = 0;
			
			// With a target, the hand aims at the centre of the target's renderer bounds with
			// force 80; otherwise it aims at a point one unit ahead of the chest and 1/1.5 above
			// it, with force 60.
			if (targeting.punchTarget != null) {
				direction = (targeting.punchTarget.renderer.bounds.center - hand.position).normalized;
				
				if (useStamina)
				{
					force = 80 * stats.stamina / 100;
				} else {
					force = 80;
				}
				
			} else {
				direction = (player.part ["chest"].position + player.part ["chest"].forward + player.part ["chest"].up / 1.5f - hand.position).normalized;
				
				if (useStamina)
				{
					force = 60 * stats.stamina / 100;
				} else {
					force = 60;
				}
			}
			
			// The forearm, upper arm and chest each take a quarter of the force backward as
			// recoil, so force 80 gives 20 on each.
			forarm.rigidbody.AddForce (-direction * (force / 4), ForceMode.Impulse);
			arm.rigidbody.AddForce (-direction * (force / 4), ForceMode.Impulse);
			player.part ["chest"].rigidbody.AddForce (-direction * (force / 4), ForceMode.Impulse);
			
			hand.rigidbody.AddForce (direction * force, ForceMode.Impulse);
		}

		// The flag and timer are reset by matching hand.name, so the hands must be named exactly
		// leftHand and rightHand for a punch to finish.
		if (timer >= 0.6f) {
			hand.rigidbody.tag = "Body Part";
			
			stats.stamina -= punchCost;

			if (hand.name == "leftHand") {
				player.leftPunch = false;
				leftTimer = 0;
			}
			
			if (hand.name == "rightHand") {
				player.rightPunch = false;
				rightTimer = 0;
			}
		}
	}

	/// <summary>
	/// While the hand has no joint, it is pushed toward the centre of the grab target's collider
	/// with impulse 4, or straight ahead from the chest with impulse 2, and the chest gets an equal
	/// opposite push. Once a joint exists, lift input pulls the hand up by liftForce, or by double
	/// that when both lift flags are set, again balanced on the chest.
	/// </summary>
	void Grab (Transform hand)
	{
		if (hand.GetComponent<HingeJoint> () == null) {
			if (targeting.grabTarget != null) {
				hand.rigidbody.AddForce ((targeting.grabTarget.collider.bounds.center - hand.position).normalized * 4, ForceMode.Impulse);
				player.part["chest"].rigidbody.AddForce (-((targeting.grabTarget.collider.bounds.center - hand.position).normalized * 4), ForceMode.Impulse);
			} else {
				hand.rigidbody.AddForce (player.part["chest"].forward * 2, ForceMode.Impulse);
				player.part["chest"].rigidbody.AddForce (-(player.part["chest"].forward * 2), ForceMode.Impulse);
			}
		}

		if (hand.GetComponent<HingeJoint> () != null) {
			if (hand.name == "leftHand") {
				if (player.leftLift && !player.rightLift) {
					hand.rigidbody.AddForce (Vector3.up * liftForce, ForceMode.Impulse);
					player.part["chest"].rigidbody.AddForce (-Vector3.up * liftForce, ForceMode.Impulse);
				}
				if (player.leftLift && player.rightLift) {
					hand.rigidbody.AddForce (Vector3.up * (liftForce * 2), ForceMode.Impulse);
					player.part["chest"].rigidbody.AddForce (-Vector3.up * (liftForce * 2), ForceMode.Impulse);
				}
			}
			if (hand.name == "rightHand") {
				if (!player.leftLift && player.rightLift) {
					hand.rigidbody.AddForce (Vector3.up * liftForce, ForceMode.Impulse);
					player.part["chest"].rigidbody.AddForce (-Vector3.up * liftForce, ForceMode.Impulse);
				}
				if (player.leftLift && player.rightLift) {
					hand.rigidbody.AddForce (Vector3.up * (liftForce * 2), ForceMode.Impulse);
					player.part["chest"].rigidbody.AddForce (-Vector3.up * (liftForce * 2), ForceMode.Impulse);
				}
			}
		}
	}

	/// <summary>
	/// For each hand that is not punching, this lifts the hand along the chest's up axis, swings
	/// the forearm sideways and pushes the chest down and sideways. When both hands run, the
	/// sideways chest pushes cancel and the downward pushes add up to 8.
	/// </summary>
	void Taunt ()
	{
		if (player.taunt) {

			if (!player.leftPunch) {
				player.part ["leftHand"].rigidbody.AddForce (player.part ["chest"].up * 4, ForceMode.Impulse);
				player.part ["leftForarm"].rigidbody.AddForce (-player.part ["chest"].right * 2, ForceMode.Impulse);
				player.part ["chest"].rigidbody.AddForce (player.part ["chest"].right * 2, ForceMode.Impulse);
				player.part ["chest"].rigidbody.AddForce (-Vector3.up * 4, ForceMode.Impulse);
			}

			if (!player.rightPunch) {
				player.part ["rightHand"].rigidbody.AddForce (player.part ["chest"].up * 4, ForceMode.Impulse);
				player.part ["rightForarm"].rigidbody.AddForce (player.part ["chest"].right * 2, ForceMode.Impulse);
				player.part ["chest"].rigidbody.AddForce (-player.part ["chest"].right * 2, ForceMode.Impulse);
				player.part ["chest"].rigidbody.AddForce (-Vector3.up * 4, ForceMode.Impulse);
			}
		}
	}

	/// <summary>
	/// Destroying every HingeJoint on the hand is the release; a hand with no joints is left
	/// unchanged.
	/// </summary>
	void LetGo (Transform hand)
	{
		HingeJoint[] joints = hand.GetComponents<HingeJoint> ();
		foreach (HingeJoint joint in joints) {
			Destroy (joint);
		}
	}
}
