using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Start does nothing, so this component adds no behaviour.
/// </summary>
public class UIScrollViewport : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

}
