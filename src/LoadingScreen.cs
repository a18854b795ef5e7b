/*
 * Holds two Image references. Its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {

    public Image HoodScreen;
    public Image RichScreen;
    
	void Start () {
	
	}
	
	void Update () {
	
	}
}
