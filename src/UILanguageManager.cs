using UnityEngine;

public class UILanguageManager : Singleton<UILanguageManager>
{
    [SerializeField] private Transform _TransformLanguageHud;

    public void EnableHud()
    {
        _TransformLanguageHud.gameObject.SetActive(true);
    }

    public void DisableHud()
    {
        _TransformLanguageHud.gameObject.SetActive(false);
    }

    /// <summary>
    /// A language button: the argument is the language string that PlayerData.DefaultLanguage
    /// holds and LanguageEnums.GetLanguageId reads.
    /// </summary>
    public void ChooseLanguage(string language)
    {
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        PlayerData.DefaultLanguage = language;
        PlayerData.SaveDefaultLanguage();
        this.PostActionEvent(ActionEnums.ActionID.RefreshLanguage);
        DisableHud();
    }
}
