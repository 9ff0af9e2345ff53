// Stand-ins for iTween's path component and MoveTo: the object goes from node to node in straight
// lines at the given speed.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void Awake()
	{
		paths[pathName] = this;
	}

	// The nodes of the enabled path of that name, or null.
	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		if (paths.TryGetValue(requestedName, out path) && path && path.enabled)
			return path.nodes.ToArray();
		Debug.Log("iTweenPath: no path named " + requestedName);
		return null;
	}
}

public class iTween : MonoBehaviour
{
	Vector3[] path;
	float speed;
	int next;

	// Takes "path" (the nodes) and "speed" (units a second).
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.path = (Vector3[])args["path"];
		tween.speed = (float)args["speed"];
	}

	void Update()
	{
		float step = speed * Time.deltaTime;
		while (next < path.Length)
		{
			Vector3 way = path[next] - transform.position;
			float length = way.magnitude;
			if (length > step)
			{
				transform.position += way * (step / length);
				return;
			}
			transform.position = path[next++];
			step -= length;
		}
		Destroy(this);
	}
}
