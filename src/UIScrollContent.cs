using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UIScrollContent : MonoBehaviour
{
    public float posY;

    private float distance;
    private bool CamaraMoving;

    private Vector3 targetPosition;

    private GameObject Cam;
    private GameObject targetPointer;
    public List<RawImage> images = new List<RawImage>();

    // Start is called before the first frame update
    void Start()
    {
        targetPointer = GameObject.Find("TargetPointer");
        // Anchors the content 30 units below the TargetPointer's y. A TargetPointer object must
        // exist in the scene, since Find returns null otherwise.
        transform.position = new Vector3(transform.position.x, targetPointer.transform.position.y - 30, transform.position.z);

        Cam = gameObject;
        //Calculate the height of RawImage based on the image count and size
        float height = 0;
        foreach(RawImage image in images)
        {
            RectTransform trans=image.rectTransform;
            height += trans.rect.height;
        } 
        //Substract some height so that the leaderboard could show all the "fifteens" in first.
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector3(720, height-200, 0);
        
        //delay 1 second to Set the initial position of cam
        Invoke("SetInitPos",1);

        //fix the scroll background initial coordinates when you first time get into the section
        if(CoreData.instance.openedLevel <= 7)
        {
            // For the first seven levels this replaces the pointer-based placement above.
            transform.localPosition = Vector3.zero;
        }
        if (CoreData.instance.openedLevel == 1)
        {
            targetPointer.transform.localPosition = new Vector3(7, 375.5713f, 0);
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        //Camera autoscrolldown after level completed
        if (CamaraMoving){
            MoveCamera();
        }
    }

    /// <summary>
    /// Runs one second after Start, so the target is taken from wherever the content sits by then.
    /// </summary>
    void SetInitPos(){
        targetPosition = Cam.transform.position+new Vector3(0,2,0);
    }

    //Camera auto scroll to targetPosition
    void MoveCamera(){        
         // Uses Vector2 distance, so the z gap to the target is ignored. Cam is this same object.
         distance = Vector2.Distance(Cam.transform.position, targetPosition);
         if(distance>7.6f)
         {
            // Moves a share of the remaining gap each frame, so the scroll slows as it nears. At
            // 60 fps that is about 3.3%.
            transform.position = Vector3.Lerp(Cam.transform.position, targetPosition, 2.0f * Time.deltaTime);
         }
         else{
            CamaraMoving=false;
         }
         // Keeps x and y and takes z from the target.
         transform.position = new Vector3 (Cam.transform.position.x,Cam.transform.position.y,targetPosition.z);
    }

    public void CameraMoveDown(){
        CamaraMoving=true;
    }
}
