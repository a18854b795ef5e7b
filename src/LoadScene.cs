/*
 * Picks a scene name and fades into it through FadeManager, saving the current scene as
 * "LastLoadedScene". From the Garage scene it goes back to the saved scene. Otherwise it uses the
 * inspector name, then "LevelToLoad", then "Rich_Area".
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {

	
	public string sceneToLoad;

	public void LoadNewScene() {

        if(PlayerPrefs.HasKey("LastLoadedScene") && Application.loadedLevelName == "Garage")
          sceneToLoad = PlayerPrefs.GetString("LastLoadedScene");

        // Written after the read above, so leaving the Garage scene still sees the scene visited
        // before it.
        PlayerPrefs.SetString("LastLoadedScene", Application.loadedLevelName);

		if(!string.IsNullOrEmpty(sceneToLoad)) {
			StartCoroutine(FadeManager.instance.FadeIn(sceneToLoad, 0f));
		}
		else if(PlayerPrefs.HasKey("LevelToLoad") && string.IsNullOrEmpty(sceneToLoad)){
			  sceneToLoad = PlayerPrefs.GetString("LevelToLoad");
				StartCoroutine(FadeManager.instance.FadeIn(sceneToLoad, 0f));
		}else{
				sceneToLoad="Rich_Area";
				StartCoroutine(FadeManager.instance.FadeIn(sceneToLoad, 0f));
		}
	}
}
