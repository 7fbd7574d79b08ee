/*
 * Shows and hides a message popup and sets its text. Each method returns without effect when the
 * serialized reference it needs is unassigned, and Init does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using MEC;
using DG.Tweening;

public class UIMessageManager : MonoBehaviour
{
	[Header ("UI")]
	[SerializeField] private Transform _TransformBonusHud;

	[Header ("Text")]
	[SerializeField] private Text _MessageText;

	public void Init()
	{

	}

	public void EnableHud()
	{
		if (_TransformBonusHud == null) {
			return;
		}
		_TransformBonusHud.gameObject.SetActive (true);
		// The scale starts at zero and grows to 1 over 0.2 s with an OutBack overshoot, so the
		// popup pops in. Close hides it at once with no tween.
		_TransformBonusHud.localScale = Vector3.zero;
		_TransformBonusHud.DOScale (1.0f, 0.2f).SetEase(Ease.OutBack);
	}

	public void Close()
	{
		if (_TransformBonusHud == null) {
			return;
		}
		_TransformBonusHud.gameObject.SetActive (false);
	}

	public void SetMessage(string text)
	{
		if (_MessageText == null) {
			return;
		}
		_MessageText.text = text;
	}

}
