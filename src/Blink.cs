/*
 * Animates eyelids by scaling this object's local Y by eye. The eye closes toward 0.1 during the
 * last 0.2 s of a random countdown, and stays closing while the root Player is dead or stunned.
 */
using UnityEngine;

public class Blink : MonoBehaviour
{
	private Player player;
	private float stateTimer = 0;
	public float eye = 1;

	// Use this for initialization
	void Start ()
	{
		player = transform.root.GetComponent<Player>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (player.state != Player.State.Dead && player.state != Player.State.Stunned)
		{
			stateTimer -= Time.deltaTime;
			
			if (stateTimer < 0)
			{
				// A new gap of 0.5 to 10 s starts after each blink. At 4 units per second, the 0.2
				// s window only takes a fully open eye down to about 0.2.
				stateTimer = Random.Range(0.5f, 10);
			}
			
			if (stateTimer <= 0.2f)
			{
				eye -= Time.deltaTime * 4;
				if (eye < 0.1f)
				{
					eye = 0.1f;
				}
			}
			else
			{
				eye += Time.deltaTime * 4;
				if (eye > 1)
				{
					eye = 1;
				}
			}
		}
		else
		{
			eye -= Time.deltaTime * 4;
			if (eye < 0.1f)
			{
				eye = 0.1f;
			}
		}
		
		transform.localScale = new Vector3(1, eye, 1);
	}
}
