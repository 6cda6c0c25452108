using UnityEngine;
using System;

/// <summary>
/// Fades the screen's overlay colour in or out on game time, then runs the caller's action once. One fade
/// runs at a time, on an object made on first use in each scene; a new fade replaces the one under way.
/// </summary>
public class CameraFade : MonoBehaviour
{
	private static CameraFade fade;
	
	public Color color;
	private bool fadeIn;
	private float duration;
	private float delay;
	private float timer;
	private Action onFadeFinish;
	
	public static void StartAlphaFade(Color newColor, bool isFadeIn, float fadeDuration, float fadeDelay)
	{
		StartAlphaFade(newColor, isFadeIn, fadeDuration, fadeDelay, null);
	}
	
	public static void StartAlphaFade(Color newColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action onFinish)
	{
		if (fade == null) {
			fade = new GameObject("CameraFade").AddComponent<CameraFade>();
		}
		
		fade.fadeIn = isFadeIn;
		fade.duration = fadeDuration;
		fade.delay = fadeDelay;
		fade.timer = 0;
		fade.onFadeFinish = onFinish;
		fade.color = newColor;
		fade.SetAlpha();
		fade.enabled = true;
	}
	
	void Update()
	{
		if (delay > 0) {
			delay -= Time.deltaTime;
			return;
		}
		
		timer += Time.deltaTime;
		SetAlpha();
		
		if (timer >= duration) {
			// The fade is over: it stops before its action, which may start the next fade.
			enabled = false;
			if (onFadeFinish != null) {
				onFadeFinish();
			}
		}
	}
	
	void SetAlpha()
	{
		float progress = duration > 0 ? Mathf.Clamp(timer / duration, 0, 1) : 1;
		color.a = fadeIn ? 1 - progress : progress;
	}
}
