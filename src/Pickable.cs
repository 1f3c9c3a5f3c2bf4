/*
 * Objective that a player carries by becoming its parent. The first PickBehaviour call attaches
 * it; the second detaches it and, if a PickableArea has set RightPlace and it is still one of that
 * player's objectives, deletes the objective, adds 120 points and starts a cooldown. During the
 * cooldown its collider is off, and after respawnTime it goes back to its starting point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pickable : MonoBehaviour , IPickable, IObjective {
   private bool isChild;
    public bool RightPlace;
    public float respawnTime;
   Vector3 startingPoint;
    [SerializeField]
    Sprite _text;
    [SerializeField]
    Sprite _deadText;

    public Sprite text
    {
        get { return _text; }
        set { _text = value; }
    }

    public Sprite deadText
    {
        get { return _deadText; }
        set { _deadText = value;  }
    }

    private void Awake()
    {
        
        // Scene-load position, used as the respawn point.
        startingPoint = transform.position;
        isChild = false;
    }
    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PickBehaviour(Transform father)
    {
        
        if (isChild == false)
        {
            isChild = true;
            transform.parent = father;


        }
        else
        {
            print(this.gameObject);
            transform.parent = null;
            isChild = false;
            // father must carry a Player component.
            if (RightPlace && father.GetComponent<Player>().objectives.Contains(this.gameObject))
            {
                print("Entro");
                father.GetComponent<Player>().DeleteObjective(this.gameObject);
                StartCoroutine(CoolDown());
                father.GetComponent<Player>().score += 120;
            }
        }
    }
    IEnumerator CoolDown()
    {
        GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(respawnTime);
        GetComponent<Collider2D>().enabled = true;
        transform.position = startingPoint;
        RightPlace = false;
        yield return null;
    }
}
