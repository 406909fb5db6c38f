/*
 * When a player, player part or bot touches this food, the generator moves it to a new spot
 * instead of destroying it. The touching object's PlayerControl or PlayerSubpartController gains
 * 10 mass. A bot is also told, so it removes this food from its target list.
 */
using UnityEngine;

public class FoodController : MonoBehaviour {
    
    private FoodGeneratorCamera foodGenerator;
    private PlayerControl otherPlayerControl;
    private PlayerSubpartController otherSubPartController;
    
    void Start () {
        Init ();
    }

    private void Init () {
        foodGenerator = GameObject.FindGameObjectWithTag ("FoodGenerator").GetComponent<FoodGeneratorCamera> ();
    }

    private void OnTriggerEnter2D (Collider2D collision) {
        if (collision.transform.tag == "Player" || collision.transform.tag == "SubPart" || collision.transform.tag == "MyPart") {
            FoodWasEaten (collision);
        }
        else if (collision.transform.tag == "Bot") {
            FoodWasEaten (collision);
            collision.transform.GetComponentInChildren<BotController> ().FoodEaten (transform);
        }
    }

    private void FoodWasEaten (Collider2D collision) {
        // Fetches the generator if a collision arrives before Start has run.
        if (foodGenerator == null) {
            Init ();
        }

        // The parent transform is moved, so the food's root object is the parent of this trigger.
        foodGenerator.RefreshPosition (transform.parent);

        // Only one component gets the mass, and PlayerControl is checked first.
        if ((otherPlayerControl = collision.transform.GetComponent<PlayerControl> ()) != null) {
            otherPlayerControl.mass += 10;
        }
        else if ((otherSubPartController = collision.transform.GetComponent<PlayerSubpartController> ()) != null) {
            otherSubPartController.mass += 10;
        }
    }
}
