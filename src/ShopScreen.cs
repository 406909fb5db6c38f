/*
 * Component with empty Start and Update methods and no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
