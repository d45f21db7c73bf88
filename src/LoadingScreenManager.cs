/*
 * Loads a scene behind a loading screen. LoadScene stores the target index and opens the loading
 * scene, whose Start runs LoadAsync. The coroutine fades the overlay to clear and loads
 * asynchronously while filling the progress bar. It then fades the overlay back to opaque and
 * either activates the loaded scene or, in additive mode, unloads the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
  [Header("Loading Visuals")]
  public Image progressBar;
  public Image fadeOverlay;

  [Header("Loading Settings")]
  public LoadSceneMode loadSceneMode = LoadSceneMode.Single;
  public ThreadPriority loadThreadPriority;

  [Header("Other")]
  public AudioListener audioListener;

  AsyncOperation operation;
  Scene currentScene;

  [Header("Timing Settings")]
  public float waitOnLoadEnd = 0.25f;
  public float fadeDuration = 0.25f;


  public static int sceneToLoad = -1;
  /// <summary>
  /// LoadScene opens this build index; the LoadingScreenManager in that scene picks up sceneToLoad.
  /// </summary>
  static int loadingSceneIndex = 5;

  public static void LoadScene(int levelNum)
  {
    Application.backgroundLoadingPriority = ThreadPriority.High;
    LoadingScreenManager.sceneToLoad = levelNum;
    UnityEngine.SceneManagement.SceneManager.LoadScene(loadingSceneIndex);
  }

  void Start()
  {
    // WaitForSeconds below uses scaled time, so a zero time scale left by the previous scene would
    // stall the coroutine.
    Time.timeScale = 1.0f;
    // No target was set through LoadScene, so nothing loads.
    if (sceneToLoad < 0)
      return;

    fadeOverlay.gameObject.SetActive(true);

    currentScene = SceneManager.GetActiveScene();

    StartCoroutine(LoadAsync(sceneToLoad));
  }

  System.Collections.IEnumerator LoadAsync(int levelNum)
  {
    ShowLoadingVisuals();

    yield return null;

    FadeIn();

    StartOperation(levelNum);

    float lastProgress = 0f;
    while (!DoneLoading())
    {
      yield return null;

      if (Mathf.Approximately(operation.progress, lastProgress) == false)
      {
        progressBar.fillAmount = operation.progress;
        lastProgress = operation.progress;
      }
    }

    if (loadSceneMode == LoadSceneMode.Additive)
    {
      // The loaded scene is added alongside this one, so this scene's listener is switched off.
      audioListener.enabled = false;
    }

    ShowCompletionVisuals();

    yield return new WaitForSeconds(waitOnLoadEnd);
    FadeOut();
    yield return new WaitForSeconds(fadeDuration);

    if (loadSceneMode == LoadSceneMode.Additive)
    {
      SceneManager.UnloadScene(currentScene.name);
    }
    else
    {
      operation.allowSceneActivation = true;
    }
  }

  void StartOperation(int levelNum)
  {
    Application.backgroundLoadingPriority = loadThreadPriority;
    operation = SceneManager.LoadSceneAsync(levelNum, loadSceneMode);
    if (loadSceneMode == LoadSceneMode.Single)
    {
      // Holds the finished load back until after the fade-out; Unity then reports progress 0.9,
      // which DoneLoading treats as done.
      operation.allowSceneActivation = false;
    }
  }

  bool DoneLoading()
  {
    return (loadSceneMode == LoadSceneMode.Additive && operation.isDone) || (loadSceneMode == LoadSceneMode.Single && operation.progress >= 0.9f);
  }

  void FadeIn()
  {
    fadeOverlay.CrossFadeAlpha(0f, fadeDuration, true);
  }

  void FadeOut()
  {
    fadeOverlay.CrossFadeAlpha(1f, fadeDuration, true);
  }

  void ShowLoadingVisuals()
  {
    progressBar.fillAmount = 0f;
  }

  void ShowCompletionVisuals()
  {
    progressBar.fillAmount = 1f;
  }
}
