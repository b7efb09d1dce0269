using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : MonoBehaviour
{
    // The build index of the scene to load, set in the inspector.
    public int nextScene = 1;

    public void PerformTransition()
    {
        SceneManager.LoadScene(nextScene);
    }
}
