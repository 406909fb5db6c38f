using UnityEngine;

/// <summary>
/// A pickup: the player who touches it gets a coin or an evo point.
/// </summary>
public class StuffController : MonoBehaviour
{
    public StuffType type;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag != "Player")
        {
            return;
        }

        if (type == StuffType.Coin)
        {
            MoneyManager.instance.AddCoins(1);
        }
        else
        {
            MoneyManager.instance.AddEvoPoints(1);
        }

        Destroy(gameObject);
    }
}
