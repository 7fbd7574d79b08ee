/*
 * Drives the settings panel. It has sliding sound and music switches, a language icon, a
 * three-mode meow chooser saved through PlayerData, social links, a Facebook login layout and a
 * tips popup. EnableHud reloads every displayed value from PlayerData and Contains each time the
 * panel opens, and it snaps the switches into place without animation. Button handlers flip the
 * shared Contains flags, animate the switch and pass the new state to SoundManagerExtension. The
 * meow chooser keeps its selection in _MeowState and its visibility in _ShowMeow, and
 * UpdateMeowState and UpdatePanelState push them to the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UISettingManager : MonoBehaviour
{
    [SerializeField]
    private Transform _TransformSettingHud;

    [SerializeField]
    private Transform _TransformMeowHud;

    [SerializeField]
    private Transform _TransformSettingsHub;

    [SerializeField]
    private Transform _TransformInfoHub;

    [Header("Fanpage")]
    [SerializeField]
    private string _TwitterFanpage;

    [SerializeField]
    private string _FacebookFanpage;

    [Header("UI")]
    [SerializeField]
    private Button _RestorePurchaseBtn;

    [SerializeField]
    private Sprite _HigheLightBtn;

    [SerializeField]
    private Sprite _NormalBtn;

    [SerializeField]
    private RectTransform _TransformSound;

    [SerializeField]
    private RectTransform _TransformMusic;

    [SerializeField]
    private RectTransform _TransformPanelSound;

    [SerializeField]
    private RectTransform _TransformPanelMusic;

    [SerializeField]
    private Image _ImagePanelMusic;

    [SerializeField]
    private Image _ImagePanelSound;

    [SerializeField]
    private Image _SettingImg;

    [SerializeField]
    private Image _InfoImg;

    [SerializeField]
    private Image _EmailImg;

    [SerializeField]
    private Sprite _SoundOn;

    [SerializeField]
    private Sprite _SoundOff;

    [SerializeField]
    private Sprite _MusicOn;

    [SerializeField]
    private Sprite _MusicOff;

    [Header("Language")]
    [SerializeField]
    private Text _LabelSettings;

    [SerializeField]
    private Text _LabelLanguage;

    [SerializeField]
    private Text _LabelRestorePurchase;

    [SerializeField]
    private Text _LabelMusic;

    [SerializeField]
    private Text _LabelSound;

    [Header("Data")]
    [SerializeField]
    private LanguageIcon _LanguageIcon;

    [SerializeField]
    private Image _IconLanguage;

    [Header("meow")]
    [SerializeField]
    private Transform _TransformMeow;

    [SerializeField]
    private Text _MeowTv;

    /// <summary>
    /// Meow mode index: 0 is CRAZY, 1 is NORMAL, 2 is QUIET, matching UpdateMeowState.
    /// </summary>
    private int _MeowState;

    /// <summary>
    /// Whether the meow chooser panel is shown; it is reset to hidden on every open and close.
    /// </summary>
    private bool _ShowMeow;

    [Header("Tips")]
    [SerializeField]
    private Transform _TransformTips;

    [Header("Facebook")]
    [SerializeField]
    private Image _ImgFbHead;

    [SerializeField]
    private Text _FbName;

    [SerializeField]
    private Text _LabelRUID;

    [SerializeField]
    private Transform _TransformRUID;

    [SerializeField]
    private Transform _TransformNormalHead;

    [SerializeField]
    private Transform _TransformFbHead;

    [SerializeField]
    private Transform _TransformFbLoginBtn;

    [SerializeField]
    private Transform _TransformFbLogoutBtn;

    private int _CurrentPageIndex = -1;

    /// <summary>
    /// The label text is the only storage for this value, so reading it returns whatever was last
    /// displayed.
    /// </summary>
    public string RUID
    {
        get
        {
            return _LabelRUID.text;
        }
        set
        {
            _LabelRUID.text = value;
        }
    }

    public void EnableHud()
    {
        _TransformSettingHud.gameObject.SetActive(true);
        _TransformMeowHud.gameObject.SetActive(true);
        if (PlayerData.IsRemoveAds)
        {
            _RestorePurchaseBtn.interactable = false;
        }
        else
        {
            _RestorePurchaseBtn.interactable = true;
        }
        _RestorePurchaseBtn.interactable = false;
        RefreshMusicUI(false);
        RefreshSoundUI(false);
        // The stored language is turned into an id, and that id selects the flag sprite from the
        // LanguageIcon asset.
        _IconLanguage.sprite = _LanguageIcon.GetIcon(LanguageEnums.GetLanguageId(PlayerData.DefaultLanguage));
        _MeowState = PlayerData.LoadCatMew();
        Debug.Log("_MeowState====" + _MeowState);
        UpdateMeowState();
        // The chooser always starts collapsed, whatever state it was left in.
        _ShowMeow = false;
        UpdatePanelState();
    }

    private void UpdatePanelState()
    {
        _TransformMeow.gameObject.SetActive(_ShowMeow);
    }

    /// <summary>
    /// A state outside 0 to 2 leaves the text unchanged but is still saved. Because EnableHud calls
    /// this, opening the panel writes the loaded value back unchanged.
    /// </summary>
    private void UpdateMeowState()
    {
        switch (_MeowState)
        {
            case 0:
                _MeowTv.text = "CRAZY";
                break;
            case 1:
                _MeowTv.text = "NORMAL";
                break;
            case 2:
                _MeowTv.text = "QUIET";
                break;
        }

        // The save happens on every call, so each click handler stores its selection immediately.
        PlayerData.SaveCatMew(_MeowState);
    }

    public void DisableHud()
    {
        _TransformSettingHud.gameObject.SetActive(false);
        _TransformMeowHud.gameObject.SetActive(false);
        _ShowMeow = false;
        UpdatePanelState();
    }

    private void RefreshLanguage()
    {
        _LabelLanguage.text = ApplicationLanguage.Text_label_language;
        _LabelMusic.text = ApplicationLanguage.Text_label_music;
        _LabelSound.text = ApplicationLanguage.Text_label_sound;
        _LabelRestorePurchase.text = ApplicationLanguage.Text_label_restore_purchase;
    }

    /// <summary>
    /// The knob sits at the right or left edge of its panel. Its offset is half the panel width
    /// minus half the knob width. With a 200-wide panel and an 80-wide knob, it moves to x = 60
    /// when on and to x = -60 when off. The default animates over 0.1 seconds, and EnableHud passes
    /// false to place it at once.
    /// </summary>
    private void RefreshSoundUI(bool isAnimation = true)
    {
        // Finishing any running tween first means a quick second tap starts from the settled end
        // position instead of mid-slide.
        _TransformSound.DOComplete();
        if (Contains.IsSoundOn)
        {
            if (isAnimation)
            {
                _TransformSound.DOLocalMoveX(_TransformPanelSound.sizeDelta.x / 2 - _TransformSound.sizeDelta.x / 2, 0.1f);
            }
            else
            {
                _TransformSound.localPosition = new Vector3(_TransformPanelSound.sizeDelta.x / 2 - _TransformSound.sizeDelta.x / 2, 0f, 0f);
            }
            _ImagePanelSound.sprite = _SoundOn;
        }
        else
        {
            if (isAnimation)
            {
                _TransformSound.DOLocalMoveX(-_TransformPanelSound.sizeDelta.x / 2 + _TransformSound.sizeDelta.x / 2, 0.1f);
            }
            else
            {
                _TransformSound.localPosition = new Vector3(-_TransformPanelSound.sizeDelta.x / 2 + _TransformSound.sizeDelta.x / 2, 0f, 0f);
            }
            _ImagePanelSound.sprite = _SoundOff;
        }
    }

    /// <summary>
    /// Mirrors RefreshSoundUI for the music switch and its sprites, using the same edge-offset
    /// rule.
    /// </summary>
    private void RefreshMusicUI(bool isAnimation = true)
    {
        _TransformMusic.DOComplete();
        if (Contains.IsMusicOn)
        {
            if (isAnimation)
            {
                _TransformMusic.DOLocalMoveX(_TransformPanelMusic.sizeDelta.x / 2 - _TransformMusic.sizeDelta.x / 2, 0.1f);
            }
            else
            {
                _TransformMusic.localPosition = new Vector3(_TransformPanelMusic.sizeDelta.x / 2 - _TransformMusic.sizeDelta.x / 2, 0f, 0f);
            }
            _ImagePanelMusic.sprite = _MusicOn;
        }
        else
        {
            if (isAnimation)
            {
                _TransformMusic.DOLocalMoveX(-_TransformPanelMusic.sizeDelta.x / 2 + _TransformMusic.sizeDelta.x / 2, 0.1f);
            }
            else
            {
                _TransformMusic.localPosition = new Vector3(-_TransformPanelMusic.sizeDelta.x / 2 + _TransformMusic.sizeDelta.x / 2, 0f, 0f);
            }
            _ImagePanelMusic.sprite = _MusicOff;
        }
    }

    public void OpenLanguage()
    {
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        if (UILanguageManager.Instance != null)
        {
            UILanguageManager.Instance.EnableHud();
        }
    }

    public void CloseHud()
    {
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        SettingManager.Instance.DisableHud();
    }

    public void SetSound()
    {
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        // The flag is flipped before the UI refresh, because RefreshSoundUI reads
        // Contains.IsSoundOn to pick the side.
        Contains.IsSoundOn = !Contains.IsSoundOn;
        RefreshSoundUI();
        SoundManagerExtension.SetStateSound(Contains.IsSoundOn);
    }

    public void SetMusic()
    {
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        Contains.IsMusicOn = !Contains.IsMusicOn;
        RefreshMusicUI();
        SoundManagerExtension.SetStateMusic(Contains.IsMusicOn);
    }

    public void OpenTwitterFanpage()
    {
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        Application.OpenURL(_TwitterFanpage);
    }

    public void OpenFacebookFanpage()
    {
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        Application.OpenURL(_FacebookFanpage);
    }

    public void RestorePurchase()
    {
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
    }

    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.sytebex.mergecat");
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
    }

    public void Share()
    {
        UnityCallAndroid.instance.Share();
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
    }

    /// <summary>
    /// Toggles the chooser, so each mode button below closes the panel it was picked from.
    /// </summary>
    public void MeowStateChange()
    {
        _ShowMeow = !_ShowMeow;
        UpdatePanelState();
    }

    /// <summary>
    /// Each mode button sets the index, saves it and updates the label, then collapses the chooser.
    /// </summary>
    public void CrazyClick()
    {
        _MeowState = 0;
        UpdateMeowState();
        MeowStateChange();
    }

    public void NormalClick()
    {
        _MeowState = 1;
        UpdateMeowState();
        MeowStateChange();
    }

    public void QuietClick()
    {
        _MeowState = 2;
        UpdateMeowState();
        MeowStateChange();
    }

    public void FbLoginSuccess()
    {
    }

    public void SetFbName(string name)
    {
        _FbName.text = name;
    }

    /// <summary>
    /// True shows the logged-in layout: the Facebook head, the name and the logout button. False
    /// restores the default head and the login button.
    /// </summary>
    public void ChangeHeadState(bool state)
    {
        _TransformNormalHead.gameObject.SetActive(!state);
        _TransformFbHead.gameObject.SetActive(state);
        _TransformFbLoginBtn.gameObject.SetActive(!state);
        _TransformFbLogoutBtn.gameObject.SetActive(state);
        if (state)
        {
            _FbName.gameObject.SetActive(true);
            // The ID label moves relative to where it is now. Two calls in a row with the same
            // state move it twice, so the calls need to alternate to keep it in place.
            _TransformRUID.localPosition += new Vector3(0f, -60f, 0f);
        }
        else
        {
            _FbName.gameObject.SetActive(false);
            _TransformRUID.localPosition += new Vector3(0f, 60f, 0f);
        }
    }

    public void OpenFbTips()
    {
        _TransformTips.gameObject.SetActive(true);
    }

    /// <summary>
    /// Both answers only hide the tips popup.
    /// </summary>
    public void ClickYES()
    {
        _TransformTips.gameObject.SetActive(false);
    }

    public void ClickNO()
    {
        _TransformTips.gameObject.SetActive(false);
    }
}
