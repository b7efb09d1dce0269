using UnityEngine;

public class MenuScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Menu Scene");
    }

    public void PlayButtonClick ()
    {
        // A SceneTransition must sit on this same GameObject.
        GetComponent<SceneTransition> ().PerformTransition ();
    }

    public void Update ()
    {
        if (Input.GetKeyDown (KeyCode.D))
        {
            // Clears every saved key, progress included, once per press.
            PlayerPrefs.DeleteAll ();
        }
    }
}
