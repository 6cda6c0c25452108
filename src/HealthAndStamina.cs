/*
 * Tracks one character's health and stamina and reacts to hits reported by CollisionEvent. Each
 * frame while alive, health regenerates, stamina refills up to the current health, and a stun
 * timer forces Player.State.Stunned until it runs out. TakeDamage subtracts the hit, then stuns,
 * kills or only hurts the character, plays sounds gated by retrigger delays, and on death lowers
 * that player's score in the scene manager once.
 */
using UnityEngine;

public class HealthAndStamina : MonoBehaviour
{
	public float health = 100;
	public float healthRegenerationSpeed = 5;
	public float stamina;
	private float maxHealth;
	private float maxStamina;
	private float staminaRegenerationSpeed = 100;
	public float maxStunTime;
	public float stunThreshold;
	private float stunTimer;
	public bool canDie;
	public bool dead;
	public bool runOnce;
	public AudioClip[] hurtSound;
	private float hurtRetriggerDelay;
	public AudioClip[] stunSound;
	public float stunRetriggerDelay;
	public AudioClip[] deathSound;
	public AudioClip[] punchSound;
	private float leftPunchRetriggerDelay;
	private float rightPunchRetriggerDelay;
	public Blink blink;

	private Player player;
	
	void Start()
	{
		// Stamina's cap and starting value both come from the starting health.
		maxHealth = health;
		maxStamina = health;
		stamina = health;
		player = gameObject.GetComponent<Player>();
		// The head's "eyes" Blink is used to snap the eyes shut on minor hits.
		blink = player.part["head"].FindChild("eyes").GetComponent<Blink>();
	}
	
	void Update()
	{
		if (player.state != Player.State.Dead)
		{
			if (stamina < 0) stamina = 0;
			
			// Replenishing before the stun check means reaching full health clears stunTimer and
			// ends the stun in the same frame.
			ReplenishStats();
			StunCheck();
		}
		
		// Retrigger delays keep counting down even after death.
		if (hurtRetriggerDelay > 0) hurtRetriggerDelay -= Time.deltaTime;
		if (stunRetriggerDelay > 0) stunRetriggerDelay -= Time.deltaTime;
		if (leftPunchRetriggerDelay > 0) leftPunchRetriggerDelay -= Time.deltaTime;
		if (rightPunchRetriggerDelay > 0) rightPunchRetriggerDelay -= Time.deltaTime;
	}
	
	void ReplenishStats()
	{
		// With a regen speed of 5 and a 0.02 s frame, health rises by 0.1.
		health += Time.deltaTime*healthRegenerationSpeed;
		if (health >= maxHealth)
		{
			health = maxHealth;
			stunTimer = 0;
		}
		
		// Stamina refills at 100 per second but never exceeds current health, so a hurt character
		// also has less stamina.
		if (stamina < health) stamina += Time.deltaTime*staminaRegenerationSpeed;
		if (stamina >= health) stamina = health;
	}
	
	void StunCheck()
	{
		if (stunTimer > 0)
		{
			stunTimer -= Time.deltaTime;
			player.state = Player.State.Stunned;
		}
		
		if (stunTimer <= 0)
		{
			stunTimer = 0;
			
			// Only clears a stun; any other state is left as it is.
			if (player.state == Player.State.Stunned)
				player.state = Player.State.Standing;
		}
	}
	
	public void TakeDamage(Collision collision, float damage, bool weakSpot)
	{
		if (weakSpot == true)
		{
			// A hit of 12 on a weak spot becomes 24.
			damage *= 2;
		}
		
		health -= damage;
		
		if (health <= 0)
		{
			health = 0;

			if (canDie == false)
			{
				// Characters that cannot die are stunned for the full maxStunTime instead.
				stunTimer = maxStunTime;
				
				if (player.state != Player.State.Stunned)
				{
					if (stunSound.Length > 0 && stunRetriggerDelay <= 0)
					{
						float pitch = Random.Range(0.9f, 1.1f);
						int sound = Random.Range(0, stunSound.Length);
						SoundAtPoint(stunSound[sound], player.part["head"].position, 1.0f, pitch);
						stunRetriggerDelay = Random.Range(1f,2f);
					}
				}
			}
			
			else
			{
				// The state is set after this check, so the death sound plays only on the first
				// lethal hit.
				if (deathSound.Length > 0 && player.state != Player.State.Dead)
				{
					int sound = Random.Range(0, deathSound.Length);
					SoundAtPoint(deathSound[sound], player.part["head"].position, 1.0f, 1);
				}
				
				player.state = Player.State.Dead;
				
				// runOnce makes the score penalty happen once per character, even if it is hit
				// again while dead.
				if (runOnce == false)
				{
					runOnce = true;
					GameObject obj = GameObject.FindWithTag("Scene Manager");
					SceneManager sceneManager = obj.GetComponent<SceneManager>();
					sceneManager.score[player.player] -= 1;
				}
			}
		}
		
		// Dead characters skip stun, hurt and punch handling.
		if (player.state != Player.State.Dead)
		{
			if (damage > stunThreshold)
			{
				// A hit of 30 with the timer at 0 adds 3 s, capped at maxStunTime.
				stunTimer = Mathf.Clamp(stunTimer + damage/10, 0, maxStunTime);
				
				if (player.state != Player.State.Stunned)
				{
					if (stunSound.Length > 0 && stunRetriggerDelay <= 0)
					{
                            float pitch = Random.Range(0.9f, 1.1f);
                            int sound = Random.Range(0, stunSound.Length);
							SoundAtPoint(stunSound[sound], player.part["head"].position, 1.0f, pitch);
							stunRetriggerDelay = Random.Range(1f,2f);
					}
				}
			}
			else if (player.state != Player.State.Stunned)
			{
				// A hit below the stun threshold shuts the eyes, and Blink then reopens them.
				blink.eye = 0.1f;
				
				if (hurtSound.Length > 0 && hurtRetriggerDelay <= 0)
				{
					float pitch = Random.Range(0.9f, 1.1f);
					int sound = Random.Range(0, hurtSound.Length);
					SoundAtPoint(hurtSound[sound], player.part["head"].position, 1.0f, pitch);
					hurtRetriggerDelay = Random.Range(1f,2f);
				}
			}
			
			if (punchSound.Length > 0)
			{
				// collision.collider is the other body's collider, so this fires when a hand named
				// leftHand strikes this character.
				if (collision.collider.name == "leftHand" && leftPunchRetriggerDelay <= 0)
				{
					// Unlike footsteps, volume is the raw impact speed, not divided by 10.
					float volume = collision.relativeVelocity.magnitude;
					float pitch = Random.Range(0.5f, 0.75f);
					int sound = Random.Range(0, punchSound.Length);
					SoundAtPoint(punchSound[sound], collision.contacts[0].point, volume, pitch);
					leftPunchRetriggerDelay = 0.3f;
				}
				
				if (collision.collider.name == "rightHand" && rightPunchRetriggerDelay <= 0)
				{
					float volume = collision.relativeVelocity.magnitude;
					float pitch = Random.Range(0.5f, 0.75f);
					int sound = Random.Range(0, punchSound.Length);
					SoundAtPoint(punchSound[sound], collision.contacts[0].point, volume, pitch);
					rightPunchRetriggerDelay = 0.3f;
				}
			}
		}
	}
	
	void SoundAtPoint(AudioClip clip, Vector3 position, float volume, float pitch)
	{
	    GameObject tempGO = new GameObject();
	    tempGO.transform.position = position;
	    tempGO.name = clip.name;
	    tempGO.AddComponent<AudioSource>();
		tempGO.audio.pitch = pitch;
	    tempGO.audio.PlayOneShot(clip, volume);
	    Destroy(tempGO, clip.length/pitch);
	}
}
