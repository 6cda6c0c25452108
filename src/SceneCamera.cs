/*
 * Makes the camera follow the players each physics step. It re-finds objects tagged Player and
 * averages the chests of those whose mob flag is off. It scales the offset by how spread out they
 * are, then smooth-damps both the camera and a look-at point toward that centre. The look-at point
 * is a kinematic trigger object created in Start, which the camera moves and then faces. The same
 * step also fades and reloads this level on the restart button, or loads "Menu" on Escape.
 */
using UnityEngine;

public class SceneCamera : MonoBehaviour
{
	public GameObject[] players;
	public Player[] player;
	
	public Vector3 offset;
	public Vector3 currentOffset;
	public Vector3 targetPosition;
	
	public float zoom;
	public float smoothTime = 1f;
	private Vector3 lookAtPosition;
	private Vector3 lastLookAtPosition;
	private Vector3 targetCameraPosition;
	private Vector3 cameraPosition;
	private Vector3 lastOffset;
	private GameObject cameraTarget;
	
	public bool rotateCam;
	private Vector3 lookAtVelocity = Vector3.zero;
	private Vector3 cameraVelocity = Vector3.zero;
	
	private void Start()
	{
		lastOffset = offset;
		
		cameraTarget = new GameObject();
		cameraTarget.tag = "Camera Target";
		cameraTarget.name = "Camera Target";
		SphereCollider col = cameraTarget.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = 0.1f;
		cameraTarget.AddComponent<Rigidbody>();
		cameraTarget.rigidbody.isKinematic = true;
	}
	
	private void FixedUpdate()
	{
		if(cInput.GetButtonDown("Restart Level")){
			CameraFade.StartAlphaFade(Color.black, false, 1f, 0, () => { Application.LoadLevel(Application.loadedLevel); } );
		}
		if(Input.GetKey(KeyCode.Escape)){
			CameraFade.StartAlphaFade(Color.black, false, 1f, 0, () => { Application.LoadLevel("Menu"); } );
		}
		
		FindPlayers();
		UpdatePosition();
	}
	
	private void UpdatePosition()
	{	
		if(player.Length > 0 && players.Length > 0){			
			// A t of deltaTime/2 moves the offset only a small fraction toward its target each
			// step, about 1% with a 0.02 s step.
			currentOffset = Vector3.Lerp(lastOffset, offset, Time.deltaTime / 2f);
			
			targetPosition = Vector3.zero; int p = 0;
			for(int i = 0; i < player.Length; i++){
				if(!player[i].mob){
					targetPosition += player[i].part["chest"].position; p++;
				}
			}
			// With every player flagged mob, nothing moves, and the last look-at point and offset
			// are kept.
			if(p > 0){
				targetPosition /= p;
				GetPlayerDistance();
			
				targetCameraPosition = targetPosition + (currentOffset * zoom);
			
				lookAtPosition = Vector3.SmoothDamp(lastLookAtPosition, targetPosition, ref lookAtVelocity, smoothTime);
				cameraPosition = Vector3.SmoothDamp(transform.position, targetCameraPosition, ref cameraVelocity, smoothTime);
				
				if(!rotateCam){
					transform.position = cameraPosition;
				}else{
					// In rotate mode the camera orbits the look-at point at 6 degrees per second
					// and takes only the damped height.
					transform.RotateAround(lookAtPosition, Vector3.up, 6f * Time.deltaTime);
					Vector3 cameraPos = new Vector3(transform.position.x, cameraPosition.y, transform.position.z);
					transform.position = cameraPos;
				}
			
				cameraTarget.rigidbody.MovePosition(lookAtPosition);
				transform.LookAt(cameraTarget.transform.position);
			
				// Next step's SmoothDamp and Lerp start from these values.
				lastLookAtPosition = lookAtPosition;
				lastOffset = currentOffset;
			}
		}
	}
	
	private void FindPlayers()
	{
		players = GameObject.FindGameObjectsWithTag("Player");
		
		if(players.Length > 0){
			// Arrays are rebuilt every step, so players added or removed are picked up. When none
			// are found, the old Player array is kept.
			player = new Player[players.Length];
			for(int i = 0; i < players.Length; i++){ player[i] = players[i].GetComponent<Player>(); }
		}
	}
	
	private void GetPlayerDistance()
	{
		float distance = 0;
		
		if(players.Length > 1){
			for(int p = 0; p < players.Length; p++){
				if(!player[p].mob){
					float d = Vector3.Distance(player[p].part["chest"].position, targetPosition);
					if(d > distance){
						// Zoom ends as the farthest non-mob chest's distance over 6: a distance of
						// 9 gives 1.5, and anything under 3 clamps to 0.5.
						zoom = d / 6; if(zoom < 0.5f){ zoom = 0.5f; }
						distance = d;
					}
				}
			}
		}else{
			zoom = 0.5f;
		}
	}
}
