using UnityEngine;

/// <summary>
/// Places its pickups (coins or evo points) at random points of the arena.
/// </summary>
public class StuffGenerator : MonoBehaviour
{
    [Tooltip("Префаб монетки или очка эволюции.")]
    public GameObject pref;
    public int count = 5;

    /// <summary>
    /// The arena is centred on the origin, with the Corner object at its top-left.
    /// </summary>
    public void Generate()
    {
        Transform corner = GameObject.FindGameObjectWithTag("Corner").transform;

        for (int i = 0; i < count; i++)
        {
            float x = Random.Range(corner.position.x, -corner.position.x);
            float y = Random.Range(-corner.position.y, corner.position.y);

            Instantiate(pref, new Vector3(x, y, 0f), Quaternion.identity);
        }
    }
}
