/*
 * Invokes OnTrigger whenever a collider tagged "Car" enters this trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class GenericTriggerEvent : MonoBehaviour {
    public UnityEvent OnTrigger;

	void OnTriggerEnter(Collider c) {
		if(c.tag == "Car" && OnTrigger != null) {
            OnTrigger.Invoke();
		}
	}
}
