using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance;

	public AudioSource boughtSound;

	void Awake () {
		// The last SoundManager to wake is the one instance points at.
		instance = this;
	}

	public void PlayBoughtSound() {
		boughtSound.Play();
	}

	public void PlayCarExplosionSound(AudioSource explosionSound) {
		explosionSound.Play();
	}
}
