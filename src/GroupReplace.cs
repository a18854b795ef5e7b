using UnityEngine;

public class GroupReplace : MonoBehaviour {

	public string replaceTagOld;
	public string replaceTagOldBase;
	
	public GameObject replacePrefabNew;
	
	public bool replaceAll;
	public bool replaceAllConfirm;
	
	/// <summary>
	/// Editor tool run from OnDrawGizmos. Ticking both replaceAll and replaceAllConfirm runs one
	/// pass, and clearing both flags stops it repeating on the next redraw.
	/// </summary>
	void OnDrawGizmos () {
		if(replaceAll && replaceAllConfirm) {
			GameObject[] replaceObject = GameObject.FindGameObjectsWithTag(replaceTagOld);
			
			foreach(GameObject childObject in replaceObject) {
				childObject.SetActive(false);
			}
			
			GameObject[] replaceObjectBase = GameObject.FindGameObjectsWithTag(replaceTagOldBase);
			
			foreach(GameObject childObject in replaceObjectBase) {
				// Each base is turned by +90 on x plus a random y so the spawned prefab copies
				// that rotation. The base then gets its own rotation back.
				Quaternion baseRotation = childObject.transform.rotation;
				float randomRotation = Random.Range(0f, 360f);
				childObject.transform.eulerAngles = new Vector3(childObject.transform.eulerAngles.x + 90f, childObject.transform.eulerAngles.y + randomRotation, childObject.transform.eulerAngles.z);
				Instantiate(replacePrefabNew, childObject.transform.position, childObject.transform.rotation);
				childObject.transform.rotation = baseRotation;
			}

			replaceAll = false;
			replaceAllConfirm = false;
		}
	}
}
