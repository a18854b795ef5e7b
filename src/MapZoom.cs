using UnityEngine;

public class MapZoom : MonoBehaviour {
	
	
	private float maxScale = 1f;
	private float minScale = 0.25f;
	
	private float currentScale;
	private float nextScale;
	private float zoomStep = 0.25f;
	
	public RectTransform MyRect;
	
	private float lerpRate = 2f;
	
	/// <summary>
	/// A ZoomState of 0 zooms in and any other value zooms out. Each call moves only deltaTime*2 of
	/// one 0.25 step, so calling it every frame gives a smooth zoom: at 60 fps, a scale of 0.5
	/// grows by about 0.008 per call. The scale stays between minScale and maxScale.
	/// </summary>
	public void Zoom(float ZoomState){
		currentScale = MyRect.localScale.x;
		if(ZoomState == 0){
			//Zoom me in
			nextScale = Mathf.Min(currentScale + zoomStep, maxScale);
			MyRect.localScale = Vector3.Lerp(MyRect.localScale, new Vector3(nextScale, nextScale, 1), Time.deltaTime*lerpRate);
		}else{
			//Zoom me out
			nextScale = Mathf.Max(currentScale - zoomStep, minScale);
			MyRect.localScale = Vector3.Lerp(MyRect.localScale, new Vector3(nextScale, nextScale, 1), Time.deltaTime*lerpRate);
		}
	}
	
}
