// Stand-ins for 2D Toolkit's sprite and sprite animator: nothing is drawn; a clip only keeps time.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);

	internal override string State()
	{
		return color.a < 1 ? "alpha " + color.a.ToString("F2") : null;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	// The scene's clips by name: a length in seconds, and whether it loops.
	public Dictionary<string, (float length, bool loop)> clips = new Dictionary<string, (float length, bool loop)>();
	string current;
	float time;
	bool playing;

	public void Play(string name)
	{
		current = name;
		time = 0;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}

	public bool IsPlaying(string name)
	{
		return playing && current == name;
	}

	// A clip that does not loop stops at its end.
	void Update()
	{
		time += Time.deltaTime;
		if (playing && !clips[current].loop && time >= clips[current].length)
			playing = false;
	}

	internal override string State()
	{
		return playing ? "clip " + current : null;
	}
}
