/*
 * Scrolls this object's material texture against the player's movement while the camera is
 * following, keeping each offset axis within (-1, 1).
 */
using UnityEngine;

public class ParallaxEffect : MonoBehaviour
{
    public Material material;
    public Vector2 offset;
    public float speed = 1.0f;
    private Vector2 newOffset;
    private CameraController cam;

    private void Start()
    {
        Init();

        //Получаем ссылку на камеру
        cam = Camera.main.GetComponent<CameraController>();
    }

    private void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        // Renderer.material returns this renderer's own material instance, so offset changes do
        // not reach other objects sharing the material.
        material = gameObject.GetComponent<Renderer>().material;
        offset = material.mainTextureOffset;
    }

    public void MoveBackground(Vector2 playerDirection)
    {
        if (cam.following)
        {
            newOffset = offset - playerDirection.normalized * speed;
            newOffset = WrapOffset(newOffset, -1, 1);
            material.mainTextureOffset = newOffset;
            offset = newOffset;
        }
    }

    Vector2 WrapOffset(Vector2 curOffset, float min, float max)
    {
        if (curOffset.x >= max || curOffset.x <= min)
        {
            // C# % keeps the dividend's sign, so 1.3 becomes 0.3, -1.2 becomes -0.2, and exactly 1
            // becomes 0.
            curOffset.x = curOffset.x % max;
        }
        if (curOffset.y >= max || curOffset.y <= min)
        {
            curOffset.y = curOffset.y % max;
        }
        return curOffset;
    }
}
