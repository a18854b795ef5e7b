/*
 * Marker data read by Map. UpdateMapIcon copies the target's x and z and keeps the marker's own
 * height, and Map writes viewPos each frame.
 */
using UnityEngine;

public class MapIcon : MonoBehaviour {

	public int iconType;
	
	[HideInInspector]public Vector3 viewPos;
	
	public Transform target;
	
		
	public Color color = Color.white;
		
	public bool missionIcon;

	public bool policeIcon;
	public bool stopPolice;

	public void UpdateMapIcon() {
		if(target != null) {
			transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
		}
	}
	
	public Color GetColor() {
		return color;
	}
	
	public void SetColor(Color c) {
		color = c;
	}
	
	/// <summary>
	/// Only the alpha changes, so SetVisible brings back the same RGB colour.
	/// </summary>
	public void SetInvisible(){
		color.a=0f;
	}
	
	public void SetVisible(){
		color.a=1f;
	}
}
