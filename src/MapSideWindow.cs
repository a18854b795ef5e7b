/*
 * Slides a panel horizontally between min and max, either by a one-finger drag or by the AutoOpen
 * and AutoClose coroutines.
 */
using UnityEngine;
using System.Collections;


public class MapSideWindow : MonoBehaviour {
	
	public float min;
	public float max;
	public float current;
	public RectTransform myParent;
	private Touch myTouch;
	public float moveSpeed;
	float start;
	float end;
	
	/// <summary>
	/// Only acts while exactly one finger is down, and keeps current within min and max.
	/// </summary>
	public void Dragging(){
		if (Input.touchCount == 1)
		{
			myTouch = Input.GetTouch(0);
			// previousX is the previous touch x, so this adds the frame's deltaPosition.x to
			// current, within min..max.
			float previousX = myTouch.position.x - myTouch.deltaPosition.x;
			current = Mathf.Clamp (current - (previousX - myTouch.position.x), min, max);
			myParent.anchoredPosition = new Vector2(Mathf.Clamp(current, min, max), 0f);
		}
	}
	
	/// <summary>
	/// Saves the panel's x position as the drag start, for endDrag to compare.
	/// </summary>
	public void startDrag(){
		current = myParent.anchoredPosition.x;
		start = current;
	}
	
	/// <summary>
	/// Multiplying the movement by 999 makes almost any drag snap. +2 gives 1998, clamped to max
	/// unless max is larger, and a leftward drag clamps to min.
	/// </summary>
	public void endDrag(){
		end = current;
		myParent.anchoredPosition = new Vector2(Mathf.Clamp((end-start)*999f, min, max), 0f);
	}

    public void AutoOpen(){
        if(gameObject.activeInHierarchy)
            StartCoroutine("doOpen");
    }
    public void AutoClose(){
        if(gameObject.activeInHierarchy)
            StartCoroutine("doClose");
    }
    /// <summary>
    /// Moves moveSpeed*deltaTime per frame until x reaches max. doClose does the same toward min.
    /// </summary>
    IEnumerator doOpen()
    {
        while(myParent.anchoredPosition.x < max)
        {
            float newX = myParent.anchoredPosition.x + moveSpeed * Time.deltaTime;
            myParent.anchoredPosition = new Vector2(Mathf.Clamp(newX, min, max), 0f);
            yield return 1;
        }
    }

    IEnumerator doClose()
    {
        while (myParent.anchoredPosition.x > min)
        {
            float newX = myParent.anchoredPosition.x - moveSpeed * Time.deltaTime;
            myParent.anchoredPosition = new Vector2(Mathf.Clamp(newX, min, max), 0f);
            yield return 1;
        }
    }
}
