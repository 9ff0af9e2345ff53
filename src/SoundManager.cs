/*
 * Plays the game's audio sources on message, and each is skipped while isSoundOff is set. Title
 * music starts in Start, and Update stops it as soon as sound is turned off. AvoidSound does not
 * restart a clip already playing, while the other effects restart from the beginning.
 */
using UnityEngine;
using System;

public class SoundManager : MonoBehaviour 
{
	public AudioSource titleBGM;
	public AudioSource inGameBGM;
	public AudioSource playerDead;
	public AudioSource button;
	public AudioSource avoid;

	[System.NonSerialized]
	public bool isSoundOff = false;

	void Start()
	{
		StartTitleBGM ();
	}
	
	void StartTitleBGM()
	{
		if(!isSoundOff && !titleBGM.isPlaying)
		{
			titleBGM.Play();
		}
	}
	
	void StopTitleBGM()
	{
		titleBGM.Stop();
	}
	
	void StartInGameBGM()
	{
		if(!isSoundOff)
		{
			inGameBGM.Play();
		}
	}

	void StartPlayerDead()
	{
		if(!isSoundOff)
		{
			playerDead.Play();
		}
	}

	void ButtonSound()
	{
		if(!isSoundOff)
		{
			button.Play();
		}
	}

	void AvoidSound()
	{
		if(!isSoundOff && !avoid.isPlaying)
		{
			avoid.Play();
		}
	}

	void Update()
	{
		if(titleBGM.isPlaying && isSoundOff)
		{
			StopTitleBGM();
		}
	}
}
