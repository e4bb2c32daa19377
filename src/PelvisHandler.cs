using UnityEngine;

/// <summary>
/// Keeps a reference to a pelvis object. Start and Update do nothing.
/// </summary>
public class PelvisHandler : MonoBehaviour {
    public GameObject Pelvis;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
