/*
 * Runs the minimap camera, a child named "Camera". It follows the target's x and z at height 0 and
 * turns to match the target's heading. For targets not tagged "Player" it zooms the orthographic
 * size with the target's speed. It then places each MapIcon in viewport space centred on 0,
 * pulling off-screen icons to the border.
 */
using UnityEngine;
using System.Collections.Generic;

public class Map : MonoBehaviour {

	[HideInInspector]public Transform cam;

	private Camera mapCamera;
	public Transform target;

	public float camSizeMin=110;
	public float camSizeMax=190; 
	
	public float camSizeMaxSpeed=25f;
	
	private Vector3 lastPosition;
	
	private float camSizeRange;

	public float minSpeedToScaleCam = 5f;
	public float camSizeMinSpeed;
	private float camSizeSpeedRange;
	
	public List<Sprite> mapIconSprites; 
	
	public List<MapIcon> icons;

	void Start () {
		foreach(Transform child in transform) {
			if(child.name == "Camera") {
				cam = child;
			}
		} 
		
		mapCamera = cam.GetComponent<Camera>();
		
		mapCamera.orthographicSize=camSizeMin;
		// The two ranges are computed once, so changing the size or speed limits after Start has
		// no effect.
		camSizeRange=camSizeMax-camSizeMin;
		
		camSizeSpeedRange=camSizeMaxSpeed-camSizeMinSpeed;
		
		lastPosition = target.position;
	}

	void Update () {
		if(target != null) {
			
			if(target.tag!="Player"){
				float targetCamSizeSpeed = ((target.position - lastPosition).magnitude / Time.deltaTime);
				
				targetCamSizeSpeed-=minSpeedToScaleCam;
				targetCamSizeSpeed=Mathf.Max(targetCamSizeSpeed, 0f);
				
				// Example with min 110, max 190, speed range 0 to 25 and minSpeedToScaleCam 5: a
				// target moving 15 units/s gives (15-5)*80/25+110 = 142, which the size eases
				// toward.
				mapCamera.orthographicSize=Mathf.Lerp(mapCamera.orthographicSize,(targetCamSizeSpeed)*(camSizeRange/camSizeSpeedRange)+camSizeMin,10f*Time.deltaTime);
				
				lastPosition=target.position;
			}
			
			cam.position = new Vector3(target.position.x, 0, target.position.z);
			cam.eulerAngles = new Vector3(cam.eulerAngles.x,target.eulerAngles.y, cam.eulerAngles.z);
			
			for(int i = 0; i < icons.Count; i++) {
				
				icons[i].UpdateMapIcon();
				
				// Projects each icon at the camera's own height, then shifts the result so the
				// screen centre is (0, 0) and the edges are at ±0.5.
				icons[i].viewPos = mapCamera.WorldToViewportPoint(new Vector3(icons[i].transform.position.x, mapCamera.transform.position.y, icons[i].transform.position.z));
				icons[i].viewPos.x = icons[i].viewPos.x - 0.5f;
				icons[i].viewPos.y = icons[i].viewPos.y - 0.5f;
				
				// Scales off-screen icons by their larger axis so they sit on the square border in
				// the same direction. (1.0, 0.25) becomes (0.5, 0.125).
				if(Mathf.Abs(icons[i].viewPos.x) > 0.5f || Mathf.Abs(icons[i].viewPos.y) > 0.5f) {
					if(Mathf.Abs(icons[i].viewPos.x) > Mathf.Abs(icons[i].viewPos.y)) {
						float scale = 0.5f / Mathf.Abs(icons[i].viewPos.x);
						icons[i].viewPos = icons[i].viewPos * scale;
					}
					else {
						float scale = 0.5f /Mathf.Abs(icons[i].viewPos.y);
						icons[i].viewPos = icons[i].viewPos * scale;
					}
					
				}
			}
		}
	}
	
	public void SetNewTarget(Transform _target) {
		target = _target;
		lastPosition = target.position;
	}
}
