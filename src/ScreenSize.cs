/*
 * Resizes the orthographic cameras after each scene load to fit the device's pixel height, and
 * shows a rewarded video ad on every third opened level. OnLevelWasLoaded stores the scene's
 * Canvas in GO and then calls FitCamerasToScreen. FitCamerasToScreen needs GO set for its last
 * Canvas change. The main camera, UICamera and OnTopUICamera each run the same chain of height
 * checks, and the two UI cameras are also moved to fixed positions.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ScreenSize : MonoBehaviour
{
    public Material MAT;
    public Gradient Red, Green, Blue, Yellow, Orange, Purple;
    public GameObject Cam, GO;

    private string mainCameraTag = "MainCamera";

    private void OnLevelWasLoaded(int level)
    {
        // Level numbers that divide evenly by 3, such as 0, 3 and 6, show the ad before the
        // cameras are fitted.
        if (CoreData.instance.openedLevel % 3 == 0)
        {
            AdManagerCombine.instance.ShowRewardBasedVideo();
        }
        // Kept in GO because FitCamerasToScreen reuses it to set the 0.5 match when OnTopUICamera
        // exists.
        GO = GameObject.Find("Canvas");
        FitCamerasToScreen();
    }

    private void FitCamerasToScreen()
    {
        Debug.Log(Screen.height + " Size");
        Cam = GameObject.FindGameObjectWithTag(mainCameraTag);
        

        // These are independent ifs, so a later match overwrites an earlier one. A 2500-pixel
        // height gets 8.5 and then 10 from the 2220–2960 band. A height of 960 gets 8 and then 6,
        // and 1024 gets 8 and then 6.676339. Heights that match none, such as 2100, keep the
        // camera's existing size.
        if (Screen.height >= 2732) 
        {
            Cam.GetComponent<Camera>().orthographicSize = 5.32f;
        }
        if(Screen.height >= 2436 && Screen.height < 2732)  
        {
            Cam.GetComponent<Camera>().orthographicSize = 8.5f;
            
        }
        if (Screen.height < 2048 && Screen.height > 761) 
        {
            Cam.GetComponent<Camera>().orthographicSize = 8f;
        }

        if (Screen.height <= 761 || Screen.height == 960)
        {
            Cam.GetComponent<Camera>().orthographicSize = 6f;
        }
        if (Screen.height == 2048 || Screen.height == 1024 || Screen.height == 676)
        {
            Cam.GetComponent<Camera>().orthographicSize = 6.676339f;
        }

        if (Screen.height >= 2220 && Screen.height <= 2960) 
        {
            Cam.GetComponent<Camera>().orthographicSize = 10f;
        }
        // A match value of 0 scales the UI by screen width. The value can be raised to 0.5 further
        // down.
        GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;

        Cam = GameObject.Find("UICamera");
        // OnTopUICamera is only looked up when UICamera exists.
        if (Cam != null)
        {
            if (Screen.height >= 2732)
            {
                Cam.GetComponent<Camera>().orthographicSize = 5.32f;
            }
            if (Screen.height >= 2436 && Screen.height < 2732)
            {
                Cam.GetComponent<Camera>().orthographicSize = 8.5f;

            }
            if (Screen.height < 2048 && Screen.height > 761)
            {
                Cam.GetComponent<Camera>().orthographicSize = 8f;
            }
            if (Screen.height <= 761 || Screen.height == 960)
            {
                Cam.GetComponent<Camera>().orthographicSize = 6f;
            }
            if (Screen.height == 2048 || Screen.height == 1024 || Screen.height == 676)
            {
                Cam.GetComponent<Camera>().orthographicSize = 6.676339f;
            }
          
            if (Screen.height >= 2220 && Screen.height <= 2960)
            {
                Cam.GetComponent<Camera>().orthographicSize = 10f;
            }
              // UICamera goes to y 1.46 and OnTopUICamera to y 0.46, both at z -20.
              Cam.transform.position = new Vector3(0, 1.46f, -20);
            Cam = GameObject.Find("OnTopUICamera");
            if (Cam != null)
            {
                if (Screen.height >= 2732)
                {
                    Cam.GetComponent<Camera>().orthographicSize = 5.32f;
                }
                if (Screen.height >= 2436 && Screen.height < 2732)
                {
                    Cam.GetComponent<Camera>().orthographicSize = 8.5f;

                }
                if (Screen.height < 2048 && Screen.height > 761)
                {
                    // Unlike the other cameras, this one gets 9 here and 11 in the 2220–2960 band.
                    Cam.GetComponent<Camera>().orthographicSize = 9f;
                }
                if (Screen.height <= 761 || Screen.height == 960)
                {
                    Cam.GetComponent<Camera>().orthographicSize = 6f;

                }
                if (Screen.height == 2048 || Screen.height == 1024 || Screen.height == 676)
                {
                    // Only for these exact heights, and only when both UI cameras exist, the
                    // Canvas weights width and height equally.
                    GO.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
                    Cam.GetComponent<Camera>().orthographicSize = 6.676339f;
                }
                if (Screen.height >= 2220 && Screen.height <= 2960)
                {
                    Cam.GetComponent<Camera>().orthographicSize = 11f;
                }
                Cam.transform.position = new Vector3(0, .46f, -20);
            }
        }
    }
}
