using UnityEngine;

/// <summary>
/// Start and Update are empty, so the component has no runtime effect.
/// </summary>
public class ClickerScaler : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
