using UnityEngine;

/// <summary>
/// Scales the countdown bar to the remaining fraction of match time.
/// </summary>
public class Timer : MonoBehaviour {
    public GameController gameController;
    public SpriteRenderer barra;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Clamps at zero so the bar never gets a negative width.
        if (gameController.tMultiplier >=0)
        {
            barra.transform.localScale = new Vector3(gameController.tMultiplier, 1, 1);
        }
        else
        {
            barra.transform.localScale = new Vector3(0, 1, 1);
        }
    }
}
