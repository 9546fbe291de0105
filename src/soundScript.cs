using UnityEngine;

/// <summary>
/// Added to the spawned character's model by GameContorl and PanelChange.
/// </summary>
public class soundScript : MonoBehaviour
{
}
