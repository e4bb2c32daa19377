using UnityEngine;

/// <summary>
/// One level's data, filled in the inspector: the spawn point and the seconds the level allows.
/// </summary>
[System.Serializable]
public class SelectedLevelInfo {
    public Transform position;
    public float Time;
}
