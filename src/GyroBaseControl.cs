/*
 * Loads the stats of every selectable gyro from the selfGyro resource, pairs each entry with a
 * list item, and works out which items are unlocked. Items are grouped by index: 0 is unlocked
 * from the start, 1 to 3 unlock on consecutive login days, 4 to 6 on games played, and 7 to 11 on
 * rank code. An item unlocks when its counter exactly equals its threshold or its flag in
 * player.gyroUnlocksList is already set; the flag is then set so that it stays unlocked. Init must
 * run after Start and after login, because the progress methods do nothing while player is null.
 * The panel shows and hides through one reusable fade tween.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

// 陀螺仓库（Base）控制
public class GyroBaseControl : MonoBehaviour
{
    // 自己陀螺带详细信息
    [Serializable]
    public class Gyro
    {
        /// <summary>
        /// JsonUtility skips this field. GyroItemControl.Init fills it from the item's image.
        /// </summary>
        [NonSerialized] public Sprite showSprite; // 展示的Sprite
        public int health; // 健康
        public int attack; // 攻击
        public int defense; // 防御
        /// <summary>
        /// The value read from JSON is replaced with 100 for every gyro in Start.
        /// </summary>
        public int energy; // 能量值（0~100）
        public int addEnergyPerSec; // 每秒增加的能量值

        public Gyro(Sprite showSprite, int health, int attack, int defense, int energy, int addEnergyPerSec)
        {
            this.showSprite = showSprite;
            this.health = health;
            this.attack = attack;
            this.defense = defense;
            this.energy = energy;
            this.addEnergyPerSec = addEnergyPerSec;
        }
    }

    // 自己陀螺信息
    [Serializable]
    class SelfGyroInfo
    {
        /// <summary>
        /// The field name must match the key in the selfGyro JSON for JsonUtility to fill it.
        /// </summary>
        public List<Gyro> selfGyrosList = new List<Gyro>();
    }

    // 陀螺控制项控制列表
    public List<GyroItemControl> gyroItemControlsList = new List<GyroItemControl>();

    /// <summary>
    /// Unlock totals by item index: index 0 needs nothing; 1 to 3 need 2, 3 and 7 login days; 4 to
    /// 6 need 5, 10 and 20 games; 7 to 11 need rank codes 7, 10, 13, 16 and 19. These are the same
    /// numbers the ChangeProgress methods compare against, and each becomes the total of that
    /// item's progress bar.
    /// </summary>
    private int[] unlockSumProgresses = { 0, 2, 3, 7, 5, 10, 20, 7, 10, 13, 16, 19 };

    private CanvasGroup canvasGroup; // 画布组
    private Tweener canvasGroupFadeTweener; // 画布组淡入淡出动画器

    public Button returnButton; // 返回开始游戏按钮
    public Button settingButton; // 设置按钮
    public SettingControl settingControl; // 设置控制
    public ScrollRect scrollRect; // 滑动界面
    public StartGameControl startGameControl; // 开始游戏控制

    /// <summary>
    /// Null until Init. Every ChangeProgress method returns without effect while it is null.
    /// </summary>
    LoginControl.Player player;

    // Start is called before the first frame update
    void Start()
    {
        // The panel starts fully transparent and lets clicks pass through until Show is called.
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
        // One tween is built once and kept: autokill off, so it survives completion, and paused,
        // so it waits for Show or Hide. Playing forward fades in over 0.5 s; playing backwards
        // fades out.
        canvasGroupFadeTweener = canvasGroup.DOFade(1f, 0.5f).SetAutoKill(false).Pause(); // 创建淡入淡出动画器
        // 当动画完成时的回调处理
        canvasGroupFadeTweener.OnStepComplete(delegate ()
        {
            // OnStepComplete fires at the end of either direction. Clicks are blocked again only
            // when a fade-out finishes, while Show turns click blocking on at once.
            if (canvasGroupFadeTweener.isBackwards) // 当在播放返向动画时
            {
                canvasGroup.blocksRaycasts = false; // 设置画布组为不阻挡射线
            }
        });

        // 返回开始游戏按钮点击监听
        returnButton.onClick.AddListener(delegate () {
            Hide();
        });

        // 设置按钮点击监听
        settingButton.onClick.AddListener(delegate () {
            settingControl.Show();
        });

        // 读取Resources中的selfGyro.json文件
        TextAsset textAsset = Resources.Load<TextAsset>("selfGyro");
        // 由JSON数据解析得到自己陀螺信息（反序列化）
        SelfGyroInfo selfGyroInfo = JsonUtility.FromJson<SelfGyroInfo>(textAsset.text);

        // 初始化陀螺控制项
        GyroItemControl.Init(gyroItemControlsList);

        // Index i pairs JSON entry i with list item i and threshold i. So the item list must have
        // at least as many entries as the JSON list, and the threshold array holds 12.
        for (int i = 0; i < selfGyroInfo.selfGyrosList.Count; i++)
        {
            selfGyroInfo.selfGyrosList[i].energy = 100; // 给陀螺添加初始能量
            gyroItemControlsList[i].Init(i, selfGyroInfo.selfGyrosList[i], startGameControl, unlockSumProgresses[i]);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    // 显示
    public void Show()
    {
        canvasGroup.blocksRaycasts = true; // 允许射线阻挡
        canvasGroupFadeTweener.PlayForward(); // 动画播放正方向
        // Each time the panel opens, the list scrolls back to the top.
        scrollRect.verticalNormalizedPosition = 1; // 垂直滑动条跳到顶
    }

    // 隐藏
    public void Hide()
    {
        canvasGroupFadeTweener.PlayBackwards(); // 动画播放反方向
    }

    // 根据连续登陆天数改变陀螺控制项进度
    public void ChangeProgressByContinueLoginDaysCount()
    {
        if (player != null)
        {
            // The loop and switch give each of items 1 to 3 its own login-day threshold.
            for (int i = 1; i <= 3; i++)
            {
                switch (i)
                {
                    case 1:
                        // Example: with continueLoginDaysCount 2, item 1 unlocks, its flag is set,
                        // and its bar is pinned at 2 of 2. With a count of 1, it stays locked and
                        // shows 1 of 2. Because the flag is saved, a later reset of the count to 1
                        // does not lock it again.
                        if (player.gyroUnlocksList[i] || player.continueLoginDaysCount == 2)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                // The flag is written only on first unlock, so the analytics event
                                // fires once per player and later checks pass on the flag alone.
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(2);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.continueLoginDaysCount);
                        }
                        break;
                    case 2:
                        // Example: on day 3, item 2 unlocks, and item 1 stays unlocked through the
                        // flag it got on day 2, even though the count is no longer 2.
                        if (player.gyroUnlocksList[i] || player.continueLoginDaysCount == 3)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(3);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.continueLoginDaysCount);
                        }
                        break;
                    case 3:
                        // Item 3 shows 1 to 6 of 7 until the count reaches 7.
                        if (player.gyroUnlocksList[i] || player.continueLoginDaysCount == 7)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(7);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.continueLoginDaysCount);
                        }
                        break;
                }
            }
        }
    }

    // 根据游戏局数改变陀螺控制项进度
    public void ChangeProgressByGamesCount()
    {
        if (player != null)
        {
            // Items 4 to 6 track player.gamesCount in the same way.
            for (int i = 4; i <= 6; i++)
            {
                switch (i)
                {
                    case 4:
                        // Example: at gamesCount 5, item 4 unlocks and its bar is pinned at 5.
                        // Items 5 and 6 stay locked, showing 5 of 10 and 5 of 20.
                        if (player.gyroUnlocksList[i] || player.gamesCount == 5)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(5);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.gamesCount);
                        }
                        break;
                    case 5:
                        // Example: at gamesCount 10, item 5 unlocks, and item 4 stays unlocked
                        // through its flag.
                        if (player.gyroUnlocksList[i] || player.gamesCount == 10)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(10);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.gamesCount);
                        }
                        break;
                    case 6:
                        // Item 6 reads its progress straight from gamesCount until exactly 20.
                        if (player.gyroUnlocksList[i] || player.gamesCount == 20)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(20);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.gamesCount);
                        }
                        break;
                }
            }
        }
    }

    // 根据段位码改变陀螺控制项进度
    public void ChangeProgressByRankCode()
    {
        if (player != null)
        {
            // Items 7 to 11 track player.rankCode in the same way.
            for (int i = 7; i <= 11; i++)
            {
                switch (i)
                {
                    case 7:
                        // Example: at rankCode 10, this check fails, so item 7 is unlocked only if
                        // its flag was set when the rank was 7. Item 8 unlocks, and items 9 to 11
                        // show 10 of 13, 16 and 19.
                        if (player.gyroUnlocksList[i] || player.rankCode == 7)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(7);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.rankCode);
                        }
                        break;
                    case 8:
                        // This item unlocks when the rank code is exactly 10.
                        if (player.gyroUnlocksList[i] || player.rankCode == 10)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(10);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.rankCode);
                        }
                        break;
                    case 9:
                        // This item unlocks when the rank code is exactly 13.
                        if (player.gyroUnlocksList[i] || player.rankCode == 13)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(13);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.rankCode);
                        }
                        break;
                    case 10:
                        // This item unlocks when the rank code is exactly 16.
                        if (player.gyroUnlocksList[i] || player.rankCode == 16)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(16);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.rankCode);
                        }
                        break;
                    case 11:
                        // This item unlocks when the rank code is 19, the highest threshold in the
                        // table.
                        if (player.gyroUnlocksList[i] || player.rankCode == 19)
                        {
                            gyroItemControlsList[i].SetUnlock(true);
                            if (!player.gyroUnlocksList[i])
                            {
                                player.gyroUnlocksList[i] = true;
                                Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                            }
                            gyroItemControlsList[i].ChangeProgress(19);
                        }
                        else
                        {
                            gyroItemControlsList[i].SetUnlock(false);
                            gyroItemControlsList[i].ChangeProgress(player.rankCode);
                        }
                        break;
                }
            }
        }
    }
    
    // 初始化
    public void Init(LoginControl.Player player)
    {
        // The player must be stored before the three progress passes, which return early while it
        // is null.
        this.player = player;
        // Item 0 needs no condition and has no progress call.
        gyroItemControlsList[0].SetUnlock(true); // 最强壳解锁
        // Together the three passes cover items 1 to 11.
        ChangeProgressByContinueLoginDaysCount();
        ChangeProgressByGamesCount();
        ChangeProgressByRankCode();
        // GyroItemControl.playIndex starts at -1, so on the first Init the saved item is always
        // selected by simulating its button click, which runs the item's selection handler. When
        // the saved item is already selected, the player data is saved directly instead.
        if (player.playGyroIndex != GyroItemControl.playIndex)
        {
            gyroItemControlsList[player.playGyroIndex].playButton.onClick.Invoke(); // 将上次退出游戏的陀螺壳设置为出战陀螺壳 
        }
        else
        {
            startGameControl.loginControl.SavePlayersData();
        }
    }

}
