/*
 * Holds one player's score, objectives, curse icons and three task slots. Once at least three
 * objectives exist, Update shows the first three in the slots, one time only. DeleteObjective
 * removes a finished objective and finds the slot showing it; SpriteChanger then shows its
 * finished sprite for 1.5 seconds and loads the next still-pending objective from objectivesCopy,
 * whose order never changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public List<GameObject> objectives= new List<GameObject>();
    int nextObjectiveIndex;
    public int score;
    public PickableArea doggoDrop;
    int objSolved;
    public GameObject slowMalus;
    public GameObject smallMalus;
    public GameObject revertMalus;
    public GameObject teleportMalus;
    public List<GameObject> objectivesCopy;
    public GameObject slider;
    public Task taskPlace1;
    public Task taskPlace2;
    public Task taskPlace3;
    bool taskInit;

    private void Awake()
    {
        score=0;
        // The first three objectives fill the slots in Update, so refills start at index 3.
        nextObjectiveIndex = 3;
        
        taskInit = false;
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Waits until GameController has filled the list.
        if (objectives.Count >= 3 && taskInit==false)
        {
            taskSpriteCheck(taskPlace1, objectives[0]);
            taskPlace1.objective = objectives[0];
            taskSpriteCheck(taskPlace2, objectives[1]);
            taskPlace2.objective = objectives[1];
            taskSpriteCheck(taskPlace3, objectives[2]);
            taskPlace3.objective = objectives[2];

            taskInit = true;
            
        }

    }

    public List<GameObject> GetObjectives()
    {
        return objectives;
    }

    /// <summary>
    /// Linear search returning the first name match, or null.
    /// </summary>
    public GameObject GetObjective(string name)
    {
        foreach (var objective in objectives)
        {
            if (objective.name == name) return objective;
        }
        print("Returning Null -- Objective Not Found");
        return null;
    }
    
    public void DeleteObjective(GameObject objective)
    {
        objectives.Remove(objective);
       
        Task temp=null;
        if (taskPlace1.objective == objective)
        {
            temp = taskPlace1;
        }
        else if (taskPlace2.objective == objective)
        {
            temp = taskPlace2;
        }
        else if(taskPlace3.objective == objective)
        {
            temp = taskPlace3;
        }
      
        // temp stays null when the objective is in no slot; SpriteChanger then does nothing.
        StartCoroutine(SpriteChanger(temp, objective));
    }
    IEnumerator SpriteChanger(Task taskPlace, GameObject objective)
    {
        if (taskPlace!=null)
        {
            taskPlace.isEnded = true;
            taskSpriteCheck(taskPlace, taskPlace.objective, true);

            yield return new WaitForSeconds(1.5f);
            // Objectives already done outside the slots are skipped; when the copy runs out, the slot
            // keeps its finished sprite.
            while (nextObjectiveIndex < objectivesCopy.Count && !objectives.Contains(objectivesCopy[nextObjectiveIndex])) nextObjectiveIndex++;
            // E.g. copy A to G with index 3: if D was already done, the index moves to E, E is
            // shown and the index becomes 5.
            if (nextObjectiveIndex < objectivesCopy.Count)
            {
                taskSpriteCheck(taskPlace, objectivesCopy[nextObjectiveIndex]);

                taskPlace.objective = objectivesCopy[nextObjectiveIndex];
                taskPlace.isEnded = false;
                nextObjectiveIndex++;
            }
        }
        
        yield return null;
    }

    /// <summary>
    /// Doggo uses the doggoDrop area's sprites, since its drop target differs per player; other
    /// objectives supply theirs through IObjective.
    /// </summary>
    void taskSpriteCheck(Task task, GameObject objective, bool end=false)
    {
        if (objective.name == "Doggo")
        {
            if (!end)
            {
                task.GetComponent<SpriteRenderer>().sprite = doggoDrop.text;
            }
            else
            {
                task.GetComponent<SpriteRenderer>().sprite = doggoDrop.deadText;
            }
        }
        else
        {
            if (!end)
            {
                task.GetComponent<SpriteRenderer>().sprite = objective.GetComponent<IObjective>().text;
            }
            else
            {
                task.GetComponent<SpriteRenderer>().sprite = objective.GetComponent<IObjective>().deadText;
            }
        }
    }
}
