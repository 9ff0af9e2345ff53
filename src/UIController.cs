/*
 * Drives the game's screens and HUD. Start shows the title and idle animation, hides every other
 * panel, and finds the time, enemy, sound and player objects by tag. Most work with other objects
 * goes through SendMessage by method name, so renaming a receiving method quietly breaks the call.
 * The start button hides the title, sets the player's speed and normalisation, stops the title
 * music and asks the time manager to begin the count. In play, SetCount and SetPlayTime update the
 * labels, and EndGame saves the best time and opens the result panels. Pausing is allowed only
 * while no title, result or pause panel is showing, and restarting reloads the Main scene, which
 * runs Start again.
 */
using UnityEngine;
using System;
using System.Text;

public class UIController : MonoBehaviour {
	private GameObject _tm;
	private GameObject em;
	private GameObject sm;
	private GameObject player;

	//idleアニメーションオブジェクト
	public GameObject idleAnimation;

	//Freezeゲージ
	public UISlider freezeGuage;

	public GameObject countLabel;	//カウントラベルオブジェクト

	public UILabel timeLabel;		//経過時間ラベル

	public UIPopupList speedPopupList;	//スピードポップアップ
	public UIToggle toggleNormalized;	//正規化チェック

	public GameObject titleObjs;		//タイトルオブジェクトたち
	public GameObject labelObjs;	//ラベルオブジェクトたち
	public GameObject talkBaloonObjs;	//会話吹き出しオブジェクトたち
	public GameObject resultVirus;		//ウイルスリザルトオブジェクト
	public GameObject resultObjs;	//リザルトオブジェクトたち
	public GameObject pauseObjs;	//ポーズオブジェクトたち

	public GameObject popBannerObj;	//ゲーム終了時のポップバナーオブジェクト

	//音楽
	public UILabel soundLabel;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start(){
		//待機アニメーションをオン
		idleAnimation.SetActive (true);

		//ポーズオブジェクトをオフ
		pauseObjs.SetActive(false);

		//オブジェクトの取得
		_tm = GameObject.FindWithTag ("TimeManager");
		em = GameObject.FindWithTag ("EnemyManager");
		// sm must be found here, before SetSoundText runs at the end of Start, because
		// SetSoundText reads the SoundManager through it.
		sm = GameObject.FindWithTag ("SoundManager");
		player = GameObject.FindWithTag ("Player");

		//カウントラベル
		countLabel.SetActive(false);

		//タイトルオブジェクトオン
		titleObjs.SetActive(true);

		//ラベルオブジェクトをオフ
		labelObjs.SetActive(false);

		//リザルトオブジェクトをオフ
		resultObjs.SetActive(false);

		//ウイルスリザルトオブジェクトをオフ
		resultVirus.SetActive(false);

		//吹き出しをオフ
		talkBaloonObjs.SetActive (false);

		//Sound On-Off
		SetSoundText ();

	}

	/// <summary>
	/// The label names the action a press would take: while sound is on it reads SOUND OFF, and the
	/// title music is started.
	/// </summary>
	private void SetSoundText(){
		if (sm.GetComponent<SoundManager>().isSoundOff == false) {
			sm.SendMessage ("StartTitleBGM");
	       	soundLabel.text = "SOUND OFF";
		} else {
	       	soundLabel.text = "SOUND ON";
		}
	}

	//Sound On-Off
	public void ChangeSound(){
		// Flips the stored flag and then refreshes the label, so after each press the label
		// matches the flag.
		sm.GetComponent<SoundManager> ().isSoundOff = !sm.GetComponent<SoundManager> ().isSoundOff;
		SetSoundText ();
	}

	/// <summary>
	/// スタートボタン
	/// </summary>
	public void StartButton(GameObject buttonObj){
		//広告スタート
		ADManager.instance.StartGame();

		//ボタンSE
		sm.SendMessage ("ButtonSound");

		//タイトルオブジェクトオフ
		titleObjs.SetActive(false);

		//ラベルオブジェクトオン
		labelObjs.SetActive(true);
		
		//待機アニメーションをオフ
		idleAnimation.SetActive (false);

		//ゲームスピードを戻す
		player.SendMessage ("SetSpeed", "0.6");

		//正規化をしない
		player.SendMessage ("SetNormalize", false);

		//Speedポップアップを非表示
		speedPopupList.gameObject.SetActive(false);

		//正規化の表示を非表示
		toggleNormalized.gameObject.SetActive(false);

		//ボタンオブジェクトを非表示(今回はスタートボタンなので、スタートボタンを非表示)
		buttonObj.SetActive(false);

		//タイトルBGM終了
		sm.SendMessage ("StopTitleBGM");

		//残機の表示
		_tm.SendMessage ("StartCount");
	}

	/// <summary>
	/// 吹き出し表示
	/// </summary>
	private void TalkBaloonOn(){
		talkBaloonObjs.SetActive (true);
	}

	/// <summary>
	/// 吹き出し非表示
	/// </summary>
	private void TalkBaloonOff(){
		talkBaloonObjs.SetActive (false);
	}

	/// <summary>
	/// ポップバナーを表示する
	/// </summary>
	private void ViewPopBanner(){
		popBannerObj.SetActive (true);
	}

	/// <summary>
	/// ゲームの終了
	/// </summary>
	void EndGame(){
		//ラベルオブジェクトをオフ
		labelObjs.SetActive (false);

		//広告の表示
		ADManager.instance.ViewTopBanner ();

		//リザルトリワードリンク 
		ADManager.instance.ResultViewRewardLink();

		//SkipableAD(All Sceneあたり終了1分前に表示を少しでもあげる)
		ADManager.instance.ViewAllScreenADBanner ();

		//Scoreの登録(BestScore)
		if (!PlayerPrefs.HasKey ("BestScore")) {
			// On the first game there is no best time, so the current time is saved; the two
			// values then compare equal, and the else branch writes the same value again.
			PlayerPrefs.SetString ("BestScore", _tm.GetComponent<TimeManager> ().ReturnPlayTime ().ToString ());
		}
		//BestScoreと比較
		double befoScore = Convert.ToDouble (PlayerPrefs.GetString ("BestScore"));
		double playTime = _tm.GetComponent<TimeManager> ().ReturnPlayTime ();

		//クリアタイムの表示
		DateTime origin = new DateTime (2000, 1, 1, 0, 0, 0);
		string bestPlayTime = string.Empty;

		//BestScoreの方が長い
		if(befoScore > playTime){
			// A longer time counts as better: with a best of 75.5 and a play time of 60, the best
			// stays and shows as 01:15.50.
			bestPlayTime = origin.AddSeconds (befoScore).ToString("mm:ss.ff");
		}else{
			//更新
			PlayerPrefs.SetString ("BestScore", _tm.GetComponent<TimeManager> ().ReturnPlayTime ().ToString ());
			// The best time is stored as text, and the mm:ss.ff format drops hours, so a time past
			// 60 minutes wraps around in the shown result.
			bestPlayTime = origin.AddSeconds (playTime).ToString("mm:ss.ff");
		}

		// These labels are found by child name, so renaming 304_Label, BestScoreObj or 306_Label
		// in the scene breaks the lookups.
		resultObjs.transform.FindChild ("304_Label").GetComponent<UILabel> ().text = origin.AddSeconds (playTime).ToString ("mm:ss.ff");
		resultObjs.transform.FindChild ("BestScoreObj").FindChild ("306_Label").GetComponent<UILabel> ().text = bestPlayTime;

		//ウイルスリザルトオブジェクトをオン
		resultVirus.SetActive (true);
		
		//リザルトオブジェクトをオン
		resultObjs.SetActive (true);
	}

	/// <summary>
	/// ゲームポーズ
	/// </summary>
	void PauseGame(){
		//ポーズ可能なら
		if (resultObjs.activeSelf == false && titleObjs.activeSelf == false && pauseObjs.activeSelf == false) {
			//ポーズ
			player.GetComponent<PlayerScript>().isPause = true;
			
			//ポーズオブジェクト表示
			pauseObjs.SetActive(true);

			//ポーズ状態
			player.SendMessage("SetPauseState");
		}
	}

	/// <summary>
	/// ゲーム再開
	/// </summary>
	public void ResumeGame(){
		//ボタンSE再生
		sm.SendMessage ("ButtonSound");

		//ポーズオブジェクト非表示
		pauseObjs.SetActive(false);

		//ポーズ解除
		player.GetComponent<PlayerScript>().isPause = false;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public void QuitGame(){
		//ボタンSE再生
		sm.SendMessage ("ButtonSound");

		//終了
		Application.Quit();
	}

	//動画シェア
	public void ShareVideo(){
	}

	/// <summary>
	/// リスタート
	/// </summary>
	public void ReStartButton(){
		//ボタンSE
		sm.SendMessage ("ButtonSound");

		//広告スタートを押さないとクリア表示出ない設定だけど、
		//ゲームオーバーで出したいので、ここで
		ADManager.instance.StartGame();

		//リロード
		Application.LoadLevel ("Main");
	}

	/// <summary>
	/// カウント設定
	/// </summary>
	private void SetCount(float arg){

		countLabel.SetActive (true);

		//ラベル変更
		countLabel.GetComponent<UILabel>().text = arg.ToString();

		//Tweenの初期化
		countLabel.GetComponent<TweenPosition>().ResetToBeginning();
		// Resetting both tweens before playing them makes the count animation start over for every
		// new number.
		countLabel.GetComponent<TweenScale>().ResetToBeginning();
		countLabel.GetComponent<TweenPosition>().PlayForward();
		countLabel.GetComponent<TweenScale>().PlayForward();
	}

	/// <summary>
	/// 経過時間を設定する
	/// </summary>
	private void SetPlayTime(double arg){
		//補正値:2000年1月1日 00:00:00
		DateTime origin = new DateTime(2000, 1, 1, 0, 0, 0);
		
		//経過時間
		string playTime = origin.AddSeconds (arg).ToString ("mm:ss.ff");
		
		//label update
		timeLabel.text = playTime;
	}
	
	/// <summary>
	/// Freezeボタン
	/// </summary>
	private void FreezeStart(){
		//ゲージがある
		if (freezeGuage.value > 0.0f) {
			//Enemy
			em.SendMessage ("FreezeModeStart");
			
			//ゲージ調整
			float guageValue = freezeGuage.value;
			// Takes 0.1 off the gauge per second of frame time, so a full slider value of 1 lasts
			// about ten seconds if this runs every frame; the clamp keeps the value from going
			// below zero.
			guageValue -= Time.deltaTime * 0.1f;
			//0以下にならないように
			if (guageValue < 0.0f)
				guageValue = 0.0f;
			
			//ゲージセット
			freezeGuage.value = guageValue;
		} 
		//ゲージがない
		else {
			// With the gauge empty, the enemies are told to stop freezing, which is the same
			// message FreezeStop sends.
			em.SendMessage ("FreezeModeStop");
		}
	}
	
	private void FreezeStop(){
		em.SendMessage ("FreezeModeStop");
	}
}
