using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps MainScripts alive across scene loads, leaves the splash for the main menu and changes
/// screens through the loading screen.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        SceneManager.LoadScene(1);
    }

    public void ChangeScreen(int index)
    {
        LoadingScreenManager.LoadScene(index);
    }
}
