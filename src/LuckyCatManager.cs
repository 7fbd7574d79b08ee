/*
 * Shows the lucky-cat panel as the application's active dialog, saves the unlock in PlayerData and
 * blocks game touch. It then starts a MEC timer that hides the panel after 2.5 seconds. DisableHud
 * undoes these steps and refreshes the lucky-cat display in the game UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;
using UnityEngine.UI;
using DG.Tweening;

public class LuckyCatManager : Singleton<LuckyCatManager>,IDialog {

	[SerializeField] private Transform _TransLuckyCat;


	private CoroutineHandle _CorHandlerDisappear;

	public void EnableHud()
	{
		if(!_TransLuckyCat.gameObject.activeSelf) _TransLuckyCat.gameObject.SetActive(true);
		PlayerData.SaveUnlockLuckyCat ("true");
		Singleton<ApplicationManager>.InstanceAwake ().SetDialog (this);
		GameManager.Instance.DisableTouch ();
		// Killing the pending timer makes a repeated show restart the full 2.5 s countdown.
		Timing.KillCoroutines (_CorHandlerDisappear);
		_CorHandlerDisappear = Timing.RunCoroutine (Disappear());
		Debug.Log ("------LuckyCatEnable------");
	}

	public void DisableHud()
	{
		// Stops the timer first, so a manual close does not leave a pending Disappear that would
		// run DisableHud a second time.
		Timing.KillCoroutines (_CorHandlerDisappear);
		if(_TransLuckyCat.gameObject.activeSelf) _TransLuckyCat.gameObject.SetActive(false);
		Singleton<ApplicationManager>.InstanceAwake ().DisableDialog ();
		GameManager.Instance.EnableTouch ();
		UIGameManager.Instance.UpdateLuckyCat ();
	}

	public IEnumerator<float> Disappear()
	{
		yield return Timing.WaitForSeconds(2.5f);
		DisableHud ();
	}
}
