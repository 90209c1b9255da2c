/*
 * Drives the game with scripted commands and checks both the text dump of the scene and the saved
 * player JSON. The tests cover the timed critical-strike button, the end of a match with its
 * result screen and saved counts, the top unlocks that follow a win, and the star and rank rule.
 * Start is given a script and returns its output, Run continues from the state it leaves, and
 * PlayerJson reads what has been saved.
 */
using System;
using UnityEngine;
using Xunit;

// 暴击、对局结束、结果界面、星星和段位
public class ResultTests : GameTest
{
    [Fact]
    public void CriticalStrikeHitsTheOpponentWhenClickedInTimeElseThePlayer()
    {
        Start(Login + "click StartGameButton");
        SelfGyroControl self = Self;
        EnemyGyroControl enemy = Enemy;
        CriteControl crite = Get<CriteControl>("Crite");
        void Pause() { self.SetPause(true); enemy.SetPause(true); } // 停住对战，只看暴击
        // Pauses both tops once, then steps frames until the critical prompt plays, and returns
        // the real seconds elapsed since the given start time.
        float WaitCrite(float start) { Pause(); while (!crite.isPlaying) Host.Frame(); return Time.realtimeSinceStartup - start; }
        // The first critical prompt must appear between 10 and about 30 seconds into the match.
        Assert.InRange(WaitCrite(Time.realtimeSinceStartup), 10f, 30.1f);
        Assert.Contains("CriteButton", Run("show Crite"));
        float clickTime = Time.realtimeSinceStartup;
        // Clicking right away counts as a hit in time, so the electro effect and critical text
        // land on the enemy.
        string output = Run("click CriteButton\nwait 0.5\nshow Game\nshow " + enemy.gameObject.name);
        Assert.False(crite.isPlaying);
        Assert.Contains("Electro(Clone) at", output);
        Assert.Contains("CriteText(Clone) at", output);
        Assert.Contains("EnemyHealthBarFill sprite=BarFill fill=0.4", output); // 两次伤害
        // One more second is enough for both effects to be removed.
        output = Run("wait 1\nshow");
        Assert.DoesNotContain("Electro(Clone)", output);
        Assert.DoesNotContain("CriteText(Clone)", output);
        Assert.InRange(WaitCrite(clickTime), 30f, 30.2f); // 结束后30秒
        // This time the button is never clicked, so after 3.6 seconds the strike lands on the
        // player's own top instead.
        output = Run("wait 3.6\nshow SelfGyro0(Clone)\nshow SelfHealthBar");
        Assert.Contains("Electro(Clone) at", output);
        Assert.Contains("SelfHealthBarFill sprite=BarFill fill=0.4", output);
    }

    [Fact]
    public void MatchEndsWithExplosionResultStarsAndSave()
    {
        string output = Start(Login + "click StartGameButton\nclick GodButton\nshow EnemyHealthBar\nwait 4\nshow");
        Assert.Contains("EnemyHealthBarFill sprite=BarFill fill=0.1", output); // 绝技三次伤害
        Assert.Contains("Explosion(Clone) at", output);
        Assert.DoesNotContain("ResultText", output);
        // The result text appears only after three more seconds, once the explosion has played.
        output = Run("wait 3\nshow Result");
        Assert.Contains("ResultText \"胜利\"", output);
        Assert.Contains("ResultStarsCountText \"1\"", output);
        // A win from rank 0 with 0 stars gives one star, and it is saved right away.
        Assert.Contains("\"gamesCount\":1,\"winGamesCount\":1,\"rankCode\":0,\"starsCount\":1", PlayerJson);
        // Without GodButton the second match is lost within 9 seconds.
        output = Run("click ResultReturnButton\nclick StartGameButton\nwait 9\nshow Result");
        Assert.Contains("ad FULLSCREEN_VIDEO_CODE_ID", output);
        Assert.Contains("ResultText \"失败\"", output);
        // The loss takes the single star back, and rank 0 does not go lower.
        Assert.Contains("\"gamesCount\":2,\"winGamesCount\":1,\"rankCode\":0,\"starsCount\":0", PlayerJson);
    }

    [Fact]
    public void FifthGameAndRankSevenUnlockTops()
    {
        // One game short of five, at rank 6 with 2 stars, so this win makes the fifth game and, as
        // in StarsRule, moves up to rank 7.
        SavePlayer("\"gamesCount\":4,\"rankCode\":6,\"starsCount\":2");
        string output = Start(Login + Win + "show GyroItem4\nshow GyroItem7\nclick ResultReturnButton\nshow RankCodeText");
        Assert.Contains("event Gyro4Unlock", output);
        Assert.Contains("event Gyro7Unlock", output);
        Assert.Contains("GyroItem4ShowImage sprite=Gyro4\n", output);
        Assert.Contains("GyroItem7UnlockProgressText \"7/7\"", output);
        Assert.Contains("RankCodeText \"7\"", output);
        // Entries 0, 4 and 7 of the unlock list are now true.
        Assert.Contains("\"gyroUnlocksList\":[true,false,false,false,true,false,false,true,", PlayerJson);
    }

    [Fact]
    public void DoubleStarsWinAddsTwoStars()
    {
        // Turning double stars on before the win gives two stars instead of one.
        Assert.Contains("ResultStarsCountText \"2\"", Start(Login + "click DoubleStarsButton\n" + Win + "show ResultStarsCountText"));
    }

    [Theory]
    [InlineData(true, false, 0, 0, 0, 1)] // 胜一星
    [InlineData(true, true, 0, 0, 0, 2)] // 双倍星星
    [InlineData(true, false, 5, 2, 6, 0)] // 三星升段
    [InlineData(true, true, 19, 2, 19, 3)] // 最高段位停在3星
    [InlineData(false, false, 5, 1, 5, 0)] // 输一星
    [InlineData(false, false, 5, 0, 4, 2)] // 降段剩2星
    [InlineData(false, false, 0, 0, 0, 0)] // 最低段位停在0星
    public void StarsRule(bool isWin, bool isDouble, int rankCode, int starsCount, int newRankCode, int newStarsCount)
    {
        var player = new LoginControl.Player("bob") { rankCode = rankCode, starsCount = starsCount };
        // A target time 30 minutes from now is what makes double stars active.
        if (isDouble) player.targetTicks = DateTime.Now.AddMinutes(30).Ticks;
        // RankControl has to be given the player before ChangeStars can change it.
        RankControl.Init(player, new GameObject("AD").AddComponent<ADControl>());
        RankControl.ChangeStars(isWin);
        Assert.Equal((newRankCode, newStarsCount), (player.rankCode, player.starsCount));
    }
}
