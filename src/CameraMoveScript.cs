/*
 * Each frame, moves the first Camera found by the Horizontal and Vertical input axes, scaled by
 * frame time.
 */
using UnityEngine;

public class CameraMoveScript : MonoBehaviour 
{
    public void Update()
    {
        Vector3 dir = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
        Vector3 pos = dir * Time.deltaTime;
        Camera cam = FindObjectOfType<Camera>();
        cam.transform.position += pos;
    }
}
