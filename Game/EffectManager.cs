using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A title effect: its UI Text stays hidden until PlayAnimation shows it and plays its animation
/// after the delay; the callback runs when the animation's length has passed.
/// </summary>
public class EffectManager : MonoBehaviour
{
	public float animationLength = 1f;

	public string Text
	{
		get { return Label.text; }
		set { Label.text = value; }
	}

	private UnityEngine.UI.Text Label
	{
		get { return GetComponentInChildren<UnityEngine.UI.Text>(); }
	}

	void Awake()
	{
		Label.enabled = false;
	}

	public void ResetAnimation()
	{
		StopAllCoroutines();
		Label.enabled = false;
		Animation anim = GetComponent<Animation>();
		if (anim)
		{
			anim.Stop();
		}
	}

	public void PlayAnimation(float delay, Action onFinished = null)
	{
		StartCoroutine(Play(delay, onFinished));
	}

	IEnumerator Play(float delay, Action onFinished)
	{
		yield return new WaitForSeconds(delay);
		Label.enabled = true;
		Animation anim = GetComponent<Animation>();
		if (anim)
		{
			anim.Play();
		}
		yield return new WaitForSeconds(animationLength);
		if (onFinished != null)
		{
			onFinished();
		}
	}
}
