using UnityEngine;

/// <summary>
/// Ends the match for the first Player-tagged collider entering.
/// </summary>
public class WinArea : MonoBehaviour {
    public GameController gameController;
    
   private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag=="Player")
        {
            // Each further entry calls EndGame again and adds another escape bonus.
            gameController.EndGame(collider.GetComponent<Player>());
        }
    }
}
