// Stand-in for the crowd package's spawn node `u` (outside code, not available here): it holds a
// prefab and keeps the asked number of spawned copies of it as its children.
using System.Collections.Generic;
using UnityEngine;

public class u : MonoBehaviour
{
	public GameObject prefab;
	readonly List<GameObject> spawned = new List<GameObject>();

	public void ResetAmount(int amount)
	{
		spawned.RemoveAll(s => !s);
		while (spawned.Count > amount)
		{
			Destroy(spawned[spawned.Count - 1]);
			spawned.RemoveAt(spawned.Count - 1);
		}
		while (prefab && spawned.Count < amount)
		{
			var copy = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
			copy.transform.parent = transform;
			spawned.Add(copy);
		}
	}
}
