using UnityEngine;
using System.Collections;

/// <summary>
/// A rocket. Its collider starts disabled so that it clears the helicopter that fires it.
/// </summary>
public class Projectile : MonoBehaviour {

	public GameObject afterBurner;
	public float colliderDelay = 0.1f;
	public float lifeTime = 5f;

	public IEnumerator EnableCollider() {
		yield return new WaitForSeconds(colliderDelay);
		GetComponent<Collider>().enabled = true;
	}

	public IEnumerator DestroyAfterSeconds() {
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}
}
