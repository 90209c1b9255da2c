/*
 * Holds the current player and the ad control in static state. Init must be called with the player
 * before ChangeStars, which adds stars on a win, takes one away on a loss, and moves the rank
 * between 0 and 19 every three stars.
 */
using System;

// 段位控制
public static class RankControl
{
    private static LoginControl.Player player; // 当前玩家信息
    private static ADControl aDControl; // 广告控制

    // 初始化
    public static void Init(LoginControl.Player player, ADControl aDControl)
    {
        RankControl.player = player;
        // 每次运行只注册一次双倍星星奖励（奖励给当时的玩家）
        if (RankControl.aDControl != aDControl)
        {
            RankControl.aDControl = aDControl;
            aDControl.AddRewardAction(delegate () {
                RankControl.player.targetTicks = DateTime.Now.AddMinutes(30).Ticks; // 30分钟双倍星星
            });
        }
    }

    // 根据输赢改变星星和段位
    public static void ChangeStars(bool isWin)
    {
        if (isWin)
        {
            // 双倍星星期间获胜得两颗星
            player.starsCount += DateTime.Now.Ticks < player.targetTicks ? 2 : 1;
            if (player.starsCount >= 3)
            {
                if (player.rankCode < 19) // 三颗星升段
                {
                    player.rankCode++;
                    player.starsCount -= 3;
                }
                else // 最高段位星星停在3颗
                {
                    player.starsCount = 3;
                }
            }
        }
        else
        {
            player.starsCount--;
            if (player.starsCount < 0)
            {
                if (player.rankCode > 0) // 降段并剩2颗星
                {
                    player.rankCode--;
                    player.starsCount = 2;
                }
                else // 最低段位星星停在0颗
                {
                    player.starsCount = 0;
                }
            }
            aDControl.ShowFullScreenVideoAd(); // 输了播放全屏视频广告
        }
    }

}
