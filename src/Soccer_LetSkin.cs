using UnityEngine;

/// <summary>
/// Skin of a hazard in the soccer event.
/// </summary>
public class Soccer_LetSkin : MonoBehaviour
{
    public GameObject skin;

    public void CreateSkin()
    {
        skin.SetActive(true);
    }
}
