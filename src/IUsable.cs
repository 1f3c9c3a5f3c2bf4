/*
 * Objectives used in place: started by UsageBehaviour, polled by player index through
 * GetCompleted.
 */
using UnityEngine;

public interface IUsable {
    
    void UsageBehaviour(PlayerController player);

    bool GetCompleted(int player);
}
