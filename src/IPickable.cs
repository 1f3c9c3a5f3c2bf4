using UnityEngine;

//per ogni oggetto che si potrà raccogliere

public interface IPickable {
    /// <summary>
    /// Toggles between picking up and dropping under the given transform.
    /// </summary>
    void PickBehaviour(Transform father);
}
