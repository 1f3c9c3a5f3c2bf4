/*
 * Holds a room's light, door and name; the constructor only sets the name.
 */
using UnityEngine;

[System.Serializable]
public class Room : MonoBehaviour
{
    [SerializeField]
    public Light roomLight;
    [SerializeField]
    public GameObject door;
    public string roomName;

    public Room(string roomName)
    {
        this.roomName = roomName;
    }
}
