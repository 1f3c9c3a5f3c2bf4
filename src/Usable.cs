/*
 * Objective used in place: UsageBehaviour starts the MinigameRepeat on the same object for that
 * player, and GetCompleted reads that minigame's flag for them. text and deadText fill the task
 * slot.
 */
using UnityEngine;

public class Usable : MonoBehaviour, IUsable, IObjective
{
    public bool isCompleted;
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
        set { _deadText = value; }
    }

    private void Awake()
    {
        isCompleted = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UsageBehaviour(PlayerController p)
    {
        GetComponent<MinigameRepeat>().StartMinigame(p);
    }

    public bool GetCompleted(int player)
    {
        // player is PlayerController.index, 0 to 3.
        return GetComponent<MinigameRepeat>().completed[player];
    }
}
