using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Fades its screen image in over fadeTime, then loads the scene.
/// </summary>
public class FadeManager : MonoBehaviour {

	public static FadeManager instance;

	public Image screen;
	public float fadeTime = 0.5f;

	void Awake () {
		instance = this;
	}

	public IEnumerator FadeIn(string scene, float delay) {
		yield return new WaitForSeconds(delay);
		for(float t = 0f; t < fadeTime; t += Time.deltaTime) {
			screen.color = new Color(screen.color.r, screen.color.g, screen.color.b, t / fadeTime);
			yield return null;
		}
		// The loop stops before t reaches fadeTime, so its last alpha is below 1. This line sets
		// it full before loading.
		screen.color = new Color(screen.color.r, screen.color.g, screen.color.b, 1f);
		SceneManager.LoadScene(scene);
	}
}
