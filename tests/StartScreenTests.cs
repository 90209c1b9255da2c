/*
 * Checks the screens around a match: login for new and returning players, quitting, the settings
 * panel reached from each screen, the warehouse fade with its stats and locks, choosing a top,
 * logging out and the reward video for double stars. Every test uses the same scripted commands
 * and saved player JSON. A second Start inside a test keeps what was saved by the first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 登录、开始界面、仓库和设置
public class StartScreenTests : GameTest
{
    [Fact]
    public void NewPlayerLogsInAndTheNameIsKept()
    {
        // EnterGameButton is shown before the login script runs, so it is still disabled with no
        // name typed.
        string output = Start("show EnterGameButton\n" + Login + "show StartGame\nshow Login");
        Assert.Contains("EnterGameButton disabled", output);
        Assert.Contains("event Gyro0Unlock", output);
        Assert.Contains("GyroImage sprite=Gyro0", output);
        Assert.Contains("PlayerNameText \"bob\"", output);
        // After login the login panel is gone, so its QuitButton no longer shows.
        Assert.DoesNotContain("QuitButton", output);
        Assert.Contains("\"name\":\"bob\"", PlayerJson);
        Assert.Contains("\"gyroUnlocksList\":[true,false", PlayerJson);
        // A fresh start fills the name field with the saved name.
        Assert.Contains("PlayerNameInputField \"bob\"", Start("show Login"));
    }

    [Fact]
    public void ExistingPlayerLoginUpdatesTheStreak()
    {
        // Last login yesterday with a streak of 1, so today's login extends the streak to 2 and
        // unlocks Gyro1.
        SavePlayer("\"continueLoginDaysCount\":1,\"lastLoginDate\":\"" + DateTime.Today.AddDays(-1).ToShortDateString() + "\"");
        string output = Start(Login + "show GyroItem1");
        Assert.Contains("event Gyro1Unlock", output);
        Assert.Contains("GyroItem1ShowImage sprite=Gyro1\n", output);
        Assert.Contains("\"continueLoginDaysCount\":2", PlayerJson);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // After quitting, show finds nothing and the output is empty.
        Assert.Equal("", Start("click QuitButton\nshow Login"));
    }

    [Fact]
    public void SettingsOpenFromEveryScreenAndMuteTheMusic()
    {
        // Turning the toggle off mutes the music but leaves it playing.
        string output = Start("click LoginSettingButton\nclick BackgroundMusicToggle\nshow Setting\nshow BackgroundMusic");
        Assert.Contains("BackgroundMusicToggle off", output);
        Assert.Contains("BackgroundMusic playing muted", output);
        Assert.Equal("", Run("click SettingCloseButton\nshow Setting"));
        // The one-second wait lets the warehouse finish fading in before its setting button is
        // clicked.
        Run(Login + "click GyroBaseButton\nwait 1");
        foreach (string button in new[] { "StartSettingButton", "GyroBaseSettingButton", "GameSettingButton" })
        {
            Assert.Contains("SettingCloseButton", Run("click " + button + "\nshow Setting\nclick SettingCloseButton"));
        }
    }

    [Fact]
    public void WarehouseFadesInScrolledToTopWithStatsAndLocks()
    {
        Start(Login);
        // Scrolling to the bottom first shows that opening the warehouse resets the list to the
        // top, which is 1.
        Get<ScrollRect>("GyroScrollView").verticalNormalizedPosition = 0f;
        // Just after the click the warehouse is still fading in.
        Assert.Contains("GyroBase alpha=0.07", Run("click GyroBaseButton\nshow GyroBase"));
        Assert.Equal(1f, Get<ScrollRect>("GyroScrollView").verticalNormalizedPosition);
        string output = Run("wait 1\nshow GyroBase");
        // With no alpha shown, the warehouse is fully opaque after one second.
        Assert.Contains("GyroBase\n", output);
        Assert.Contains("GyroItem0ShowImage sprite=Gyro0\n", output);
        Assert.Contains("GyroItem11AttackBarFill sprite=BarFill fill=0.64", output);
        // A locked top is dimmed to 0.2, shows a lock and has no unlock progress yet.
        Assert.Contains("GyroItem5ShowImage sprite=Gyro5 alpha=0.2", output);
        Assert.Contains("GyroItem5LockImage sprite=Lock", output);
        Assert.Contains("GyroItem5UnlockProgressText \"0/10\"", output);
        Assert.Equal("", Run("click GyroBaseReturnButton\nwait 1\nshow GyroBase"));
        // The play button of a locked top does not respond to clicks.
        Assert.Contains("refused", Run("click GyroItem3PlayButton"));
    }

    [Fact]
    public void SelectedTopIsShownAndKeptForTheNextLogin()
    {
        string output = Start(Login + "click GyroBaseButton\nwait 1\nclick GyroItem2PlayButton\nshow GyroItem2\nshow GyroImage");
        Assert.Contains("event Gyro2Play", output);
        Assert.DoesNotContain("GyroItem2PlayButton", output);
        Assert.Contains("GyroImage sprite=Gyro2", output);
        // Resetting the static choice makes the next Start read the chosen top from saved data.
        GyroItemControl.playIndex = -1;
        Assert.Contains("GyroImage sprite=Gyro2", Start("click EnterGameButton\nshow GyroImage"));
    }

    [Fact]
    public void LogoutLetsAnotherPlayerLogIn()
    {
        // Logging out goes back to login, where a second name can be typed in.
        string output = Start(Login + "click StartReturnButton\nshow Login\ntype PlayerNameInputField amy\nclick EnterGameButton\nshow PlayerNameText");
        Assert.Contains("EnterGameButton", output);
        Assert.Contains("PlayerNameText \"amy\"", output);
        Assert.Contains("\"name\":\"bob\"", PlayerJson);
        // Both players stay in the saved JSON.
        Assert.Contains("\"name\":\"amy\"", PlayerJson);
    }

    [Fact]
    public void RewardVideoTurnsDoubleStarsOn()
    {
        // The text reads off before the ad and on after the reward video.
        string output = Start(Login + "show DoubleStarsText\nclick DoubleStarsButton\nshow DoubleStarsText");
        Assert.Contains("双倍星星：关", output);
        Assert.Contains("ad REWARD_VIDEO_CODE_ID", output);
        Assert.Contains("双倍星星：开", output);
    }
}
