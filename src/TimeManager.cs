using UnityEngine;
using System.Collections;

/// <summary>
/// Counts 3-2-1 before a run, then keeps the run's time and sends a wave of enemies every
/// waveInterval seconds until EndGame.
/// </summary>
public class TimeManager : MonoBehaviour
{
	public float waveInterval = 1.0f;

	private GameObject uiController;
	private GameObject em;
	private GameObject sm;
	private GameObject player;
	private PlayerScript plScript;

	bool isPlay = false;
	double playTime = 0;
	float waveTime = 0;

	void Start()
	{
		uiController = GameObject.FindWithTag("UIController");
		em = GameObject.FindWithTag("EnemyManager");
		sm = GameObject.FindWithTag("SoundManager");
		player = GameObject.FindWithTag("Player");
		plScript = player.GetComponent<PlayerScript>();
	}

	IEnumerator StartCount()
	{
		uiController.SendMessage("TalkBaloonOn");

		for(int count = 3; count > 0; count--)
		{
			uiController.SendMessage("SetCount", (float)count);
			yield return new WaitForSeconds(1.0f);
		}

		uiController.SendMessage("TalkBaloonOff");

		// The run begins: the player moves and spawning is let on.
		player.SendMessage("CountEnd");
		em.SendMessage("FreezeModeStop");
		sm.SendMessage("StartInGameBGM");
		isPlay = true;
	}

	void Update()
	{
		if(!isPlay || plScript.isPause)
			return;

		playTime += Time.deltaTime;
		uiController.SendMessage("SetPlayTime", playTime);

		waveTime += Time.deltaTime;
		if(waveTime >= waveInterval)
		{
			waveTime -= waveInterval;
			em.SendMessage("GenerateEnemy");
		}
	}

	void EndGame()
	{
		isPlay = false;
	}

	public double ReturnPlayTime()
	{
		return playTime;
	}
}
