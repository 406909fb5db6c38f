using UnityEngine;

/// <summary>
/// Skins of a hazard in the skeleton event: one of them is shown.
/// </summary>
public class SE_LetSkins : MonoBehaviour
{
    public GameObject[] skins;

    public void CreateSkin()
    {
        int index = Random.Range(0, skins.Length);

        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].SetActive(i == index);
        }
    }
}
