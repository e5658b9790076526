/*
 * Flashes an icon: Flash sets the animator's Flash trigger after a delay, and FlashAmount writes a
 * value to the image material's _FlashAmount property.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_IconFlash : MonoBehaviour
{
	Image image;
	Animator anim;

	void Awake()
	{
		image = GetComponent<Image>();
		anim = GetComponent<Animator>();
	}

	public void Flash(float delayTime)
	{
		// Stopping the running coroutines first means only the most recently requested flash
		// fires.
		StopAllCoroutines();
		StartCoroutine(C_Flash(delayTime));
	}

	IEnumerator C_Flash(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		if (anim != null)
		{
			anim.SetTrigger("Flash");
		}
	}

	public void FlashAmount(float f)
	{
		image.material.SetFloat("_FlashAmount", f);
	}
}
