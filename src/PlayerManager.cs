using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public static PlayerManager instance;

	public float reloadDelay = 2f;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Reloads the current scene through FadeManager after reloadDelay.
	/// </summary>
	public void ReloadScene() {
		StartCoroutine(FadeManager.instance.FadeIn(Application.loadedLevelName, reloadDelay));
	}
}
