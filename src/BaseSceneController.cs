using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every scene controller. Initialize runs from Start and is overridden by each scene;
/// scene changes go through SceneLoader so the history stays in step.
/// </summary>
public class BaseSceneController : MonoBehaviour
{
    public Profile profile => Profile.Get();
    public Data data;

    void Start()
    {
        // The scene starts dark and a FadeController in it clears the screen.
        FadeController fade = FindObjectOfType<FadeController>();
        if (fade != null)
        {
            fade.FadeIn(0.5f);
        }
        Initialize();
    }

    public virtual void Initialize()
    {
        data = Data.Get();
    }

    /// <summary>
    /// Loads the scene after the delay; a FadeController in the scene fades to black meanwhile.
    /// </summary>
    public void GoToScene(string scene, float delay = 0.5f)
    {
        StartCoroutine(LoadRoutine(delay, () => SceneLoader.Get().LoadScene(scene)));
    }

    public void GoBack(float delay = 0.5f)
    {
        StartCoroutine(LoadRoutine(delay, () => SceneLoader.Get().LoadLastScene()));
    }

    private IEnumerator LoadRoutine(float delay, System.Action load)
    {
        FadeController fade = FindObjectOfType<FadeController>();
        if (fade != null && delay > 0)
        {
            fade.FadeToBlack(delay);
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        load();
    }
}
