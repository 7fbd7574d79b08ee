/*
 * Animates a cat icon by flipping its sprite between _IconUp and _IconDown on a MEC coroutine that
 * Start launches and OnDestroy kills. Each cycle waits 2 seconds and then makes five flips 0.25 s
 * apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;
using UnityEngine.UI;
using DG.Tweening;

public class LuckyCat : MonoBehaviour {

	private CoroutineHandle _ChangeIcon;
	private bool _IconChange;
	[SerializeField] private Image _IconCat;
	[SerializeField] private Sprite _IconUp;
	[SerializeField] private Sprite _IconDown;

	void Start()
	{
		_IconChange = true;
		InitChangeIcon ();
	}

	void OnDestroy()
	{
		Timing.KillCoroutines (_ChangeIcon);
	}

	private void InitChangeIcon()
	{
		// Kills any earlier loop first, so calling this again never leaves two loops flipping the
		// same image.
		Timing.KillCoroutines (_ChangeIcon);
		_ChangeIcon =Timing.RunCoroutine (ChangeIcon());
	}
	public IEnumerator<float> ChangeIcon()
	{
		while(true)
		{
			yield return Timing.WaitForSeconds (2.0f);
			// Five flips is an odd count, so the resting sprite alternates between cycles.
			// Starting with the flag true, the flips go Up, Down, Up, Down, Up and leave the flag
			// false, so the next cycle goes Down, Up, Down, Up, Down.
			_IconCat.sprite = _IconChange?_IconUp:_IconDown;
			_IconChange = !_IconChange;
			yield return Timing.WaitForSeconds (0.25f);
			_IconCat.sprite = _IconChange?_IconUp:_IconDown;
			_IconChange = !_IconChange;
			yield return Timing.WaitForSeconds (0.25f);
			_IconCat.sprite = _IconChange?_IconUp:_IconDown;
			_IconChange = !_IconChange;
			yield return Timing.WaitForSeconds (0.25f);
			_IconCat.sprite = _IconChange?_IconUp:_IconDown;
			_IconChange = !_IconChange;
			yield return Timing.WaitForSeconds (0.25f);
			_IconCat.sprite = _IconChange?_IconUp:_IconDown;
			_IconChange = !_IconChange;
		}

	}
}
