/*
 * Checks the settings panel: the sound and music switches, the cat voice choice and the language
 * choice. Each switch's state is read both from Contains and from the sprite name on its panel
 * image, and a restart shows that the switches persist.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingTests
{
    /// <summary>
    /// The sprite's name is what shows a switch's state; GameObject.Find returns null for an
    /// inactive or missing object.
    /// </summary>
    static string Sprite(string image) => GameObject.Find(image).GetComponent<Image>().sprite.name;

    [Fact]
    public void SoundMusicCatVoiceAndLanguageChoicesTakeHold()
    {
        Fresh.Game(Fresh.Closed.Append("UIGameManager.OpenSettings").ToArray());
        Assert.True(Fresh.Open("_TransformSettingHud"));
        // Each Set call toggles its switch, so one call turns on sound and music off.
        Program.Play("UISettingManager.SetSound", "UISettingManager.SetMusic");
        Assert.False(Contains.IsSoundOn || Contains.IsMusicOn);
        Assert.Equal(new[] { "_SoundOff", "_MusicOff" }, new[] { Sprite("_ImagePanelSound"), Sprite("_ImagePanelMusic") });
        // The switches are settings: a new start keeps them, and the music stays silent.
        Fresh.Restart(Fresh.Closed.Append("UIGameManager.OpenSettings").ToArray());
        Assert.Equal(new[] { "_SoundOff", "_MusicOff" }, new[] { Sprite("_ImagePanelSound"), Sprite("_ImagePanelMusic") });
        // No AudioSource plays after the restart, because the music stays off.
        Assert.DoesNotContain(Fresh.All<AudioSource>(), a => a.isPlaying);
        // A second call turns both switches back on.
        Program.Play("UISettingManager.SetSound", "UISettingManager.SetMusic");
        Assert.True(Contains.IsSoundOn && Contains.IsMusicOn);
        Assert.Equal(new[] { "_SoundOn", "_MusicOn" }, new[] { Sprite("_ImagePanelSound"), Sprite("_ImagePanelMusic") });

        // QuietClick shows QUIET and stores 2 as the cat voice setting.
        Program.Play("UISettingManager.QuietClick");
        Assert.True(Fresh.Shows("QUIET"));
        Assert.Equal(2, PlayerData.LoadCatMew());
        // Choosing a language closes its panel and stores the choice under PlayerLanguage in
        // PlayerPrefs.
        Program.Play("UISettingManager.OpenLanguage", "UILanguageManager.ChooseLanguage:English");
        Assert.False(Fresh.Open("_TransformLanguageHud"));
        Assert.Equal("English", PlayerPrefs.GetString("PlayerLanguage", ""));
        Program.Play("UISettingManager.CloseHud");
        Assert.False(Fresh.Open("_TransformSettingHud"));
        Assert.Empty(Engine.Errors);
    }
}
