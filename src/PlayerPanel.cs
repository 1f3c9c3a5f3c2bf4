/*
 * Setup slot for one player. AssignController stores the controller number, marks the panel
 * assigned and clears its image colour; GameController later calls InstantiatePlayer, which clones
 * the player prefab at playerPosition and gives it that controller's input names, its index and
 * this panel's three task slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPanel : MonoBehaviour {
    public PlayerController player;
    public bool hasControlledAssigned;
    public int playerNumber;
    int controllerNumber;
    public Vector3 playerPosition;
    public Task taskPlace1;
    public Task taskPlace2;
    public Task taskPlace3;

    public PlayerController AssignController(int controller)
    {
        print(player.gameObject.name);
        controllerNumber = controller;
        hasControlledAssigned = true;
        print(controller);
        print(controller);
        
        GetComponent<Image>().color = Color.clear;
        return null;
    }

    public PlayerController InstantiatePlayer(int i)
    {
        PlayerController newPlayer = Instantiate(player, playerPosition, player.transform.rotation);
        newPlayer.SetControllerNumber(controllerNumber);
        newPlayer.index = i;
        newPlayer.GetComponent<Player>().taskPlace1 = taskPlace1;
        newPlayer.GetComponent<Player>().taskPlace2 = taskPlace2;
        newPlayer.GetComponent<Player>().taskPlace3 = taskPlace3;
        return newPlayer;
    }
    
}
