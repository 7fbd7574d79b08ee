/*
 * View for the bonus dialog: EnableHud shows the HUD panel and fills its labels, Close hides it,
 * and SetIcon shows the chosen reward sprite. Its button handler plays a tap sound before asking
 * BonusManager to run the ad flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusManager : MonoBehaviour
{
    [Header("UI")] 
    [SerializeField] private Transform _TransformBonusHud;

    [Header("UI")]
    [SerializeField]
    private Transform _TransformBonus;

    [SerializeField]

    private SpriteRenderer _IconReward;
    
    [Header("Language")]
    [SerializeField]
    private Text _LabelBonusReward;
    [SerializeField] private Text _LabelFree;

    private bool _ShowBonusManager;

    private int ShowBonusTime, DuringShowTime;

    public void Init()
    {

    }

    public void EnableHud()
    {
        // An unassigned HUD transform is skipped, but the labels are still refreshed.
        if (_TransformBonusHud != null)
        {
            _TransformBonusHud.gameObject.SetActive(true);    
        }

        RefreshLanguage();
    }

    public void UpdateIconVisible()
    {

    }

    public void SetIcon(Sprite icon)
    {
        _IconReward.sprite = icon;
    }

    /// <summary>
    /// Label text is read from ApplicationLanguage on every call, so reopening the HUD picks up the
    /// current language.
    /// </summary>
    public void RefreshLanguage()
    {
        _LabelFree.text = ApplicationLanguage.Text_label_free;
        _LabelBonusReward.text = ApplicationLanguage.Text_label_bonus_reward;
    }

    public void Close()
    {
        if (_TransformBonusHud != null)
        {
            _TransformBonusHud.gameObject.SetActive(false);
        }
    }

    #region Click Functions

    /// <summary>
    /// Entry point for the reward button; BonusManager does the slot and ad checks.
    /// </summary>
    public void WatchAdsForReward()
    {
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        Singleton<global::BonusManager>.Instance.WatchAdsForReward();
    }
    
    #endregion
}
