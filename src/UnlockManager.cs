/*
 * Reports a newly unlocked item level and controls the unlock dialog. UnlockItemLevel fills the UI
 * component with the level's sprite and name, sends statistics and level events through
 * UnityCallAndroid and stamps a new unlock time. EnableHud registers this as the current dialog
 * and blocks touch and game interaction. DisableHud reverses that, then lets game, UI and shop
 * singletons react to the new unlock. UnlockItemLevel sets the content, so calling it before
 * EnableHud shows current data.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using System.Collections.Generic;
using UnityEngine;


public class UnlockManager : Singleton<UnlockManager>,IDialog
{
    [Header("UI")]
    [SerializeField] UIUnlockManager _UiUnlockManager;
	[Header("Data")]
    [SerializeField] ItemNodeGroupData _ItemNodeGroup;
    [SerializeField] BaseCatTexture _BaseCatTexture;
    [Header("Data")]
    [SerializeField] ItemNodeImage _ItemNodeImages;
	[Header("Data")]
    [SerializeField] ItemShopDetail _ItemShopDetail;

    public void UnlockItemLevel(int item_level)
    {
        //Init ui
        var data = _ItemNodeGroup.GetDataItemWithLevel(item_level);
        Sprite icon = _ItemNodeImages.GetSpriteWithLevel(item_level);

        _UiUnlockManager.Init(icon, data.cname);

        var dict = new Dictionary<string, string>();
        dict.Add("Level", item_level + string.Empty);

        UnityCallAndroid.instance.StatisticsAccumulateEvent("Merge_Cats_Event", "Level", item_level + string.Empty);
        UnityCallAndroid.instance.StatisticsCalculateEvent("Merge_Time_Event", (int)PlayerData.LoadFirstLaunchTime(), "Level", (item_level + string.Empty), "Time", PlayerData.LoadFirstLaunchTimeString());

        // Reads the stored unlock time before the next statement overwrites it with the current
        // UTC time, so this event reports the previous stamp; swapping the two would report the
        // new one.
        UnityCallAndroid.instance.StatisticsCalculateEvent("Merge_Time_Event"+ item_level, (int)PlayerData.LoadLevelUnlockTime(), null);
        PlayerData.SaveLevelUnlockTime(Helper.GetUtcTimeString());

        // Closes the previous level and opens this one; for item_level 5 it finishes "Cat4" and
        // starts "Cat5", and for level 1 it finishes "Cat0".
        UnityCallAndroid.instance.FinishLevel("Cat" + (item_level-1));
        UnityCallAndroid.instance.StartLevel("Cat" + item_level);
        UnityCallAndroid.instance.SetPlayerLevel (item_level);

        // Fires only when the unlocked level equals the configured maximum.
        if (item_level == GameConfig._MaxLevelItem) {
            UnityCallAndroid.instance.StatisticsAccumulateEvent ("Merge_Complete", "Complete", PlayerData.TotalTime ());
        }
        UnityCallAndroid.instance.StatisticsAccumulateEvent("Merge_Level_Time_Event", "Level_Time", item_level + "_"+PlayerData.TotalTimeActually());
    }

    public void EnableHud()
    {
		Singleton<ApplicationManager>.Instance.SetDialog(this);
        _UiUnlockManager.EnableHud();
        Singleton<GameManager>.Instance.DisableTouch();
        ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.SetStateInteractGame, false);
    }

    /// <summary>
    /// Undoes EnableHud in reverse roles, then triggers the follow-up unlock checks in GameManager,
    /// UIGameManager and ShopAccessoryManager before interaction is turned back on.
    /// </summary>
    public void DisableHud()
    {
		Singleton<ApplicationManager>.Instance.UnSetDialog(this);
        _UiUnlockManager.Close();
        Singleton<GameManager>.Instance.EnableTouch();
        Singleton<GameManager>.Instance.SetNewUnlockCat();
        Singleton<UIGameManager>.Instance.UnLockLuckyCat();
        Singleton<UIGameManager>.Instance.UnlockAccessory();
        Singleton<UIGameManager>.Instance.UnlockTask();
        Singleton<ShopAccessoryManager>.Instance.UpdateData();
        ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.SetStateInteractGame, true);

        // At last unlocked level 20, 25 or 30 the dogs tip opens 5 seconds later; Invoke finds the
        // method by name, and nameof keeps that name in step with OpenDogsTip.
        if(PlayerData.LastLevelUnlocked == 20 || PlayerData.LastLevelUnlocked == 25 || PlayerData.LastLevelUnlocked == 30)
        {
            Invoke(nameof(OpenDogsTip), 5f);
        }
    }

    void OpenDogsTip()
    {
        Singleton<TipsManager>.Instance.OpenDogsTips();
    }
}
