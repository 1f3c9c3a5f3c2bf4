/*
 * Ends the game on the first Player-tagged collider to enter, passing that player as the escapee
 * for the bonus.
 */
using UnityEngine;

public class WinArea : MonoBehaviour {
    public GameController gameController;
    /// <summary>
    /// Blocks a second EndGame call from later arrivals.
    /// </summary>
    bool ended;
    
   private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag=="Player" && !ended)
        {
            ended = true;
            gameController.EndGame(collider.GetComponent<Player>());
        }
    }
}
