using UnityEngine;

[System.Serializable]
public class model : MonoBehaviour
{
	public static Transform createObject(string @object)
	{
		int random;

		if (@object.Contains(","))
		{
			@object = @object.Replace(" ", string.Empty);
			string[] splitObject = @object.Split(',');
			random = Random.Range(0, splitObject.Length);
			@object = splitObject[random];
		}

		GameObject structure = (GameObject)Resources.Load("Models/structures");
		Transform target = Instantiate(structure.transform.Find(@object), new Vector3(0, 0, 0), Quaternion.identity);

		return target;
	}
}
