/*
 * Forwards evo-point spending and purchase requests to VKManager, which it finds by tag in Start,
 * only when GameManager.isWebGL is true. It keeps one static instance and removes itself off the
 * WebGL player.
 */
using UnityEngine;

public class VKPurchaseHandler : MonoBehaviour
{
    public static VKPurchaseHandler instance = null;
    public static bool isInitialized;
    VKManager vkManager;

    private void Awake()
    {
        CreateSingleton();

        if (Application.platform != RuntimePlatform.WebGLPlayer)
            Destroy(this);

        // Destroy is deferred to the end of the frame. Off WebGL this flag is set true here, and
        // OnDestroy then resets it to false because this object was the instance.
        isInitialized = true;
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
            Destroy(this);
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            isInitialized = false;
        }
    }

    private void Start()
    {
        vkManager = GameObject.FindGameObjectWithTag("VKManager").GetComponent<VKManager>();
        if (vkManager == null)
            Debug.LogWarning("Не смог найти VKManager");        
    }

    public void SpendEvoPoints(int count)
    {
        if (GameManager.isWebGL)
        {
            vkManager.SpendEvoPoints(count);
        }
    }

    public void BuyEvoPoints(int count)
    {
        if (GameManager.isWebGL)
        {
            vkManager.BuyEvoPointsForReal(count);
        }
    }

    public void AddEvo()
    {
        if (GameManager.isWebGL)
        {
            vkManager.AddOne();
        }
    }
}
