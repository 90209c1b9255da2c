/*
 * Handles name entry and keeps every player's progress in player.json under persistentDataPath.
 * Start loads the file into a dictionary keyed by name. The enter button then fetches or creates
 * that name's Player, updates its consecutive-login count from the last login date, and hands it
 * to the rank, start and result screens. A coroutine, and Logout, recheck the date, so a session
 * that crosses midnight still advances the count once and is saved. SavePlayersData writes the
 * whole dictionary back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// 注册/登录控制
public class LoginControl : MonoBehaviour
{
    [Serializable]
    private class PlayerInfo
    {
        public List<Player> playersList = new List<Player>();

        public PlayerInfo(List<Player> playersList)
        {
            this.playersList = playersList;
        }
    }

    [Serializable]
    public class Player
    {
        public string name = ""; // 玩家昵称
        public int continueLoginDaysCount = 1; // 连续登陆天数计数
        /// <summary>
        /// Stored as a short date string and read back with Convert.ToDateTime for the day-gap
        /// checks.
        /// </summary>
        public string lastLoginDate = DateTime.Today.ToShortDateString(); // 最后登录日期
        public int gamesCount; // 游戏局数
        public int winGamesCount; // 获胜局数
        public int rankCode; // 段位码
        public int starsCount; // 星星计数
        public int playGyroIndex; // 出战陀螺的序号
        public List<bool> gyroUnlocksList = new List<bool>(); // 陀螺解锁列表
        public long targetTicks = DateTime.Now.Ticks; // 获取目标Ticks（用于获取双倍星星）

        public Player(string name)
        {
            this.name = name;
            // There are 12 flags, one per gyro index 0 to 11 used by GyroBaseControl. Only index 0
            // starts unlocked, and its analytics event is sent when the player is created.
            for (int i = 0; i < 12; i++)
            {
                if (i == 0)
                {
                    gyroUnlocksList.Add(true);
                    Umeng.Analytics.Event("Gyro" + i.ToString() + "Unlock");
                }
                else
                {
                    gyroUnlocksList.Add(false);
                }
            }
        }


    }

    private Player player; // 当前玩家信息
    private long startLostFocusTicks; // 开始失去焦点Ticks

    /// <summary>
    /// Set in Start: Unity does not allow Application.persistentDataPath in a field initialiser.
    /// </summary>
    private string playerPath; // 玩家信息路径
    /// <summary>
    /// Player names are the keys, so each name maps to exactly one saved Player.
    /// </summary>
    private Dictionary<string, Player> playersDic = new Dictionary<string, Player>(); // 存储所有玩家信息的字典

    private CanvasGroup canvasGroup; // 画布组

    public Button quitButton; // 退出游戏按钮
    public Button settingButton; // 设置按钮
    public SettingControl settingControl; // 设置控制
    public InputField playerNameInputField; // 玩家昵称输入框
    public Button enterGameButton; // 进入游戏按钮
    public StartGameControl startGameControl; // 开始游戏控制
    public GyroBaseControl gyroBaseControl; // 陀螺仓库控制
    public ResultControl resultControl; // 游戏结果控制
    public ADControl aDControl; // 广告控制

    // Start is called before the first frame update
    void Start()
    {
        playerPath = Application.persistentDataPath + "/player.json"; // 获取玩家信息路径
        // 如果玩家信息文件存在
        if (File.Exists(playerPath))
        {
            string jsonStr = File.ReadAllText(playerPath); // 则从文件中读取玩家信息 
            // A file that parses to nothing, such as the empty file created below, leaves the
            // dictionary empty because of the null check.
            PlayerInfo playerInfo = JsonUtility.FromJson<PlayerInfo>(jsonStr); // 解析玩家信息
            // 如果玩家信息不为空，则遍历添加玩家信息到字典中
            if (playerInfo != null)
            {
                foreach (Player item in playerInfo.playersList)
                {
                    playersDic.Add(item.name, item);
                }
            }
        }
        else
        {
            // Close releases the file handle, so that a later SavePlayersData can write the file.
            File.Create(playerPath).Close(); // 新建玩家信息文件
        }

        canvasGroup = GetComponent<CanvasGroup>();

        // 退出游戏按钮点击监听
        quitButton.onClick.AddListener(delegate () {
            Application.Quit();
        });

        // 设置按钮点击监听
        settingButton.onClick.AddListener(delegate () {
            settingControl.Show();
        });

        // 如果键值对中存在玩家昵称
        if (PlayerPrefs.HasKey("playerName"))
        {
            // The last entered name is restored. The change listener is added after this line, so
            // it does not run here, and the button keeps its enabled state.
            playerNameInputField.text = PlayerPrefs.GetString("playerName"); // 则将值赋值给输入昵称框
        }
        else
        {
            // With no saved name and an empty field, entering is blocked until something is typed.
            enterGameButton.interactable = false;
        }

        // 昵称输入框值改变监听
        playerNameInputField.onValueChanged.AddListener(delegate (string text) {
            if (playerNameInputField.text == "") // 如果输入框昵称为空
            {
                enterGameButton.interactable = false; // 则设置进入游戏按钮不可交互
            }
            else
            {
                enterGameButton.interactable = true; // 否则进入游戏按钮可交互
            }
        });

        // 进入游戏按钮点击监听
        enterGameButton.onClick.AddListener(delegate () {
            string playerName = playerNameInputField.text;
            // The name is remembered so that the field is filled on the next launch.
            PlayerPrefs.SetString("playerName", playerName);
            // 如果玩家信息字典中没有名称为昵称的信息
            if (!playersDic.ContainsKey(playerName))
            {
                playersDic.Add(playerName, new Player(playerName)); // 则添加新创建的该玩家的玩家信息
            }
            player = playersDic[playerName]; // 取出字典中对应的玩家信息
            // 更新连续登陆天数计数
            DateTime lastLoginDateTime = Convert.ToDateTime(player.lastLoginDate);
            int intervalDaysCount = DateTime.Today.Subtract(lastLoginDateTime).Days;
            if (intervalDaysCount == 1)
            {
                player.continueLoginDaysCount++;
            }
            else if (intervalDaysCount > 1)
            {
                player.continueLoginDaysCount = 1;
            }
            // 更新最后登录日期
            player.lastLoginDate = DateTime.Today.ToShortDateString();
            // The date is updated before the player is passed on, so the other screens see the
            // current count.
            RankControl.Init(player, aDControl);
            startGameControl.Show(player); // 打开开始游戏界面
            resultControl.Init(player);
            Umeng.Analytics.Event("EnterUserName");
        });

        // The coroutine runs for this object's whole lifetime, but it acts only while a player is
        // logged in.
        StartCoroutine(UpdateContinueLoginDaysCount()); // 开始实时更新连续登陆天数计数的协程
    }

    // Update is called once per frame
    void Update()
    {

    }

    // 打开
    public void Open()
    {
        // Alpha and click blocking change together, so a hidden panel never catches clicks.
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
    }

    // 关闭
    public void Close()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
    }

    // 保存玩家信息
    public void SavePlayersData()
    {
        // 创建存储玩家信息列表
        List<Player> playersList = new List<Player>();
        // 添加字典中的玩家信息到列表中
        foreach (var item in playersDic)
        {
            // Every player in the dictionary is written, so the file is replaced with the full
            // set, not just the current player.
            playersList.Add(item.Value);
        }
        // 将玩家信息进行序列化，并保存到本地文件
        File.WriteAllText(playerPath, JsonUtility.ToJson(new PlayerInfo(playersList)));
    }

    // 注销
    public void Logout()
    {
        // 判断player（玩家信息）是否存在
        if (player != null)
        {
            // 获取相差的天数，用此逻辑方便连续登陆天数可扩展增加
            DateTime lastLoginDateTime = Convert.ToDateTime(player.lastLoginDate);
            // This uses the same one-day rule as the coroutine, so logging out just after midnight
            // still counts the new day.
            int intervalDaysCount = DateTime.Today.Subtract(lastLoginDateTime).Days;
            if (intervalDaysCount == 1) // 如果间隔为1天
            {
                player.continueLoginDaysCount++; // 则连续登陆天数加1
                gyroBaseControl.ChangeProgressByContinueLoginDaysCount(); // 改变陀螺仓库（Base）控制中所有陀螺壳控制的进度
                player.lastLoginDate = DateTime.Today.ToShortDateString(); // 最后登录日期记录
                SavePlayersData(); // 保存新的玩家信息
            }
            // Clearing the player also stops the coroutine from updating anyone.
            player = null;
        }
    }

    // 实时更新连续登陆天数的协程
    IEnumerator UpdateContinueLoginDaysCount()
    {
        while (true)
        {
            if (player != null)
            {
                DateTime lastLoginDateTime = Convert.ToDateTime(player.lastLoginDate);
                int intervalDaysCount = DateTime.Today.Subtract(lastLoginDateTime).Days;
                // Example: a session that starts on one day and crosses midnight gets a gap of 1
                // at the next check. The count rises, the gyro progress refreshes, and the date is
                // set to today, so the gap returns to 0 and this runs once per day.
                if (intervalDaysCount == 1)
                {
                    player.continueLoginDaysCount++;
                    gyroBaseControl.ChangeProgressByContinueLoginDaysCount();
                    player.lastLoginDate = DateTime.Today.ToShortDateString();
                    SavePlayersData();
                }
            }
            // Real seconds are used, so the 60-second check interval ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(60); // 每分钟实时更新
        }
    }

}
