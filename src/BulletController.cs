/*
 * Moves the bullet every frame, speed world units per frame, along the unit direction away from
 * the position given to SetupBullet.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {

    [Tooltip ("Скорость пули.")]
    public float speed;                                 //Скорость пули.
    private Vector3 direction;


    void Update() {
        transform.Translate (direction * speed);
    }

    public void SetupBullet (Vector3 _creatorPos) {
        direction = (transform.position - _creatorPos).normalized;
    }
}
