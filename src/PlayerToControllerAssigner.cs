/*
 * Assigns controllers to player panels in join order. Each frame it checks controllers 1 to 4 and
 * takes the first unassigned one holding Jump, at most one per frame. AddPlayerController gives it
 * to the first unassigned panel in playerNumber order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerToControllerAssigner : MonoBehaviour {

    List<int> assignedControllers = new List<int>();
    private PlayerPanel[] playerPanels;

    private void Awake()
    {
        // Sorting by playerNumber means the first controller to join fills the lowest-numbered
        // panel.
        playerPanels = FindObjectsOfType<PlayerPanel>().OrderBy(t => t.playerNumber).ToArray();

    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        for (int i = 1; i <= 4; i++)
        {
            if (!assignedControllers.Contains(i) && Input.GetButton("Jump"+i))
            {
                AddPlayerController(i);
                return;
            }
        }
    }

    public PlayerController AddPlayerController(int controller)
    {
     
      
        assignedControllers.Add(controller);
        for(int i = 0; i < playerPanels.Length; i++)
        {
            if (!playerPanels[i].hasControlledAssigned)
            {
                return playerPanels[i].AssignController(controller);
            }
        }
        // With every panel taken, the controller is still recorded but no panel gets it.
        return null;
       
    }
}
