/*
 * Keeps a scene history stack, newest entry at index 0, in a singleton that Get creates on first
 * use. LoadScene pushes the active scene if it is not already on top, then pushes the target and
 * loads it. LoadLastScene pops the top and loads the new top. GetLastScene reads the entry below
 * the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

	public static SceneLoader instance = null;

    public List<string> scenes = new List<string> ();

	static public SceneLoader Get() {

		if (instance == null) {
			// Create the instance.
			GameObject root = new GameObject ();
			root.name = "SceneLoaderGhost";
			root.AddComponent<SceneLoader>();
			instance = root.GetComponent<SceneLoader> ();
		}

		return instance;
	}

	void Start() {
		// DontDestroyOnLoad keeps the object, and its history, alive across scene loads.
		DontDestroyOnLoad (this);
	}

    public void LoadScene(string scene) {
        // From Menu with an empty list, LoadScene("Game") gives [Game, Menu]; LoadLastScene then
        // gives [Menu] and loads Menu.
        if (scenes.Count == 0 || (scenes.Count > 0 && SceneManager.GetActiveScene ().name != scenes [0]))
        {
            scenes.Insert (0, SceneManager.GetActiveScene ().name);
        }

        scenes.Insert (0, scene);

        SceneManager.LoadScene(scene);
    }

    public void LoadLastScene() {
        if (scenes.Count > 1)
        {
            scenes.RemoveAt (0);
            SceneManager.LoadScene(scenes[0]);
        }
        else
        {
            Debug.LogError ("No last scene to load");
        }
    }

    public void LoadCurrentScene() {
        if (scenes.Count > 0)
        {
            SceneManager.LoadScene(scenes[0]);
        }
        else
        {
            Debug.LogError ("No current scene to load");
        }
    }

    public string GetCurrentScene() {
        return SceneManager.GetActiveScene().name;
    }

    public string GetLastScene()
    {
        if (scenes.Count > 1)
        {
            return scenes[1];
        }

        return SceneManager.GetActiveScene().name;
    }
}
