using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingManager : Singleton<LoadingManager>
{
    [SerializeField] private Transform _TransformLoadingHud;

    [SerializeField] private Text _TextMessage;

    private Action _OnStart;

    private Action _OnEnd;

    public LoadingManager RegisterEvent(Action onStart, Action onEnd)
    {
        _OnStart = onStart;
        _OnEnd = onEnd;
        return this;
    }

    /// <summary>
    /// Loads the scene between the registered actions (each used once). The loading screen with
    /// the message is shown first when isShowHud, and hidden at the end when isHideHud.
    /// </summary>
    public LoadingManager Execute(string scene, bool isShowHud, bool isHideHud, string message)
    {
        Action onStart = _OnStart;
        Action onEnd = _OnEnd;
        _OnStart = null;
        _OnEnd = null;
        if (isShowHud)
        {
            _TextMessage.text = message;
            _TransformLoadingHud.gameObject.SetActive(true);
        }
        if (onStart != null)
        {
            onStart();
        }
        SceneManager.LoadScene(scene);
        if (onEnd != null)
        {
            onEnd();
        }
        if (isHideHud)
        {
            _TransformLoadingHud.gameObject.SetActive(false);
        }
        return this;
    }
}
