/*
 * Draws floating health and stamina bars above a player's head, made from cubes without colliders
 * and parented to the player's root. A drop in health or stamina since the last frame shows both
 * bars at half opacity for 1.5 s, after which they fade out. On death, both bars are hidden. Each
 * bar's width is its value divided by 200.
 */
using UnityEngine;

public class StatusBar : MonoBehaviour
{

	private GameObject healthBar;
	private GameObject staminaBar;

	private float statusBarDisplayTime = 1.5f;
	private float statusBarDisplayTimer;

	private float lastHealth;
	private float lastStamina;

	private Player player;
	private HealthAndStamina stats;

	void Start ()
	{
		player = GetComponent<Player> ();
		stats = GetComponent<HealthAndStamina> ();

		CreateHealthBar ();
		CreateStaminaBar ();
	}

	void Update ()
	{
		if (player.state != Player.State.Dead) {

			// Only decreases restart the timer; lastHealth and lastStamina start at 0, so the
			// first frame never triggers it.
			if (stats.health < lastHealth || stats.stamina < lastStamina) {
				statusBarDisplayTimer = statusBarDisplayTime;
			}

			CheckStatusBars ();

			lastHealth = stats.health;
			lastStamina = stats.stamina;

		} else {
			healthBar.renderer.enabled = false;
			staminaBar.renderer.enabled = false;

		}
	}

	void CreateHealthBar ()
	{
		healthBar = GameObject.CreatePrimitive (PrimitiveType.Cube);
		Destroy (healthBar.collider);
		healthBar.name = "healthBar";
		healthBar.transform.parent = transform.root;
		healthBar.transform.localEulerAngles = new Vector3 (0, 0, 0);
		healthBar.transform.localScale = new Vector3 (stats.health / 200, 0.04f, 1);
		healthBar.renderer.material.shader = Shader.Find ("GUI/Text Shader");
		healthBar.renderer.enabled = false;
	}

	void CreateStaminaBar ()
	{
		staminaBar = GameObject.CreatePrimitive (PrimitiveType.Cube);
		Destroy (staminaBar.collider);
		staminaBar.name = "staminaBar";
		staminaBar.transform.parent = transform.root;
		staminaBar.transform.localEulerAngles = new Vector3 (0, 0, 0);
		staminaBar.transform.localScale = new Vector3 (stats.stamina / 200, 0.04f, 1);
		staminaBar.renderer.material.shader = Shader.Find ("GUI/Text Shader");
		staminaBar.renderer.enabled = false;
	}

	void CheckStatusBars ()
	{
		// While the timer runs, both bars stay shown at alpha 0.5 and the timer counts down by
		// frame time; after that, every frame fades them.
		if (statusBarDisplayTimer > 0) {
			statusBarDisplayTimer -= Time.deltaTime;
			
			UpdateHealthBar (false);
			UpdateStaminaBar (false);
			
		} else {
			UpdateHealthBar (true);
			UpdateStaminaBar (true);
		}
	}

	void UpdateHealthBar (bool fadeOut)
	{
		healthBar.transform.position = player.part ["head"].renderer.bounds.center + new Vector3 (0, 0.5f, 0);
		healthBar.transform.rotation = Camera.main.transform.rotation;

		// The width is health/200, so 100 health gives 0.5, and negative health is clamped to 0;
		// the height here is 0.05, while creation used 0.04.
		Vector3 size = new Vector3 (stats.health / 200, 0.05f, 1);

		if (size.x < 0) {
			size.x = 0;
		}

		float alpha = healthBar.renderer.material.color.a;

		if (fadeOut) {
			// Fading subtracts half the frame time from the current alpha, so from 0.5 it reaches
			// 0 in about 1 s, and then the renderer is disabled.
			alpha -= Time.deltaTime / 2;

			if (alpha <= 0)
			{
				alpha = 0;
				healthBar.renderer.enabled = false;
			}
		} else {
			alpha = 0.5f;
			healthBar.renderer.enabled = true;
		}

		healthBar.transform.localScale = size;
		// The colour runs from green at 100 health to red at 0, so 50 health gives (0.5, 0.5, 0).
		healthBar.renderer.material.color = new Color (1 - stats.health / 100, stats.health / 100, 0, alpha);
	}

	void UpdateStaminaBar (bool fadeOut)
	{
		// The bar sits 0.44 above the head's centre, just below the health bar at 0.5.
		staminaBar.transform.position = player.part ["head"].renderer.bounds.center + new Vector3 (0, 0.44f, 0);
		staminaBar.transform.rotation = Camera.main.transform.rotation;

		Vector3 size = new Vector3 (stats.stamina / 200, 0.05f, 1);

		if (size.x < 0) {
			size.x = 0;
		}

		float alpha = staminaBar.renderer.material.color.a;

		if (fadeOut) {
			alpha -= Time.deltaTime / 2;

			if (alpha <= 0)
			{
				alpha = 0;
				staminaBar.renderer.enabled = false;
			}
		} else {
			alpha = 0.5f;
			staminaBar.renderer.enabled = true;
		}

		staminaBar.transform.localScale = size;
		// The stamina bar's blue channel follows stamina.
		staminaBar.renderer.material.color = new Color (0, 0, stats.stamina / 100, alpha);
	}
}
