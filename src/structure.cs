/*
 * Component that planet and shop add to placed cities, forests and purchased items.
 */
using UnityEngine;

[System.Serializable]
public class structure : MonoBehaviour {
	
	public int timer;
	
}
