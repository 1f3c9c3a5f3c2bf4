/*
 * Trigger zone that sets its toDrop object's RightPlace while the object is inside and clears it
 * on exit. For "Doggo", only the area whose name matches the carrying player's doggoDrop counts.
 * text and deadText are the sprites shown in the Doggo task slot.
 */
using UnityEngine;

public class PickableArea : MonoBehaviour {

    public GameObject toDrop;
    public Sprite text;
    public Sprite deadText;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject==toDrop)
        {
            if (collider.name=="Doggo")
            {
                // GetComponentInParent reaches the Player because a carried object is parented to
                // its player.
                if (collider.gameObject.GetComponentInParent<Player>().doggoDrop.gameObject.name != gameObject.name)
                {
                    return;
                }
            }
            toDrop.GetComponent<Pickable>().RightPlace = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject == toDrop)
        {
            toDrop.GetComponent<Pickable>().RightPlace = false;
        }
    }
}
