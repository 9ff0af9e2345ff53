/*
 * Runs the player through idle, play and dead states. In play, Update reads touches or editor keys
 * to move the CharacterController and shifts the iTweenPath nodes to follow the player. It also
 * shrinks the player and spawns shadows while EnemyManager's isStopEnemy is set, and picks a walk
 * clip from the last direction. The Android back key works in every state. Touches are split at
 * the cross line: above it they steer, below it they ask the UI controller to freeze. PlayerDead
 * plays the death clips and tweens along a path before ending the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerScript : MonoBehaviour 
{    
	enum PLAYERSTATE
	{
		IDLE 	= -1, 
		PLAY 	= 0,
		DEAD 	= 1
	}
	
	/// <summary>
	/// Stays IDLE until CountEnd switches to PLAY; only PLAY handles input and movement.
	/// </summary>
	PLAYERSTATE playerState = PLAYERSTATE.IDLE;
	
	tk2dSpriteAnimator anim;
	
	string currentClipName;
	string beforeClipName;
	
	bool isChangeAnim = false;
	
	GameObject sm;          //사운드 매니저
	EnemyManager emScript;
	GameObject shadowManager;
	
	List<Vector3> pathNodes;

	/// <summary>
	/// -1 means no finger owns that area; each area follows only the first finger that began in it.
	/// </summary>
	int moveFingerId = -1;
	int freezeFingerId = -1;

	CharacterController cc;
	GameObject uiController;
	public GameObject crossLineObj;
	
	Rect freezeRect;
	Rect moveRect;

	float moveSpeed;
	
	float sensitivity;
	
	TweenScale ts;
	
	//회전 방향값
	Vector3 direction;
	Vector2 touchBeganPos;

	bool isNormalized;
	bool isSmallPlayer = false;
	
	[System.NonSerialized]
	public bool isPause = false;
	
	// Use this for initialization
	void Start () 
	{
		cc = GetComponent<CharacterController>();
		anim = GetComponent<tk2dSpriteAnimator>();
		uiController = GameObject.FindWithTag("UIController");

		sm = GameObject.FindWithTag("SoundManager");
		shadowManager = GameObject.FindWithTag("ShadowManager");

		emScript = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager>();
		
		ts = GetComponent<TweenScale>();
		

		// Screen y grows upward, so freezeRect covers the screen below the cross line and moveRect
		// the part above it.
		float cLimit = Camera.main.WorldToScreenPoint (crossLineObj.transform.position).y;

		freezeRect = new Rect(0, 0, Screen.width, cLimit);
		moveRect = new Rect(0, cLimit, Screen.width, Screen.height - cLimit);

		pathNodes = GetComponent<iTweenPath> ().nodes;

		currentClipName = "Idle";
		beforeClipName = "Idle";
	}
	
	void SetSpeed(string arg)
	{
		// Convert.ToSingle throws a FormatException on text that is not a number.
		moveSpeed = System.Convert.ToSingle(arg);
	}
	
	void SetNormalize(bool arg)
	{
		isNormalized = arg;
	}
	
	void CountEnd()
	{
		playerState = PLAYERSTATE.PLAY;
	}
	
	IEnumerator PlayerDead()
	{
		playerState = PLAYERSTATE.DEAD;

		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -5f);
		
		sm.SendMessage("StartPlayerDead");
		
		anim.Stop();
		anim.Play ("Death1");
		
		// Waits frame by frame until Death1 finishes before starting Death2.
		while(anim.IsPlaying ("Death1"))
			yield return null;
		
		anim.Stop ();
		anim.Play ("Death2");
		
		Hashtable hashTable = new Hashtable();
		hashTable.Add("path", iTweenPath.GetPath("Death2"));
		hashTable.Add("speed", 0.5f);
		
		
		iTween.MoveTo(gameObject, hashTable);
		
		
		yield return new WaitForSeconds (4.0f);
		// EndGame is sent 4 seconds after the path tween starts, whether or not the tween has
		// finished.
		uiController.SendMessage("EndGame");
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(playerState)
		{
		case PLAYERSTATE.IDLE:
			CheckEscapeButton();
			break;
		case PLAYERSTATE.PLAY:
			MultiInputProcess();
			
			ChangeITweenPath();
			
			FreezeMode();
			
			SetPlayerAnimation();
			
			CheckEscapeButton();
			break;
		case PLAYERSTATE.DEAD:
			CheckEscapeButton();
			break;
		}
		
	}
	
	void FreezeMode()
	{
		if(emScript.isStopEnemy)
		{
			if(!isSmallPlayer)
			{
				isSmallPlayer = true;
				// Resetting first makes the shrink replay from its start on each freeze.
				ts.ResetToBeginning();
				ts.enabled = true;
				ts.PlayForward();
				// Started by name so the StopCoroutine("MakeShadow") below can stop it; the string
				// form only stops coroutines started by string.
				StartCoroutine("MakeShadow");
			}
		}
		else
		{
			if(isSmallPlayer)
			{
				isSmallPlayer = false;
				ts.PlayReverse();
				StopCoroutine("MakeShadow");
			}
		}
	}
	
	IEnumerator MakeShadow()
	{
		while(true)
		{
			// Sends the current clip name so each shadow shows the same animation, one every 0.05
			// seconds, or about 20 a second.
			shadowManager.SendMessage ("CreateShadow", currentClipName);
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	void ChangeITweenPath()
	{
		// The offset is taken from the first node before the loop changes it. For example, node 0
		// at (1,2) and the player at (4,6) move every node by (3,4), and z is forced to -5.
		Vector3 targetPos = transform.localPosition - pathNodes[0];
		
		for(int i=0; i<pathNodes.Count; i++)
		{
			pathNodes[i] = new Vector3(targetPos.x + pathNodes[i].x, targetPos.y + pathNodes[i].y, -5f);
		}
	}
	
	void MultiInputProcess()
	{
		if(isPause) return;
		
		//유니티 에디터용
		if(Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.OSXEditor)
		{
			float hz = Input.GetAxis("Horizontal");
			float vz = Input.GetAxis("Vertical");
			
			direction = Vector3.up * vz + Vector3.right * hz;
			direction.z = 0;
			
			cc.Move(direction * Time.deltaTime * moveSpeed);
			
			if(Input.GetKey(KeyCode.Space))
			{
				uiController.SendMessage("FreezeStart");
			}
			else
			{
				uiController.SendMessage("FreezeStop");
			}
		}
		else
		{
			if(Input.touches.Length <= 0)
			{
				if(!anim.IsPlaying("Idle"))
				{
					currentClipName = "Idle";
					anim.Play (currentClipName);
				}
			}
			else
			{
				for(int i=0; i<Input.touchCount; ++i)
				{
					Touch fingerTouch = Input.GetTouch(i);
					
					switch(fingerTouch.phase)
					{
					case TouchPhase.Began:
						//사각 영역 계산
						if(moveRect.Contains(fingerTouch.position) && moveFingerId == -1)
						{
							moveFingerId = fingerTouch.fingerId;
							// Holds the first frame's delta, which each later Moved delta is added
							// to.
							touchBeganPos = fingerTouch.deltaPosition;
							
							sm.SendMessage("AvoidSound");
						}
						else if(freezeRect.Contains(fingerTouch.position) && freezeFingerId == -1)
						{
							freezeFingerId = fingerTouch.fingerId;
						}
						break;
					case TouchPhase.Moved:
						if(fingerTouch.fingerId == moveFingerId)
						{
							Vector2 getTouchPos = fingerTouch.deltaPosition;
							
							// The direction is this frame's drag plus the stored starting delta,
							// not the finger's total travel.
							getTouchPos += touchBeganPos;
							
							MovePlayer(getTouchPos);
						}
						else if(fingerTouch.fingerId == freezeFingerId)
						{
							// Holding or dragging the lower finger sends FreezeStart every frame,
							// and lifting it sends FreezeStop once.
							uiController.SendMessage("FreezeStart");
						}
						break;
					case TouchPhase.Stationary:
						if(fingerTouch.fingerId == freezeFingerId) 
						{
							uiController.SendMessage("FreezeStart");
						}
						break;
					case TouchPhase.Canceled:
					case TouchPhase.Ended:
						if(fingerTouch.fingerId == moveFingerId)
						{
							currentClipName = "Idle";
							anim.Play (currentClipName);
							
							moveFingerId = -1;
							touchBeganPos = Vector3.zero;
							// The lifted finger leaves no direction, or SetPlayerAnimation would replay its clip over Idle.
							direction = Vector3.zero;
						}
						else if(fingerTouch.fingerId == freezeFingerId)
						{
							freezeFingerId = -1;
							uiController.SendMessage("FreezeStop");
						}
						break;
					}
				}
			}
		}
	}

	void SetPauseState()
	{
		// Clearing the ids drops fingers held across a pause, so after resume a new touch must
		// begin in an area before it steers or freezes.
		moveFingerId = -1;
		touchBeganPos = Vector3.zero;
		freezeFingerId = -1;

		uiController.SendMessage("FreezeStop");
	}

	void CheckEscapeButton()
	{
		if(Application.platform == RuntimePlatform.Android &&
			Input.GetKeyDown(KeyCode.Escape)) //백버튼 누를 때  
		{
			sm.SendMessage("ButtonSound");
			
			// When idle or dead, the back key shows the pop banner; during play it pauses.
			if(playerState == PLAYERSTATE.IDLE || playerState == PLAYERSTATE.DEAD)
			{
				uiController.SendMessage("ViewPopBanner");
			}
			else
			{
				uiController.SendMessage("PauseGame");
			}
		}
	}
	
	void SetPlayerAnimation()
	{
		// X축 
		if(Mathf.Abs(direction.x) >= Mathf.Abs (direction.y))
		{
			if(direction.x > 0)
			{
				//애니메이션이 플레이 중이지 않을 때 플레이 요청 함
				if(!anim.IsPlaying("Right")) 
				{
					StartCoroutine(ChangeAnimation ("Right"));
				}
			}
			else if(direction.x < 0)
			{
				//애니메이션이 플레이 중이지 않을 때 플레이 요칟함
				if(!anim.IsPlaying ("Left"))
					StartCoroutine(ChangeAnimation ("Left"));
			}
		}
		//Y축
		else if(Mathf.Abs(direction.x) <= Mathf.Abs(direction.y))
		{
			if(direction.y > 0)
			{
				if(!anim.IsPlaying ("Up"))
				{
					StartCoroutine(ChangeAnimation ("Up"));
				}
			}
			else if(direction.y < 0)
			{
				if(!anim.IsPlaying ("Down"))
					StartCoroutine(ChangeAnimation ("Down"));
			}
		}
	}
	
	IEnumerator ChangeAnimation(string arg)
	{
		beforeClipName = currentClipName;
		currentClipName = arg;
		
		//시계 방향 체크
		if((beforeClipName == "Up" && currentClipName == "Left") ||
			beforeClipName == "Left" && currentClipName == "Up" ||
			beforeClipName == "Up" && currentClipName == "Right" ||
			beforeClipName == "Right" && currentClipName == "Up" ||

			beforeClipName == "Down" && currentClipName == "Left" ||
			beforeClipName == "Left" && currentClipName == "Down" ||
			beforeClipName == "Down" && currentClipName == "Right" ||
			beforeClipName == "Right" && currentClipName == "Down")
		{
			if(!isChangeAnim)
			{
				isChangeAnim = true;
				anim.Stop ();
				anim.Play (currentClipName);

				yield return new WaitForSeconds(0.8f);
				
				isChangeAnim = false;
			}
		}
		else
		{
			anim.Play (currentClipName);
		}
	}
	
	// 고정된 거리를 주어 플레이어의 움직임 계산
	void MovePlayer (Vector2 touchPos)
	{
		// 스크린 좌표에서 터치한 방향에 대한 벡터를 계산
		direction = new Vector3 (touchPos.x, touchPos.y, 0);
		
		float hz = Mathf.Abs(direction.x);
		float vz = Mathf.Abs (direction.y);
		
		// Moves only when either component's size exceeds sensitivity; with isNormalized set,
		// speed no longer depends on drag length.
		if(hz > sensitivity || vz > sensitivity)
		{
			// 시선의 z방향 벡터는 어뜨ㅏㅇ게 되든 상관없으니...
			direction.z = 0;
			
			if(isNormalized)
				direction.Normalize ();
			
			// 플레이어를 이동
			cc.Move (direction * Time.deltaTime * moveSpeed);
		}
	}
}
