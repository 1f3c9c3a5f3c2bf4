/*
 * Moves one player using its own numbered input axes and buttons, set by SetControllerNumber.
 * Update records jump presses and, during a minigame, polls the IUsable for completion to delete
 * that objective and free the player; FixedUpdate moves and jumps only outside minigames. Floor
 * and stair collisions switch grounded state and gravity, and stairs and PreScala contacts turn
 * collision ignoring on or off. Trigger contact starts a minigame or picks up an IPickable, and
 * Detach waits for the next pick press to drop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// The sign sets direction; curses replace or negate it.
    /// </summary>
    public float speed;
    public int index;
    public float jumpForce;
    public bool isGrounded;
    private bool hasChild;
    private Collider2D preStairs;
    string horizontalAxis;
    string verticalAxis;
    string jump;
    string use;
    string pick;
    public bool minigameOn;
    GameObject minigameObject;
    public int controllerNumber;
    bool onStairs;
    bool jumpPressed;
    Rigidbody2D rb2d;
    private void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        isGrounded = false;
        hasChild = false;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Kept for the next FixedUpdate, which misses a press made in a frame without a physics step.
        if (!minigameOn && Input.GetButtonDown(jump)) jumpPressed = true;
        if (minigameOn)
        {
            if (minigameObject.GetComponent<IUsable>().GetCompleted(index))
            {
                minigameOn = false;
                GetComponent<Player>().DeleteObjective(minigameObject);
                minigameObject = null;
            }
        }

    }
    private void FixedUpdate()
    {
        if (!minigameOn)
        {
            float xMovement = Input.GetAxis (horizontalAxis);
            if (jumpPressed && isGrounded==true )
			{
				rb2d.gravityScale = 4;
				isGrounded = false;
				rb2d.AddForce (Vector2.up * jumpForce);	
			} 
			jumpPressed = false;
				
			// Horizontal velocity is replaced every physics step: axis 1 with speed 5 gives 5, and
			// with speed -5 from an inverted curse gives -5.
			rb2d.velocity = new Vector3 (xMovement * speed, rb2d.velocity.y, 0);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.collider.tag == "Pavimento" || collision.collider.tag == "Stairs")
        {
            // Gravity is 0 while standing and 4 while airborne.
            rb2d.gravityScale = 0;
            isGrounded = true;
        }
        if (collision.collider.tag=="Stairs")
        {
            // While on a stair, that stair's preStairs collider is ignored; leaving the stair
            // turns it back on.
            Physics2D.IgnoreCollision(collision.collider.gameObject.GetComponent<Stair>().preStairs, rb2d.GetComponent<Collider2D>());
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {

        if (collision.collider.tag == "Pavimento" || collision.collider.tag == "Stairs")
        {
            rb2d.gravityScale = 4;
            isGrounded = false;
        }
        if (collision.collider.tag == "Stairs")
        {
            Physics2D.IgnoreCollision(collision.collider.gameObject.GetComponent<Stair>().preStairs, rb2d.GetComponent<Collider2D>(),false);
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.collider.tag=="PreScala")
        {
            // Holding down on a PreScala collider makes it ignored, so the player passes through.
            if (Input.GetAxis(verticalAxis) < 0)
            {
                Physics2D.IgnoreCollision(collision.collider, rb2d.GetComponent<Collider2D>());
            }
        }
    }

    internal void SetControllerNumber(int number)
    {
        controllerNumber = number;

        horizontalAxis = "Horizontal" + controllerNumber;
        verticalAxis = "Vertical" + controllerNumber;
        jump = "Jump" + controllerNumber;
        use = "Use" + controllerNumber;
        pick = "Pick" + controllerNumber;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Only objects that are still among this player's own objectives can be used.
        if (Input.GetButtonDown(use) && GetComponent<Player>().objectives.Contains(collision.gameObject) && collision.GetComponent<IUsable>()!=null)
        {
            collision.GetComponent<IUsable>().UsageBehaviour(this);
            // Stops the player; FixedUpdate will not move them until the minigame completes.
            rb2d.velocity = new Vector2(0, 0);
            minigameOn = true;
            minigameObject = collision.gameObject;
        }
        // One carried object at a time, and only while grounded.
        if (Input.GetButtonDown(pick) && isGrounded && collision.GetComponent<IPickable>()!=null && hasChild==false)
        {
            collision.GetComponent<IPickable>().PickBehaviour(transform);
            hasChild = true;
            StartCoroutine(Detach(collision));
        }
    }
    IEnumerator Detach(Collider2D collision)
    {
        // The half-second wait keeps the press that picked the object from also dropping it.
        yield return new WaitForSeconds(0.5f);
        do
        {
            if (Input.GetButtonDown(pick))
            {
                collision.GetComponent<IPickable>().PickBehaviour(transform);
                hasChild = false;
            }
            yield return new WaitForFixedUpdate();
        } while (hasChild);
        yield return null;
    }

}
