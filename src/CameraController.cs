/*
 * Moves the camera to its target each frame, either directly or with a Lerp. In two-part mode it
 * adds an offset along the target's up axis. It then clamps the camera so the view stays inside an
 * arena that is symmetric about the Corner-tagged object's mirror point. following is false on
 * frames when the camera was clamped.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    [HideInInspector]
    public bool following = true;            //Надо ли следовать за игроком.

    public float smoothing = 1f;            //Насколько быстро камера будет перемещаться.
    
    public Transform target;
    [HideInInspector] public bool twoParts;
    [HideInInspector] public bool lerp;
    private Vector3 newPos;

    private Transform topLeftCorner;
    private Camera cam;
    private float left;
    private float right;
    private float top;
    private float bottom;
    private float camLeft;
    private float camRight;
    private float camTop;
    private float camBottom;
    private float width;
    private float height;
    private bool comeBack;
  

    void Start() {
        topLeftCorner = GameObject.FindGameObjectWithTag ("Corner").transform;
        left = topLeftCorner.position.x;
        // The arena is symmetric about the origin: the right wall is at -left and the bottom wall
        // at -top.
        right = -left;
        top = topLeftCorner.position.y;
        bottom = -top;
        cam = GetComponent<Camera>();
    }

    public void SetTarget (Transform _target) {
        target = _target;
    }

    void Update () {
        Follow ();
    }

    private void Follow () {
        if (target == null) {
            return;
        }

        if (twoParts) {
            // The offset is a quarter of the target's scale magnitude. A scale of (4, 4, 1) has a
            // magnitude of about 5.74, which gives about 1.43 units.
            newPos = target.position + target.up * target.localScale.magnitude / 4;
        }
        else {
            newPos = target.position;
        }
        
        newPos.z = transform.position.z;

        if (lerp) {
            transform.position = Vector3.Lerp (transform.position, newPos, Time.deltaTime * smoothing);
        }
        else {
            transform.position = newPos;
        }
        // A wall moves only its own axis below, so the other axis keeps the smoothed position.
        newPos = transform.position;

        // The view edges in world space, taken after the move, are used to test the walls.
        camLeft = cam.ViewportToWorldPoint (new Vector3 (0, 0, cam.nearClipPlane)).x;
        camRight = cam.ViewportToWorldPoint (new Vector3 (1, 0, cam.nearClipPlane)).x;
        camTop = cam.ViewportToWorldPoint (new Vector3 (1, 1, cam.nearClipPlane)).y;
        camBottom = cam.ViewportToWorldPoint (new Vector3 (1, 0, cam.nearClipPlane)).y;
        width = Mathf.Abs (camRight - camLeft);
        height = Mathf.Abs (camTop - camBottom);
        
        // Puts the view edge on the wall. With left = -50 and a view 20 wide, the centre goes to
        // -40.
        if (camLeft <= left) {
            newPos.x = left + width / 2;
            comeBack = true;
        }
        else if (camRight >= right) {
            newPos.x = right - width / 2;
            comeBack = true;
        }
        if (camTop >= top) {
            newPos.y = top - height / 2;
            comeBack = true;
        }
        else if (camBottom <= bottom) {
            newPos.y = bottom + height / 2;
            comeBack = true;
        }
        if (comeBack) {
            following = false;
            transform.position = newPos;
            comeBack = false;
        }
        else {
            following = true;
        }
    }
}
