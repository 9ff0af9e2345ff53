using UnityEngine;

/// <summary>
/// Spawns fading trail copies of the player from a pool of 50.
/// </summary>
public class PlayerShadowManager : MonoBehaviour
{
	public GameObject shadowPrefabs;
	GameObject player;
	int poolCount = 50;
	MemoryPool pool = new MemoryPool ();

	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindWithTag ("Player");
		pool.Create(shadowPrefabs, poolCount);
	}
	
	void CreateShadow (string arg)
	{
		// NewItem returns null once all 50 are active; then no shadow is made.
		GameObject shadow = pool.NewItem ();
		if(shadow == null)
			return;
		// z + 0.2 places the shadow behind the player.
		shadow.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z + 0.2f);
		shadow.transform.localScale = player.transform.localScale;
		
		shadow.SendMessage ("SetShadowData", arg);
	}
	
	void RemoveShadow (GameObject obj)
	{
		pool.RemoveItem (obj);
	}
	
	void OnApplicationQuit()
	{
		pool.Dispose();
	}
}
