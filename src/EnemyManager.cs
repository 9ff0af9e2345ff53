/*
 * Spawns enemies from a pool of 2000 prefab copies unless spawning is stopped or the player is
 * paused. Each GenerateEnemy call takes four enemies. Three start on the top, right and left edges
 * and head for the player's current position. The fourth crosses the screen on a route that
 * rotates through four cases by CreateCount. The freeze handlers and EndGame toggle isStopEnemy,
 * which PlayerScript also reads to shrink the player, and ObjectDisable hands an enemy back to the
 * pool.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour 
{
	public GameObject enemyPrefab;
	private PlayerScript plScript;
	private Transform playerTm;
	/// <summary>
	/// Cycles from 1 to 4 in GenerateEnemy and picks the fourth enemy's route.
	/// </summary>
	private int CreateCount = 0;
	
	public Transform BottomL;
	public Transform BottomR;
	public Transform TopL;
	public Transform TopR;
	
	[System.NonSerialized]
	public bool isStopEnemy = false;
	
	public GameObject freezeSprite;

	/// <summary>
	/// Create builds every copy up front and NewItem never grows the table, so this caps live
	/// enemies; each spawn needs four free.
	/// </summary>
	int poolCount = 2000;
	MemoryPool pool = new MemoryPool ();
	
	// Use this for initialization
	void Start () 
	{
		playerTm = GameObject.FindWithTag("Player").transform;
		plScript = playerTm.GetComponent<PlayerScript>();
		pool.Create(enemyPrefab, poolCount);
		
		// Spawning starts stopped; in this file only FreezeModeStop sets the flag back to false.
		isStopEnemy = true;
	}
	
	void FreezeModeStart()
	{
		if(!isStopEnemy)
		{
			isStopEnemy = true;
		}
		
		if(!freezeSprite.activeSelf)
		{
			freezeSprite.SetActive(true);
		}
	}
	
	void FreezeModeStop()
	{
		isStopEnemy = false;
		if(freezeSprite.activeSelf)
		{
			freezeSprite.SetActive(false);
		}
	}
	
	void OnApplicationQuit()
	{
		pool.Dispose ();
	}
	
	void EndGame()
	{
		isStopEnemy = true;
	}

	void GenerateEnemy()
	{
		// 정지상태이거나 pause상태면 적을 발생시키지 않는다.
		if(isStopEnemy || plScript.isPause)
			return;

		CreateCount ++;
		
		GameObject Enemy1 = pool.NewItem();
		GameObject Enemy2 = pool.NewItem();
		GameObject Enemy3 = pool.NewItem();
		GameObject Enemy4 = pool.NewItem();
		
		//풀 조절이 필요할 때
		if(Enemy1 == null || Enemy2 == null || Enemy3 == null || Enemy4 == null)
		{
			Debug.Log("아이템 수 모자람!!!!!!!!!!! 재조절 필요함!!!!");
			return;
		}
		
		Enemy1.transform.position = new Vector3(Random.Range(TopL.position.x, TopR.position.x), TopL.position.y, 0f);
		Enemy2.transform.position = new Vector3(TopR.position.x, Random.Range(BottomR.position.y, TopR.position.y), 0f );
		Enemy3.transform.position = new Vector3(BottomL.position.x, Random.Range(BottomL.position.y, TopL.position.y), 0f );
		
		Enemy1.name = "1 item";
		Enemy2.name = "2 item";
		Enemy3.name = "4 item";
		Enemy4.name = "5 item";
		
		Enemy1.SendMessage ("SetTargerPos", playerTm.localPosition);
		Enemy2.SendMessage ("SetTargerPos", playerTm.localPosition);
		Enemy3.SendMessage ("SetTargerPos", playerTm.localPosition);
		
		// For example, CreateCount 1 sends enemy 4 from a random top point to a random bottom
		// point. 2 sends it from the right edge to the left, 3 from bottom to top, and 4 from left
		// to right.
		if(CreateCount == 1)
		{
			Enemy4.transform.position = new Vector3(Random.Range (TopL.position.x, TopR.position.x), TopL.position.y, 0);
			Enemy4.SendMessage("SetTargerPos", new Vector3(Random.Range (BottomL.position.x, BottomR.position.x), BottomL.position.y, 0));
		}
		else if (CreateCount == 2)
		{
			Enemy4.transform.position = new Vector3(TopR.position.x, Random.Range (BottomR.position.y, TopR.position.y), 0);
			Enemy4.SendMessage("SetTargerPos", new Vector3(BottomL.position.x, Random.Range (BottomL.position.y, TopL.position.y), 0));
		}
		else if(CreateCount == 3)
		{
			Enemy4.transform.position = new Vector3(Random.Range (BottomL.position.x, BottomR.position.x), BottomL.position.y, 0);
			Enemy4.SendMessage("SetTargerPos",  new Vector3(Random.Range (TopL.position.x, TopR.position.x), TopL.position.y, 0));
		}
		else if(CreateCount == 4)
		{
			Enemy4.transform.position = new Vector3(BottomL.position.x, Random.Range (BottomL.position.y, TopL.position.y), 0);
			Enemy4.SendMessage("SetTargerPos",  new Vector3(TopR.position.x, Random.Range (BottomR.position.y, TopR.position.y), 0));
		}
		
		Enemy1.SendMessage ("EnemyMoveStart");
		Enemy2.SendMessage ("EnemyMoveStart");
		Enemy3.SendMessage ("EnemyMoveStart");
		Enemy4.SendMessage ("EnemyMoveStart");
		
		// Reset after the fourth case so that the next call's increment gives 1 again.
		if(CreateCount == 4)
		{
			CreateCount = 0;
		}
	}
	
	public void ObjectDisable(GameObject Obj)
	{
		// RemoveItem matches the object by reference, deactivates it and marks it free; an object
		// not from this pool is ignored.
		pool.RemoveItem(Obj);
	}
}
