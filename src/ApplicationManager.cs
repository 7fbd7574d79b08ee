using UnityEngine;

public class ApplicationManager : Singleton<ApplicationManager>
{
    [Header("Data")]
    [SerializeField] private Unit _Unit;

    // The dialog open now, or null.
    private IDialog _Dialog;

    private bool _IsUpShop;

    public bool IsDialogEnable
    {
        get { return _Dialog != null; }
    }

    public bool IsUpShop
    {
        get { return _IsUpShop; }
    }

    #region Dialog

    public void SetDialog(IDialog dialog)
    {
        _Dialog = dialog;
    }

    public void UnSetDialog(IDialog dialog)
    {
        if (_Dialog == dialog)
        {
            _Dialog = null;
        }
    }

    /// <summary>
    /// Closes the open dialog. It is forgotten first, because its DisableHud calls back here.
    /// </summary>
    public void DisableDialog()
    {
        IDialog dialog = _Dialog;
        _Dialog = null;
        if (dialog != null)
        {
            dialog.DisableHud();
        }
    }

    public void SetIsUpShop(bool state)
    {
        _IsUpShop = state;
    }

    #endregion

    #region Alert

    public void AlertAdIsLoading()
    {
        this.ShowMessage("The video is loading, please wait.");
    }

    public void AlertAdIsOver()
    {
        this.ShowMessage("No more free videos today.");
    }

    public void AlertCopySuccess()
    {
        this.ShowMessage("Copied.");
    }

    public void AlertMaxLevel()
    {
        this.ShowMessage("This cat is at the highest level.");
    }

    public void AlertNoAdsAvailable()
    {
        this.ShowMessage("No video available now, try again later.");
    }

    public void AlertNoCoins()
    {
        this.ShowMessage("Not enough coins!");
    }

    public void AlertNoFish()
    {
        this.ShowMessage("Not enough fish!");
    }

    public void AlertNoMorePark()
    {
        this.ShowMessage("No free space for another cat!");
    }

    public void AlertQuest()
    {
        this.ShowMessage("Complete quests to get this item.");
    }

    public void AlertScenceIsFull()
    {
        this.ShowMessage("This room holds no more accessories.");
    }

    public void CloseMessage()
    {
        MessageManagerExtension.CloseMessage(this);
    }

    #endregion

    #region Number text

    /// <summary>
    /// The mantissa with up to two decimals, then the suffix of the unit: 1.5 with unit 1 gives
    /// "1.5K" (suffixes from the Unit asset).
    /// </summary>
    public string AppendDoubleFromUnit(double value, int unit)
    {
        return value.ToString("0.##") + _Unit.GetExtensionWithIndex(unit);
    }

    public string AppendFloatFromUnit(float value, int unit)
    {
        return AppendDoubleFromUnit(value, unit);
    }

    public string AppendFromUnit(float value, int unit)
    {
        return AppendDoubleFromUnit(value, unit);
    }

    #endregion
}
