/*
 * Runs a button-mashing minigame for one player at a time. StartMinigame records the player; each
 * frame the bar value drains over timer seconds and each Jump press on that player's controller
 * takes an extra slice, with their slider scaled to match. When the value reaches zero, the
 * player's completed slot is set and they get 100 points, plus 50 more and a curse on someone else
 * if they pressed at least 20 times; then the state resets for the next user.
 */
using UnityEngine;

public class MinigameRepeat : MonoBehaviour {
    public float timer = 5f;
    private float tMultiplier = 1f;
    public Sprite buttonSprite;
    public Vector2 barOffset;
    public Vector2 buttonOffset;
    GameController gm;

    GameObject miniGameUI;
    int buttonCount;
    bool start;
    bool anim;
    PlayerController usingPlayer;
    public bool[] completed;

    private void Awake()
    {
        buttonCount = 0;
    }
    // Use this for initialization
    void Start()
    {
        gm = FindObjectOfType<GameController>();
        // Indexed by PlayerController.index 0 to 3; entries are never cleared, and
        // Usable.GetCompleted reads them.
        completed = new bool[4];
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            if (tMultiplier>0)
            {
                //E veramente sta cosa non so se era giusta ma parte l'animazione
                if (!anim)
                {
                    GetComponent<Animator>().SetBool("Animation", true);
                    anim = true;
                }
               miniGameUI = usingPlayer.transform.Find("UI/MiniGameUI").gameObject;
                miniGameUI.SetActive(true);
                if (Input.GetButtonDown("Jump"+usingPlayer.controllerNumber))
                {
                    // A press costs deltaTime/0.8 on top of the steady drain, e.g. 0.016 / 0.8 =
                    // 0.02 at 60 fps.
                    tMultiplier -= Time.deltaTime/ 0.8f;
                    buttonCount++;
                }
                tMultiplier -= Time.deltaTime / timer;
                var tempscale = usingPlayer.GetComponent<Player>().slider.transform.localScale;
                usingPlayer.GetComponent<Player>().slider.transform.localScale = new Vector3(tMultiplier, tempscale.y, tempscale.z);
                
            }
        }
        if (tMultiplier <= 0)
        {
            GetComponent<Animator>().SetBool("Animation", false);
            miniGameUI.SetActive(false);
            print("Ho finito yay Player: " + usingPlayer.index);
            completed[usingPlayer.index] = true;
            
            // 20 or more presses before the bar emptied earns the bonus and the curse.
            if (buttonCount >= 20)
            {
                gm.RandomCurse(usingPlayer);
                usingPlayer.gameObject.GetComponent<Player>().score += 50;
            }
            usingPlayer.gameObject.GetComponent<Player>().score += 100;
            tMultiplier = 1;
            buttonCount = 0;
            start = false;
            anim = false;
        }
    }
    public void StartMinigame(PlayerController p)
    {
        // Ignored while a game is running, so a second player cannot take it over.
        if (!start)
        {
            print("Start minigame");
            start = true;
            usingPlayer = p;
        }
    }
}
