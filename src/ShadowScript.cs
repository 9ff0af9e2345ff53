/*
 * Fades a pooled shadow sprite. SetShadowData plays the given clip and starts minusAlpha, which
 * lowers alpha by shadowSpeed per second, taking about one second from 1, and then asks the shadow
 * manager to remove it. OnDisable stops the fade and resets alpha to 1, so a reused shadow starts
 * opaque.
 */
using UnityEngine;
using System.Collections;

public class ShadowScript : MonoBehaviour
{
	
	private tk2dSprite sprite;
	private tk2dSpriteAnimator anim;
	
	private GameObject shadowManager;

	private float alphaVal = 1.0f;
	private float shadowSpeed = 1.0f;

	void Awake()
	{
		sprite = GetComponent<tk2dSprite>();
		anim = GetComponent<tk2dSpriteAnimator>();
		
		shadowManager = GameObject.FindWithTag("ShadowManager");
	}

	void SetShadowData(string arg)
	{
		anim.Stop();
		anim.Play(arg);

		StartCoroutine(minusAlpha());
	}

	IEnumerator minusAlpha()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			alphaVal -= Time.deltaTime * shadowSpeed;
			
			if(alphaVal > 0)
			{
				sprite.color = new Color(0, 0, 0, alphaVal);
			}
			else
			{
				sprite.color = new Color(0, 0, 0, 0);
				break;
			}
		}
		
		shadowManager.SendMessage("RemoveShadow", gameObject);
	}

	void OnDisable()
	{
		StopAllCoroutines ();
		alphaVal = 1.0f;
	}
}
