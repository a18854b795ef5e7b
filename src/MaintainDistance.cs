/*
 * Each frame, if this object is farther than distanceThreshold from parentTransform, it moves
 * halfway toward it, so 10 units away becomes 5.
 */
using UnityEngine;

public class MaintainDistance : MonoBehaviour {
	
	public Transform parentTransform;
	
	public float distanceThreshold;
	
	void Update () {
		float distance = Vector3.Distance (parentTransform.position, transform.position);
		
		if(distance > distanceThreshold){
			transform.position = (transform.position + parentTransform.position) * 0.5f;
		}
		
	}
}
