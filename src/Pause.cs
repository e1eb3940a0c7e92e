/*
 * Pauses and resumes by setting the time scale. Restart and garage reset it to 1 before loading,
 * because the time scale is not reset when a new scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour {
    public string garageName;
    public void OnBtnPause()
    {
        Time.timeScale = 0f;
    }

    public void OnBtnContinue()
    {
        Time.timeScale = 1f;
    }

    public void OnBtnRestart()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void OnBtnGarage()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(garageName);
    }
}
