// Stand-ins for the NGUI widgets and tweens that the game's UI uses; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";

	internal override string State()
	{
		return "\"" + text + "\"";
	}
}

public class UISlider : MonoBehaviour
{
	public float value;

	internal override string State()
	{
		return "value " + value.ToString("F3");
	}
}

public class UIPopupList : MonoBehaviour
{
}

public class UIToggle : MonoBehaviour
{
}

// While enabled, goes from "from" to "to" over the duration (or back), then stops.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	float factor, direction = 1;

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0 : 1;
		Sample(factor);
	}

	public void PlayForward()
	{
		direction = 1;
		enabled = true;
	}

	public void PlayReverse()
	{
		direction = -1;
		enabled = true;
	}

	void Update()
	{
		factor = System.Math.Clamp(factor + direction * Time.deltaTime / duration, 0, 1);
		Sample(factor);
		if (factor == (direction > 0 ? 1 : 0))
			enabled = false;
	}

	protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float f)
	{
		transform.localScale = from + (to - from) * f;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float f)
	{
		transform.localPosition = from + (to - from) * f;
	}
}
