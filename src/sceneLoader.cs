using UnityEngine;
using UnityEngine.SceneManagement;

public class sceneLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void loadScene()
    {
        // The scene named "examen" must be in the build settings for this to load.
        SceneManager.LoadSceneAsync("examen");

    }
    public void quitGame()
    {
        // Has no effect inside the editor.
        Application.Quit();
    }
}
