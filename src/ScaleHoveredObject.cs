/*
 * While the mouse is over this object's collider, enlarges it by 10 percent on x and y. It
 * restores the scale saved at Start when the mouse leaves or clicks.
 */
using UnityEngine;

public class ScaleHoveredObject : MonoBehaviour
{
    private Vector3 normalScale;
    private float hoveredScaleModifier = 1.1f;
    // Start is called before the first frame update
    void Start()
    {
        normalScale = new Vector3(transform.localScale.x , transform.localScale.y, transform.localScale.z);
    }

    void OnMouseEnter() 
    {
        // Scales from the saved size, not the current one, so repeated enters never compound. z
        // stays unchanged.
        transform.localScale =  new Vector3(normalScale.x * hoveredScaleModifier, normalScale.y * hoveredScaleModifier, normalScale.z);
    }

    void OnMouseExit()
    {
        transform.localScale =  new Vector3(normalScale.x , normalScale.y, normalScale.z);
    }

    void OnMouseDown()
    {
        
        transform.localScale = normalScale;
    }
}
