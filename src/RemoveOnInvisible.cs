using UnityEngine;

public class RemoveOnInvisible : MonoBehaviour {

	void OnBecameInvisible () {
		// Removes the whole GameObject, not just this component.
		Destroy(gameObject);
	}
}
