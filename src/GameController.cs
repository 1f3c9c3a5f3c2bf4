/*
 * Waits until all four player panels have a controller, then spawns one player per panel, gives
 * each player taskNumber distinct objectives drawn at random (plus a random drop area for the
 * "Doggo" one), sets its sprite and start position, and destroys the setup canvas. From then on
 * tMultiplier drains from 1 to 0 over timer seconds, and Timer scales its bar from it. Reaching
 * zero, or a player reaching WinArea, calls EndGame, which ranks all players by score on the end
 * screen and freezes time. Minigames call RandomCurse to put one of four timed penalties on
 * another player who is not in a minigame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Objectives per player; it must be at most objectives.Length, since each draw removes one
    /// entry from the pool.
    /// </summary>
    public int taskNumber=7;
    List<Player> players = new List<Player>();
    public PickableArea doggoPoop;
    public PickableArea doggoHouse;

    /// <summary>
    /// Seconds for tMultiplier to fall from 1 to 0.
    /// </summary>
    public float timer = 200;
    /// <summary>
    /// Remaining match time as a fraction, starting at 1.
    /// </summary>
    public float tMultiplier = 1;
    /// <summary>
    /// Horizontal gap used to place players 0 and 2 on either side of Rooms[1].
    /// </summary>
    float offSetPosition;
    public Canvas canvas;
    public  GameObject source;
    public Canvas endGameCanvas;
    public  Image imageGotOut;
    public Image expiredTime;
    public  Image P1;
    public Text P1score;
    public  Image P2;
    public Text P2score;
    public  Image P3;
    public Text P3score;
    public Image P4;
    public Text P4score;
    bool gotOut;
    public GameObject[] objectives;
    public GameObject[] Rooms;
    public PlayerPanel[] panels;
    bool instantiated;

    private void Awake()
    {
        offSetPosition = 0.5f;
    }
    private void Start()
    {
    }
    private void Update()
    {
       
        if (instantiated)
        {
            // Each frame takes deltaTime/timer off, e.g. 0.02 / 200 = 0.0001, so about 10000 such
            // frames empty it.
            tMultiplier -= Time.deltaTime/timer;

            if (tMultiplier <= 0)
            {
                // A null player marks a timeout rather than an escape.
                EndGame(null);
            }
        }
        // Runs once, after all four panels have controllers; panels must hold at least four
        // entries.
        if (!instantiated && panels[0].hasControlledAssigned && panels[1].hasControlledAssigned && panels[2].hasControlledAssigned && panels[3].hasControlledAssigned )
        {
            source.SetActive(true);

           
            for (int i = 0; i < panels.Length; i++)
            {
                // The loop index becomes PlayerController.index, which picks the sprite and start
                // spot and the player's slot in each minigame's completed array.
                PlayerController p = panels[i].InstantiatePlayer(i);
                players.Add(p.GetComponent<Player>());

            }
            foreach (var item in players)
            {
                // Each player draws from a fresh copy, so objectives never repeat within one
                // player but can be shared between players.
                List<GameObject> tempObjectives = new List<GameObject>(objectives);
                do
                {
                    int temp = Random.Range(0, tempObjectives.Count);
                       
                    if (tempObjectives[temp].name == "Doggo")
                    {
                        // Random.Range with int bounds excludes the maximum, so this is a 50/50
                        // choice between the two areas.
                        if (Random.Range(0, 2) == 1)
                        {
                            item.doggoDrop = doggoHouse;
                        }
                        else
                        {
                            item.doggoDrop = doggoPoop;
                        }

                    }
                    print("TEMP--->" + tempObjectives.Count);
                    print("Obj Number -->" + temp);
                    // objectives shrinks as tasks are done, while objectivesCopy keeps the full
                    // drawn order for Player to refill task slots.
                    item.objectives.Add(tempObjectives[temp]);
                    item.objectivesCopy.Add(tempObjectives[temp]);
                    // Removing the drawn entry keeps later draws distinct.
                    tempObjectives.Remove(tempObjectives[temp]);

                } while (item.objectives.Count < taskNumber);
                
                AssignCharacterSprite(item);
            }
            Destroy(canvas);
            // Set last, so the countdown starts on the next frame.
            instantiated = true;
        }

    }
    public void SetEscaping()
    {
        gotOut = true;
    }
    /// <summary>
    /// Picks a sprite from Resources by index and a start position: player 0 left of Rooms[1],
    /// player 2 right of it, players 1 and 3 at fixed points; Rooms needs at least two entries.
    /// </summary>
    private void AssignCharacterSprite(Player p)
    {
        print(Rooms[0].name);
        print(Rooms[1].name);
        switch (p.GetComponent<PlayerController>().index)
        {
            case 0:
                
                p.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Characters/Happy");
				p.transform.position = new Vector3(Rooms[1].transform.position.x - offSetPosition , Rooms[1].transform.position.y, 0);
                break;
            case 1:
                p.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Characters/Angry");
                p.transform.position = new Vector3(0.31f, 0.42f, 0);
                break;
            case 2:
                p.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Characters/Sad");
                p.transform.position = new Vector3(Rooms[1].transform.localPosition.x + offSetPosition, Rooms[1].transform.position.y, 0);
                break;
            case 3:
                p.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Characters/Disgust");
                p.transform.position = new Vector3(1.25f, 0.42f, 0);
                break;
        }
    }
    /// <summary>
    /// A non-null player has escaped: they get 1000 points and slot 1 shows "Escaped". Needs four
    /// players for the four result slots.
    /// </summary>
    public void EndGame(Player player=null)
    {
        endGameCanvas.gameObject.SetActive(true);
      
        if (player!=null)
        {
            player.score += 1000;
            imageGotOut.gameObject.SetActive(true);
            P1score.text = "Escaped";
        }
        else
        {
            expiredTime.gameObject.SetActive(true);
        }
        // Comparing y to x sorts highest score first, e.g. 120, 1100, 0, 50 becomes 1100, 120, 50,
        // 0.
        players.Sort((x, y) => { return y.score.CompareTo(x.score); });
        P1.sprite = players[0].GetComponent<SpriteRenderer>().sprite;
        // On timeout slot 1 shows the leader's score, read after the sort.
        if (player == null) P1score.text = players[0].score.ToString();
        P2.sprite = players[1].GetComponent<SpriteRenderer>().sprite;
        P2score.text = players[1].score.ToString();
        P3.sprite = players[2].GetComponent<SpriteRenderer>().sprite;
        P3score.text = players[2].score.ToString();
        P4.sprite = players[3].GetComponent<SpriteRenderer>().sprite;
        P4score.text = players[3].score.ToString();
        // A time scale of zero stops physics and WaitForSeconds coroutines, so running curses stay
        // as they are.
        Time.timeScale = 0;
    }
    /// <summary>
    /// Picks a random player other than the user; those in a minigame are removed and the draw
    /// repeats, and if none are left nothing happens.
    /// </summary>
    public void RandomCurse(PlayerController usingPlayer)
    {
        List<Player> tempPlayers = new List<Player>(players);
        bool found = false;
        tempPlayers.Remove(usingPlayer.GetComponent<Player>());
        while (found==false && tempPlayers.Count > 0)
        {
            int temp = Random.Range(0, tempPlayers.Count);
            if (tempPlayers[temp].GetComponent<PlayerController>().minigameOn)
            {
                tempPlayers.Remove(tempPlayers[temp]);
            }
            else
            {
                found = true;
                CurseSelector(tempPlayers[temp]);
            }
        }
        
    }
    void CurseSelector(Player player)
    {
        // Uniform choice of 0 to 3: teleport, shrink, slow or invert.
        int temp = Random.Range(0, 4);
        print("CURSED ---------> "+temp);
        switch (temp)
        {
            case 0:

               StartCoroutine(TeleportIcon(player));
                // Marks the player airborne, so no jump until they land on floor or stairs again.
                player.GetComponent<PlayerController>().isGrounded = false;
                // Random.Range(0, 9) gives indices 0 to 8, so Rooms needs at least nine entries.
                player.transform.position = Rooms[Random.Range(0, 9)].transform.position;
                break;

            case 1:
                StartCoroutine(Smallified(player));

                break;

            case 2:

               StartCoroutine(Slowed(player));
                break;

            case 3:
                
               StartCoroutine(Inverted(player));

                break;

        }
    }
    /// <summary>
    /// Shows the teleport icon for 1.5 seconds.
    /// </summary>
    IEnumerator TeleportIcon(Player player)
    {
        player.teleportMalus.SetActive(true);
        player.GetComponent<PlayerController>().isGrounded = false;
        yield return new WaitForSeconds(1.5f);
        player.teleportMalus.SetActive(false);
        yield return null;
    }
    /// <summary>
    /// Holds the player still for 2 seconds: kinematic with X and Y frozen, then back to physics
    /// with only rotation frozen.
    /// </summary>
    IEnumerator Smallified(Player player)
    {

        player.GetComponent<Rigidbody2D>().isKinematic = true;
        player.smallMalus.SetActive(true);
        player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        yield return new WaitForSeconds(2);
        player.GetComponent<Rigidbody2D>().isKinematic = false;
        player.smallMalus.SetActive(false);
        player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        yield return null;
    }
    IEnumerator Slowed(Player player)
    {
        // The sign is kept, so an overlapping Inverted curse still flips back when it ends.
        player.GetComponent<PlayerController>().speed = 2.5f * Mathf.Sign(player.GetComponent<PlayerController>().speed);
        player.slowMalus.SetActive(true);
        yield return new WaitForSeconds(5f);
        player.slowMalus.SetActive(false);
        // Restores 5 rather than the previous speed, keeping the sign.
        player.GetComponent<PlayerController>().speed = 5f * Mathf.Sign(player.GetComponent<PlayerController>().speed);
        yield return null;
    }
    IEnumerator Inverted(Player player)
    {
        // Negating twice restores the sign.
        player.GetComponent<PlayerController>().speed *= -1;
        player.revertMalus.SetActive(true);
        yield return new WaitForSeconds(5f);
        player.revertMalus.SetActive(false);
        player.GetComponent<PlayerController>().speed *= -1;
        yield return null;
    }
}
