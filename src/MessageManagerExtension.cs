/*
 * Lets any MonoBehaviour show or close a message through the MessageManager singleton. ShowMessage
 * does nothing when no instance is available.
 */
using UnityEngine;

public static class MessageManagerExtension {

	public static void ShowMessage(this MonoBehaviour mono, string message)
	{
		if (Singleton<MessageManager>.InstanceAwake () == null) {
			return;
		}
		Singleton<MessageManager>.Instance.ShowMessage (message);
	}

	public static void CloseMessage(this MonoBehaviour mono)
	{
		Singleton<MessageManager>.Instance.DisableHud ();
	}

}
