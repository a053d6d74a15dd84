/*
 * Keeps only the LevelLoader-tagged object whose loader reports the largest getAddedTime, destroys
 * the others, and loads that loader's stored level name in the background; Escape returns to the
 * level selector.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {
	
	public LoadScene() {}
	
	void Start () {
		
		GameObject [] allLoaders = GameObject.FindGameObjectsWithTag("LevelLoader");
		GameObject selectedLoader = null;
		
		foreach(GameObject go in allLoaders) {
			SceneLoaderEngine sle = (SceneLoaderEngine) go.GetComponent(typeof(SceneLoaderEngine));
			if(selectedLoader == null) {
				selectedLoader = go;
			} else if(sle.getAddedTime() > ((SceneLoaderEngine) selectedLoader.GetComponent(typeof(SceneLoaderEngine))).getAddedTime()) {
				// The comparison is strictly greater, so on a tie the object found earlier stays
				// selected.
				selectedLoader = go;
			}
		}
		
		foreach(GameObject go in allLoaders) {
			if(go != selectedLoader) {
				Object.Destroy(go); 
			}
		}
		
		SceneLoaderEngine loader = (SceneLoaderEngine) selectedLoader.GetComponent(typeof(SceneLoaderEngine));
		Application.LoadLevelAsync(loader.getLevelNameToLoad());
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("menu_level_selector");			
		}
	}
}
