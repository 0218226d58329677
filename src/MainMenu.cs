/*
 * Button handlers: Play loads IntroScene asynchronously, and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MainMenu : MonoBehaviour
{
    public void Play()
    {
        SceneManager.LoadSceneAsync("IntroScene");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
