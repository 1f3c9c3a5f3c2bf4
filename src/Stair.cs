using UnityEngine;

/// <summary>
/// Stair segment pointing at the collider that is ignored while standing on it.
/// </summary>
public class Stair : MonoBehaviour {
    public Collider2D preStairs;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
