/*
 * Checks the settings menu: the music, sound and blood sliders and the language dropdown take
 * effect at once. Restart boots again from the file that PlayerPrefs writes to, so each check
 * after it reads what the earlier run saved.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : Play
{
    static void Restart() => Host.Start(PlayerPrefs.FilePath);

    [Fact]
    public void VolumesAndBloodAreAppliedAndKeptAfterARestart()
    {
        Start();
        Do("click Settings", "slide Music 0.3", "slide Sound 0.6", "slide Blood 1");
        SoundManager sound = MainScripts<SoundManager>();
        // The music slider drives the Music source and the sound slider drives the Shoot source.
        Assert.Equal((0.3f, 0.6f, 0.3f, 0.6f), (sound.MusicVolume, sound.OtherVolume, sound.Music.volume, sound.Shoot.volume));
        Assert.True(SettingsManager.IS_BLOOD_ACTIVE);
        Restart();
        Assert.Equal((0.3f, 0.6f), (MainScripts<SoundManager>().Music.volume, MainScripts<SoundManager>().Shoot.volume));
        Assert.True(SettingsManager.IS_BLOOD_ACTIVE);
        Assert.Contains("Slider Music: 0.3 ", Do("click Settings", "show"));
    }

    [Fact]
    public void BloodIsOnOnlyWithTheSliderAtItsEnd()
    {
        Start("{\"BLOOD\":1}");
        Assert.True(SettingsManager.IS_BLOOD_ACTIVE);
        // Any value below the slider's end, such as 0.9, turns blood off, and that state is saved.
        Do("click Settings", "slide Blood 0.9");
        Assert.False(SettingsManager.IS_BLOOD_ACTIVE);
        Restart();
        Assert.False(SettingsManager.IS_BLOOD_ACTIVE);
    }

    [Fact]
    public void ChosenLanguageRelabelsTheMenuAtOnceAndIsKept()
    {
        Start();
        Do("click Settings", "select Language 1");
        Assert.Contains("Button Weapons [Silahlar]", Do("show"));
        Restart();
        Assert.Contains("Button Weapons [Silahlar]", Do("show"));
        // The brackets mark the chosen entry.
        Assert.Contains("Dropdown Language: English, [Türkçe]", Do("click Settings", "show"));
    }

    [Fact]
    public void DropdownFollowsTheOrderOfLanguages()
    {
        Start();
        // After the list is reversed, index 0 means Turkish, so both the dropdown and the
        // selection follow list position rather than a fixed language.
        LanguageManager.Instance.Languages.Reverse();
        Assert.Contains("Dropdown Language: Türkçe, [English]", Do("click Settings", "show"));
        Assert.Contains("Button Weapons [Silahlar]", Do("select Language 0", "show"));
    }
}
