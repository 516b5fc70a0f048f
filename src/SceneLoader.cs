/*
 * Switches scenes by build index in response to named events, showing a loading screen whose
 * slider follows the asynchronous load. The completeTutorial event reuses the main-scene handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public GameObject loadingScreen;
    public Slider loadSlider;

    void Start(){
        EventManager.StartListening("goPandaScene", goPandaScene);
		EventManager.StartListening("goMainScene", goMainScene);
		EventManager.StartListening("goShopScene", goShopScene);
		EventManager.StartListening("goGachaScene", goGachaScene);
		EventManager.StartListening("goDressScene", goDressScene);
        EventManager.StartListening("completeTutorial", goMainScene);
    }

    private void goPandaScene(){
         StartCoroutine(LoadAsynchronously(5));
    }
    private void goMainScene(){
         StartCoroutine(LoadAsynchronously(1));
    }

    private void goShopScene(){
         StartCoroutine(LoadAsynchronously(4));
    }

	 private void goGachaScene(){
         StartCoroutine(LoadAsynchronously(3));
    }

	 private void goDressScene(){
         StartCoroutine(LoadAsynchronously(2));
    }

    /// <summary>
    /// The load starts before the screen is shown, and the coroutine yields once per frame until
    /// the operation reports done.
    /// </summary>
    IEnumerator LoadAsynchronously(int index)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(index);

        loadingScreen.SetActive(true);

        while (!operation.isDone)
        {
            // Unity holds progress near 0.9 until activation, so dividing by 0.9 fills the slider
            // at that point; for example, 0.45 becomes 0.5.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            loadSlider.value = progress;

            Debug.Log(progress);

            yield return null;
        }   
    }
}
