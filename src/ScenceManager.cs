/*
 * Runs the switcher between up to three play scenes. On Start it reads the highest unlocked cat
 * level and the saved current scene to decide how many scene buttons show and which background is
 * drawn, and it registers a handler that turns the interaction gate on or off. Each click handler
 * checks the accessory limit for the target scene, saves the scene index, refreshes the buttons
 * and background, and asks GameManager to switch. OnDestroy removes the handler.
 */
using static ActionEnums;
using AudioEnums;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScenceManager : Singleton<ScenceManager>
{
    /// <summary>
    /// Scene buttons indexed by scene; ScenceData supplies matching enabled and disabled sprites
    /// for each index.
    /// </summary>
    [SerializeField]
    private Image[] _ImageScence;//場景切換UI
    [SerializeField]
    private Sprite[] _SpriteBgs;//場景切換背景底圖陣列
    [SerializeField]
    private SpriteRenderer _ScenceBg;//場景底圖

    [SerializeField]
    ScenceData ScenceData;

    int _CurrentScence;
    int _ScenceUnlock;//0:只有1個場景  1:有2個場景   2:有3個場景
    /// <summary>
    /// Gates Scence1Click and Scence3Click; LoadConfig sets it true and the SetStateInteractUI
    /// action changes it.
    /// </summary>
    bool _IsInteractReady;
    // Use this for initialization
    void Start()
    {
        LoadConfig();
        RegisterAction();
    }


    protected override void OnDestroy()
    {
        UnRegisterAction();
        base.OnDestroy();
    }

    /// <summary>
    /// Maps the highest unlocked cat level to a scene count: 0 to 10 gives one, 11 to 20 two, 21 to
    /// 30 three. Example: level 15 sets _ScenceUnlock to 1, shows buttons 0 and 1, and starts the
    /// scene tutorial if it is not done. A level outside 0 to 30 matches no branch, so buttons and
    /// background stay as they are.
    /// </summary>
    public void LoadConfig()
    {
        _IsInteractReady = true;
        int _LevelLastUnlock = PlayerData.LastLevelUnlocked;
        _CurrentScence = PlayerData.LoadCurrentScence();

        if (_LevelLastUnlock >= 0 && _LevelLastUnlock <= 10)
        {
            _ScenceUnlock = 0;
            EnableScence(_ScenceUnlock);
            ChangeScenceBg(_CurrentScence);
        }
        else if (_LevelLastUnlock > 10 && _LevelLastUnlock <= 20)
        {
            _ScenceUnlock = 1;
            EnableScence(_ScenceUnlock);
            ChangeScenceBg(_CurrentScence);

            Debug.Log("LoadConfig==============================="+ _LevelLastUnlock+ TutorialManager.InstanceAwake().IsTutorialCompleted(TutorialEnums.TutorialId.HowToChangeScence));
            if (!TutorialManager.InstanceAwake().IsTutorialCompleted(TutorialEnums.TutorialId.HowToChangeScence))
            {
                this.ExecuteTutorial(TutorialEnums.TutorialId.HowToChangeScence);
            
            }
        }
        else if (_LevelLastUnlock > 20 && _LevelLastUnlock <= 30)
        {
            _ScenceUnlock = 2;
            EnableScence(_ScenceUnlock);
            ChangeScenceBg(_CurrentScence);
        }
    }

    private System.Action<object> HandleStateInteractUi;

    public void RegisterAction()
    {
        // The delegate is kept in a field so UnRegisterAction can remove the same instance; the
        // event payload must be a bool or the cast throws.
        HandleStateInteractUi = delegate (object param) {
            Singleton<ScenceManager>.Instance.OnRefreshInteractUi((bool)param);
        };
        this.RegisterActionEvent(ActionID.SetStateInteractUI, HandleStateInteractUi);
    }

    private void UnRegisterAction()
    {
        this.RemoveActionEvent(ActionID.SetStateInteractUI, HandleStateInteractUi);
    }

    //場景切換
    public void Scence1Click()
    {
        if (!_IsInteractReady)
        {
            return;
        }

        // The sound plays before the accessory check, so a refused switch still plays it.
        this.PlayAudioSound(SoundId.Scence);

        //超過安裝配件的上限
        if (AccessoryManager.InstanceAwake().IsOutofMaxAccessoryValue(0))
        {
            return;
        }

        _CurrentScence = 0;
        // The choice is saved before the view changes, so LoadConfig restores it on the next
        // start.
        PlayerData.SaveCurrentScence(_CurrentScence);
        EnableScence(_ScenceUnlock);
        ChangeScenceBg(_CurrentScence);
        GameManager.InstanceAwake().SwitchScence(_CurrentScence);
    }
    public void Scence2Click()
    {
        this.PlayAudioSound(SoundId.Scence);

        //超過安裝配件的上限
        if (AccessoryManager.InstanceAwake().IsOutofMaxAccessoryValue(1))
        {
            return;
        }

        _CurrentScence = 1;
        PlayerData.SaveCurrentScence(_CurrentScence);
        EnableScence(_ScenceUnlock);
        ChangeScenceBg(_CurrentScence);
        GameManager.InstanceAwake().SwitchScence(_CurrentScence);

        // Switching to the second scene marks the scene tutorial done, the one LoadConfig starts
        // once two scenes are unlocked.
        this.PostCompletedTutorial(TutorialEnums.TutorialId.HowToChangeScence);
    }

    public void Scence3Click()
    {
        if (!_IsInteractReady)
        {
            return;
        }

        this.PlayAudioSound(SoundId.Scence);

        //超過安裝配件的上限
        if (AccessoryManager.InstanceAwake().IsOutofMaxAccessoryValue(2))
        {
            return;
        }
        
        _CurrentScence = 2;
        PlayerData.SaveCurrentScence(_CurrentScence);
        EnableScence(_ScenceUnlock);
        ChangeScenceBg(_CurrentScence);
        GameManager.InstanceAwake().SwitchScence(_CurrentScence);
    }

    public Vector3 GetScence2Position()
    {
        // World position of the button at index 1, the second scene.
        return _ImageScence[1].transform.position;
    }

    public Vector3 GetScence3Position()
    {
        return _ImageScence[2].transform.position;
    }

    /// <summary>
    /// With 0 every button is hidden, since one scene needs no switcher; otherwise buttons up to
    /// scenceUnlock are shown, the current one with its enabled sprite. Example: unlock 1 and
    /// current 1 give button 0 disabled, button 1 enabled and button 2 hidden.
    /// </summary>
    public void EnableScence (int scenceUnlock)
    {
        for (int i = 0; i < _ImageScence.Length; i++)
        {
            if (scenceUnlock == 0)
            {
                _ImageScence[i].gameObject.SetActive(false);
            }
            else if (i <= scenceUnlock)
            {
                _ImageScence[i].gameObject.SetActive(true);

                _ImageScence[i].sprite = i == _CurrentScence ? ScenceData.ScenceEnbale[i] : ScenceData.ScenceDiable[i];
            }
            else
            {
                _ImageScence[i].gameObject.SetActive(false);
            }
        }
    }
    public void ChangeScenceBg(int _CurrentBg)
    {
        _ScenceBg.sprite = _SpriteBgs[_CurrentBg];
    }


    /// <summary>
    /// Sets sprites only and leaves which buttons are active unchanged.
    /// </summary>
    public void ChangeScenceIcon(int _currentScence)
    {
        for (int i = 0; i < _ImageScence.Length; i++)
        {
            if (_currentScence == i)
            {
                _ImageScence[i].sprite = ScenceData.ScenceEnbale[i];
            }
            else
            {
                _ImageScence[i].sprite = ScenceData.ScenceDiable[i];
            }
        }
    }

    public void OnRefreshInteractUi(bool state)
    {
        _IsInteractReady = state;
    }
}
