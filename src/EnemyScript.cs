using UnityEngine;

/// <summary>
/// A pooled enemy: flies straight through its target, goes back to the pool once out of the field,
/// and ends the run when it touches the player.
/// </summary>
public class EnemyScript : MonoBehaviour
{
	public float moveSpeed = 3.0f;

	private EnemyManager emScript;
	private PlayerScript plScript;
	private GameObject _tm;

	Vector3 targetPos;
	Vector3 direction;
	bool isMove = false;

	void Awake()
	{
		emScript = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager>();
		plScript = GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
		_tm = GameObject.FindWithTag("TimeManager");
	}

	void SetTargerPos(Vector3 arg)
	{
		targetPos = arg;
	}

	void EnemyMoveStart()
	{
		direction = targetPos - transform.position;
		direction.z = 0;
		direction.Normalize();
		isMove = true;
	}

	void Update()
	{
		// Freeze, the time before a run and the end of a run all stop the enemies.
		if(!isMove || emScript.isStopEnemy || plScript.isPause)
			return;

		transform.position += direction * moveSpeed * Time.deltaTime;

		Vector3 pos = transform.position;
		if(pos.x < emScript.BottomL.position.x || pos.x > emScript.TopR.position.x ||
			pos.y < emScript.BottomL.position.y || pos.y > emScript.TopR.position.y)
		{
			isMove = false;
			emScript.ObjectDisable(gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// isStopEnemy is set by EndGame, so a run ends once.
		if(other.tag == "Player" && !emScript.isStopEnemy)
		{
			other.gameObject.SendMessage("PlayerDead");
			emScript.gameObject.SendMessage("EndGame");
			_tm.SendMessage("EndGame");
		}
	}
}
