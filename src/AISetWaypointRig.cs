using UnityEngine;

/// <summary>
/// The object is named WanderNet only while enabled; Awake saves the name restored on disable.
/// </summary>
public class AISetWaypointRig : MonoBehaviour
{
    private string _name = string.Empty;

    //Runs at Start -> Awake(), OnEnable()
    private void Awake()
    {
        _name = name;
    }

    //Runs at Start -> Awake(), OnEnable()
    private void OnEnable()
    {
        name = "WanderNet";
    }

    //Runs at Start -> OnDisable()
    private void OnDisable()
    {
        name = _name;
    }
}
