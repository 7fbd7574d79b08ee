/*
 * Drives the unlock popup's visuals. Init sets the item icon and name text, EnableHud and Close
 * show and hide the HUD root, the merge effect and the icon together, and RefreshLanguage copies
 * localized strings into the three labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
public class UIUnlockManager : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] Transform _TransformUnlockHud;
    [SerializeField] Image _IconItem;
    [SerializeField] Image _ProcessBarEarning;    
    [SerializeField] Image _ProcessBarSpeed;
    [SerializeField] Text _NameItem;
    [SerializeField] Renderer _Cat1Render;
    [SerializeField] Renderer _Cat11Render;
    [SerializeField] Renderer _Cat2Render;
    [Header("Language")]
    [SerializeField] Text _LabelUnlocked;
    [SerializeField] Text _LabelSpeed;
    [SerializeField] Text _LabelEarning;
    [SerializeField] Transform FxMergeCat;

    /// <summary>
    /// Only sets content; nothing becomes visible until EnableHud runs.
    /// </summary>
    public void Init(Sprite icon, string name_item)
    {
        _IconItem.sprite = icon;
        _NameItem.text = name_item;        
    }    

    public void EnableHud()
    {
        // The HUD root is optional and null-checked, but FxMergeCat and _IconItem are not, so both
        // must be assigned in the inspector.
        if(_TransformUnlockHud != null)
        _TransformUnlockHud.gameObject.SetActive(true);
        FxMergeCat.gameObject.SetActive(true);
        _IconItem.gameObject.SetActive(true);
    }

    public void RefreshLanguage()
    {
        _LabelEarning.text = ApplicationLanguage.Text_label_earning;
        _LabelSpeed.text = ApplicationLanguage.Text_label_speed;
        _LabelUnlocked.text = ApplicationLanguage.Text_label_unlocked;
    }

    /// <summary>
    /// Hides the same three objects EnableHud shows, so the two stay symmetric.
    /// </summary>
    public void Close()
    {
        if (_TransformUnlockHud != null)
            _TransformUnlockHud.gameObject.SetActive(false);
        FxMergeCat.gameObject.SetActive(false);
        _IconItem.gameObject.SetActive(false);
    }

}
