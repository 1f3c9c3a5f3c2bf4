/*
 * Gives an objective's task-slot sprites: text while pending, deadText once done.
 */
using UnityEngine;

public interface IObjective {
    Sprite text { get; set; }
    Sprite deadText { get; set; }


}
