using UnityEngine;

/* This script applies a random colour and light intensity to the lightObject in order to give the
 * illusion of a disk or screen with lots of small lights. It is possible to alter the numbers below to alter the 
 * ranges and minimums/maximums*/
public class LightFlicker : MonoBehaviour
{
    public GameObject[] lightObject;
    public Light[] lightEmitter;

    void Start()
    {
    }

    void Update()
    {
        if (lightObject != null)
        {
            // lightEmitter is read with the same index, so it must be at least as long as
            // lightObject.
            for (int i = 0; i < lightObject.Length; i++)
            {
                float randomBright = Random.Range(0.0f, 1.0f);
                // RGB is kept and only alpha is randomised.
                Color finalColor = new Color(lightObject[i].renderer.material.color.r, lightObject[i].renderer.material.color.g, lightObject[i].renderer.material.color.b, randomBright);
                lightObject[i].renderer.material.color = finalColor;
                // Intensity follows the same random value, e.g. alpha 0.5 gives intensity 4.
                lightEmitter[i].intensity = randomBright * 8.0f;
            }
        }
    }
}
