using UnityEngine;

public class CoreData : MonoBehaviour
{
    public static CoreData instance;

    // The player's saved progress; 1 on the first visit, before any is stored.
    public int openedLevel;

    void Awake()
    {
        instance = this;
        openedLevel = PlayerPrefs.GetInt("openedLevel", 1);
    }
}
