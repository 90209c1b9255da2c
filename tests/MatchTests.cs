/*
 * Plays whole matches through Host command scripts and checks the printed show output, object
 * positions and the saved player file. Each command is followed by one 1/30 s frame, so the
 * expected numbers come from counting those frames.
 */
using UnityEngine;
using Xunit;

// 对局：开始、移动、锁定、技能、对手、摄像机、返回
public class MatchTests : GameTest
{
    [Fact]
    public void StartingAMatchSetsUpHudsGroundTopsAndMusic()
    {
        Start(Login);
        // Stopping the music first makes the later isPlaying check prove that starting a match
        // plays it again.
        Get<AudioSource>("BackgroundMusic").Stop();
        string output = Run("click StartGameButton\nshow Game\nshow Ground");
        Assert.Contains("SelfHeadPhotoImage sprite=Gyro0", output);
        Assert.Contains("SelfNameText \"bob\"", output);
        Assert.Matches("EnemyHeadPhotoImage sprite=EnemyGyro\\d+\n", output);
        Assert.Matches("EnemyNameText \"(小明|小红|阿强|大卫)\"", output);
        // Three pieces mean the text occurs exactly twice: one bar for each side, both full, since
        // a fill of 1 prints no fill= part.
        Assert.Equal(3, output.Split("HealthBarFill sprite=BarFill\n").Length);
        Assert.Equal(3, output.Split("EnergyBarFill sprite=BarFill\n").Length);
        Assert.Matches("Ground sprite=Ground\\d", output);
        Assert.Equal(new Vector3(-10f, 0f, 0f), Position("SelfGyro0(Clone)"));
        // Three frames at the 5 per second the opponent is expected to move give x = 10 - 0.5 =
        // 9.5.
        Assert.InRange(Enemy.transform.position.x, 9.4f, 10f); // 追了3帧
        Assert.True(Get<AudioSource>("BackgroundMusic").isPlaying);
    }

    [Fact]
    public void JoystickMovesTheTopUnlessItIsLocked()
    {
        Start(Login + "click StartGameButton\ndrag Joystick 300 300\nwait 0.5");
        Vector3 position = Position("SelfGyro0(Clone)");
        // Movement begins with the drag: its own frame, the 15 frames of wait 0.5 (0.5 divided by
        // 1/30) and the frame after that command, 17 in all, so x = -10 + 17/3 ≈ -4.33.
        Assert.Equal(-10f + 17 * 10f / 30f, position.x, 3); // 每秒10
        Assert.Equal(0f, position.z);
        Run("click LockPosToggle\nwait 0.5");
        Assert.Equal(position, Position("SelfGyro0(Clone)"));
        Run("drop Joystick\nclick LockPosToggle\nwait 0.5");
        Assert.Equal(position, Position("SelfGyro0(Clone)"));
    }

    [Fact]
    public void SkillsCostEnergyHurtByTheRuleAndGreyOut()
    {
        Start(Login + "click StartGameButton");
        EnemyGyroControl enemy = Enemy;
        string output = Run("click IceButton\nshow Game\nshow " + enemy.gameObject.name);
        Assert.Contains("EnemyHealthBarFill sprite=BarFill fill=0.7", output); // 20 * (100 - 10) / 100 = 18, 42/60
        Assert.Contains("SelfEnergyBarFill sprite=BarFill fill=0.8", output);
        Assert.Contains("GodButton disabled", output);
        Assert.Contains("Ice(Clone) at", output);
        float x = enemy.transform.position.x;
        // The click and two show commands take 3 frames and wait 1.5 takes 46, so about 1.63 s
        // have passed since the ice skill, still inside the freeze.
        Run("wait 1.5");
        Assert.Equal(x, enemy.transform.position.x); // 冰冻2秒
        Assert.DoesNotContain("disabled", Run("drag Joystick 100 300\nwait 3\nshow Game")); // 远离对手，能量回满
        output = Run("click FireButton\nshow Game\nshow " + enemy.gameObject.name);
        Assert.Contains("EnemyHealthBarFill sprite=BarFill fill=0.4", output);
        Assert.Contains("FireBall(Clone) at", output);
        Assert.Contains("GodButton disabled", output);
    }

    [Fact]
    public void OpponentChasesCollidesAndFires()
    {
        Start(Login + "click StartGameButton\nwait 2");
        Assert.InRange(Enemy.transform.position.x, -0.5f, 0.5f); // 每秒5
        string output = Run("wait 1.5\nshow SelfGyro0(Clone)\nshow Game");
        Assert.Contains("FireBall(Clone) at", output);
        Assert.Contains("SelfHealthBarFill sprite=BarFill fill=0.4", output); // 火焰和碰撞
        Assert.Contains("EnemyHealthBarFill sprite=BarFill fill=0.7", output); // 碰撞
        Assert.Equal(-12f, Position("SelfGyro0(Clone)").x); // 被推开2
    }

    [Fact]
    public void CameraFollowsTheMidpointOfBothTops()
    {
        Start(Login + "click StartGameButton\nclick IceButton\ndrag Joystick 200 400\nwait 1\ndrop Joystick\nwait 0.5");
        Vector3 camera = Position("MainCamera");
        Assert.Equal(0f, camera.x, 0.2f);
        Assert.InRange(camera.z, 1f, Position("SelfGyro0(Clone)").z / 2); // 追向中点
        // The upper bound is 20 / tan 30° + 30 ≈ 34.64 + 30 = 64.64.
        Assert.InRange(camera.y, 55f, 20f / Mathf.Tan(30f * Mathf.Deg2Rad) + 30f);
    }

    [Fact]
    public void ReturnEndsTheMatchAndANewOneCanStart()
    {
        Assert.Contains("StartGameButton", Start(Login + "click StartGameButton\nwait 1\nclick GameReturnButton\nshow StartGame"));
        Assert.Null(Host.Find("SelfGyro0(Clone)"));
        // Thirty simulated seconds after the return, no CriteButton is shown, so the ended match
        // produces no later result screen.
        Assert.DoesNotContain("CriteButton", Run("wait 30\nshow Crite"));
        Run("click StartGameButton");
        Assert.NotNull(Host.Find("SelfGyro0(Clone)"));
    }

    [Fact]
    public void HitsCostAtLeastOneAndAFallenTopEndsTheMatchOnce()
    {
        Start(Login + "click StartGameButton");
        Self.Hurt(1);
        Enemy.Hurt(1);
        // Three pieces mean both bars read 0.98, which is 59 of 60 printed to two decimals, so
        // each hit of 1 took a whole point.
        Assert.Equal(3, Run("show Game").Split("HealthBarFill sprite=BarFill fill=0.98\n").Length);
        Enemy.Hurt(1000);
        Enemy.Hurt(1000);
        Run("wait 4");
        // Two fatal hits on the same opponent are counted as one finished game.
        Assert.Contains("\"gamesCount\":1,", PlayerJson);
    }
}
