/// <summary>
/// The texts the panels show (English).
/// </summary>
public static class ApplicationLanguage
{
    public static string Text_label_earning = "Earning";
    public static string Text_label_speed = "Speed";
    public static string Text_label_unlocked = "Unlocked";
    public static string Text_label_language = "Language";
    public static string Text_label_music = "Music";
    public static string Text_label_sound = "Sound";
    public static string Text_label_restore_purchase = "Restore Purchase";
    public static string Text_label_owned = "Owned";
    public static string Text_label_item = "Item";
    public static string Text_label_other = "Other";
    public static string Text_label_shop = "Shop";
    public static string Text_label_free = "Free";
    public static string Text_label_bonus_reward = "Bonus Reward";
    public static string Text_description_discount_shop = "Cats in the shop cost {0}% less";
    public static string Text_description_earning_shop = "Cats earn {0}% more coins";
}
