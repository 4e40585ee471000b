/*
 * Declares a MonoBehaviour component with no fields and no behavior.
 */
using UnityEngine;

[System.Serializable]
public class fade : MonoBehaviour
{
	
}
