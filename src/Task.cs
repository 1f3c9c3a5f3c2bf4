using UnityEngine;

/// <summary>
/// On-screen task slot showing one objective and whether it has finished.
/// </summary>
public class Task : MonoBehaviour {
    public GameObject objective;
    SpriteRenderer spriteR;
    public bool isEnded;

    private void Awake()
    {
        isEnded = false;
    }
    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	}


}
