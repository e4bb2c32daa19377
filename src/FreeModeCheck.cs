using UnityEngine;

/// <summary>
/// Sits on each car: its cube is on in free roam and off in timed levels.
/// </summary>
public class FreeModeCheck : MonoBehaviour {
    public GameObject Cube;

    public void ActiveCube()
    {
        Cube.SetActive(true);
    }
    public void DeactiveCube()
    {
        Cube.SetActive(false);
    }
}
