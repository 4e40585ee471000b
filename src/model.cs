/*
 * Instantiates a named child of the structures model resource; a comma-separated name, with its
 * spaces removed, picks one entry at random, e.g. "a, b" gives a or b.
 */
using UnityEngine;

[System.Serializable]
public class model : MonoBehaviour
{
	public static Transform createObject(string @object)
	{
		if (@object.Contains(","))
		{
			@object = @object.Replace(" ", string.Empty);
			string[] splitObject = @object.Split(',');
			@object = splitObject[Random.Range(0, splitObject.Length)];
		}

		GameObject structure = (GameObject)Resources.Load("Models/structures");
		return Instantiate(structure.transform.Find(@object), new Vector3(0, 0, 0), Quaternion.identity);
	}
}
