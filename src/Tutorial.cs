using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Tutorial screen that loads MainScene when Skip is pressed.
/// </summary>
public class Tutorial : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonDown("Skip"))
        {
            SceneManager.LoadScene("MainScene");
        }
	}
}
