/*
 * Scrolls _MainTex by elapsed time times each speed. With random set, each speed is first replaced
 * by a value between its negative and itself.
 */
using UnityEngine;

public class ScrollUVs : MonoBehaviour {
	
	public float scrollSpeedX;
	public float scrollSpeedY;
	public bool random;
	void Start(){
		if(random){
			scrollSpeedX = Random.Range(-scrollSpeedX, scrollSpeedX);
			scrollSpeedY = Random.Range(-scrollSpeedY, scrollSpeedY);
		}
	}
	void Update () {
		float x = Time.time*scrollSpeedX;
		float y = Time.time*scrollSpeedY;
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(x, y));
	}
}
