/*
 * Exposes a public method that loads the named scene through SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Utils : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		
	}

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
