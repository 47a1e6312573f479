/*
 * Caps the frame rate and loads scenes by name, first restoring the time scale that Morre sets to
 * zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIScript : MonoBehaviour
{
    void Awake()
    {
    	Application.targetFrameRate = 60;
    }

    public void Carrega(string cena)
    {
    	Time.timeScale = 1;
    	SceneManager.LoadScene(cena);
    }
}
