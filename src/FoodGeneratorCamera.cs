/*
 * Places food around the camera and reuses it. GenerateOnce spawns limit pieces over the whole
 * view plus a margin. RefreshPosition gives an existing piece a new random size and puts it in a
 * strip just outside the view. FoodController calls it when food is eaten, and OnTriggerExit2D
 * calls it when food leaves this object's trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoodGeneratorCamera : MonoBehaviour {

    [Tooltip ("Префаб для объекта ЕДА.")]
    public GameObject pref;             //Префаб для объекта ЕДА.
    [Tooltip ("Родительский объект в который будет сложена еда. Исключительно для удобства в инспекторе.")]
    public Transform parent;
    [Tooltip ("Камера. Понятно ж.")]
    public Camera cam;

    [Space (10)]
    [Tooltip ("Лимит еды в задействованной области.")]
    public int limit = 50;              //Лимит еды в задействованной области.

    [Tooltip ("Минимальный размер объекта ЕДА.")]
    public float minSize = 0.1f;        //Минимальный размер объекта ЕДА.
    [Tooltip ("Максимальный размер объекта ЕДА.")]
    public float maxSize = 1.0f;
    
    private GameObject food;
    private float rX, rY;
    private float camR, camL, camT, camB;
    private Vector3 pos;                //Позиция создаваемого объекта.
    private float scale;

    private void OnEnable () {
    }

    private void OnDisable () {
        DestroyAll ();
    }

    /// <summary>
    /// The food's collider sits on a child object, so the parent root is the one moved.
    /// </summary>
    private void OnTriggerExit2D (Collider2D collision) {
        if (collision.transform.tag == "Food") {
            RefreshPosition (collision.transform.parent);
        }
    }

    /// <summary>
    /// Вызывает сопрограмму GenerateOnce_Proc.
    /// </summary>
    public void GenerateOnce () {
        StartCoroutine ("GenerateOnce_Proc");
    }

    /// <summary>
    /// Генерирует единичный объект ЕДЫ.
    /// </summary>
    /// <param name="allSquare">Если верно, то генерация происходит на всей видимой игроку области (не индуцирует новую генерацию при перемещении камеры).</param>
    private void GenerateFood (bool allSquare) {
        CalculatePosition (allSquare);

        food = Instantiate (pref, pos, Quaternion.identity);
        food.transform.localScale = new Vector3 (scale, scale, 1f);
        food.transform.parent = parent;
    }

    private void CalculatePosition (bool allSquare) {
        // The view bounds are padded by 1 unit so that recycled food appears just off screen.
        camR = cam.ViewportToWorldPoint (new Vector3 (1f, 0f)).x + 1f;
        camL = cam.ViewportToWorldPoint (new Vector3 (0f, 0f)).x - 1f;
        camT = cam.ViewportToWorldPoint (new Vector3 (1f, 1f)).y + 1f;
        camB = cam.ViewportToWorldPoint (new Vector3 (1f, 0f)).y - 1f;

        scale = Random.Range (minSize, maxSize);

        // When allSquare is set, food spreads over the view plus half the orthographic size on
        // each side. A size of 10 adds 5 units per side.
        if (allSquare) {
            rX = Random.Range (camL - cam.orthographicSize / 2, camR + cam.orthographicSize / 2);
            rY = Random.Range (camB - cam.orthographicSize / 2, camT + cam.orthographicSize / 2);
        }
        else {
            // Picks one of four strips (above, below, left or right), each up to half the
            // orthographic size wide, outside the padded view. Random.Range(0, 4) on ints returns
            // only 0 to 3.
            switch (Random.Range (0, 4)) {
                case 0:
                    rX = Random.Range (camL - cam.orthographicSize / 2, camR + cam.orthographicSize / 2);
                    rY = Random.Range (camT, camT + cam.orthographicSize / 2);
                    break;
                case 1:
                    rX = Random.Range (camL - cam.orthographicSize / 2, camR + cam.orthographicSize / 2);
                    rY = Random.Range (camB, camB - cam.orthographicSize / 2);
                    break;
                case 2:
                    rX = Random.Range (camL - cam.orthographicSize / 2, camL);
                    rY = Random.Range (camB, camT);
                    break;
                case 3:
                    rX = Random.Range (camR, camR + cam.orthographicSize / 2);
                    rY = Random.Range (camB, camT);
                    break;
                default:
                    break;
            }
        }

        pos = new Vector3 (rX, rY);
    }

    public void RefreshPosition (Transform _food) {
        CalculatePosition (false);

        _food.localScale = new Vector3 (scale, scale, 1f);
        _food.position = pos;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays the same while the loop
    /// runs.
    /// </summary>
    public void DestroyAll () {
        if (parent != null) {
            for (int i = 0; i < parent.childCount; i++) {
                Destroy (parent.GetChild (i).gameObject);
            }
        }
    }

    //Может использоваться для начальной загрузки (создает лимит еды на всей видимой игроку области).
    IEnumerator GenerateOnce_Proc() {
        // Waits one frame before spawning.
        yield return null;

        for (int i = 0; i < limit; i++) {
            GenerateFood (true);
        }
    }

    public void Reset () {
        foreach (Transform child in parent) {
            Destroy (child.gameObject);
        }
    }
}
