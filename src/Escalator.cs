using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it changes nothing.
/// </summary>
public class Escalator : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
