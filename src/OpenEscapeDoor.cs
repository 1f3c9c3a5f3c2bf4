/*
 * Lets a player pass through the door by ignoring collisions between its collider and theirs once
 * their objectives list is empty; other players keep bumping into it.
 */
using UnityEngine;

public class OpenEscapeDoor : MonoBehaviour
{
	private Collider2D doorCollider2D;

	private void Awake ()
	{
		doorCollider2D = GetComponent<Collider2D>();
	}

	private void OnCollisionEnter2D (Collision2D collision)
	{
		//can escape
		if (collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<Player>().objectives.Count==0)
		{
			Physics2D.IgnoreCollision (collision.collider, doorCollider2D);
		}
    }
}
