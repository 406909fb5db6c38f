/*
 * Each frame, scales this object to the camera's visible world width and height plus twice the
 * orthographic size. A size of 5 makes it 10 units larger than the view on each axis.
 */
using UnityEngine;

public class FoodGeneratorZone : MonoBehaviour {

    [Tooltip ("Камера. Логично же.")]
    public Camera cam;
    private float distanceH;
    private float distanceW;
    private Vector3 scale;
    
    void Update() {
        distanceW = Vector3.Distance (cam.ViewportToWorldPoint (new Vector3 (0f, 0f)), cam.ViewportToWorldPoint (new Vector3 (1f, 0f)));
        distanceH = Vector3.Distance (cam.ViewportToWorldPoint (new Vector3 (0f, 0f)), cam.ViewportToWorldPoint (new Vector3 (0f, 1f)));

        scale = new Vector3 (distanceW + (cam.orthographicSize * 2), distanceH + (cam.orthographicSize * 2), 1);
        transform.localScale = scale;
    }
}
