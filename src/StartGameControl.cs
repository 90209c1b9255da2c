/*
 * The main menu after login. Show(player) closes the login screen, reveals this screen and
 * initializes the gyro store for that player. Update keeps the name, rank, stars and double-star
 * state on screen while a player is set. The buttons open the store, the settings and a reward ad,
 * log out back to login, or start a match with the gyro stored by ShowGyroByIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 开始游戏界面控制
public class StartGameControl : MonoBehaviour
{
    public LoginControl loginControl; // 注册/登录控制
    public GyroBaseControl gyroBaseControl; // 陀螺仓库控制
    public SettingControl settingControl; // 设置控制
    public ADControl aDControl; // 广告控制
    public GameControl gameControl; // 游戏场景控制
    public Button gyroBaseButton; // 陀螺仓库按钮
    public Button settingButton; // 设置按钮
    public Button doubleStarsButton; // 双倍星星按钮
    public Button returnButton; // 返回登录按钮
    public Button startGameButton; // 开始游戏按钮
    public Image gyroImage; // 出战陀螺图片
    public Text playerNameText; // 玩家昵称文本
    public Text rankCodeText; // 段位码文本
    public Text starsCountText; // 星星数文本
    public Text doubleStarsText; // 双倍星星文本
    public List<Sprite> enemyGyroSpritesList = new List<Sprite>(); // 对手陀螺Sprite列表
    public List<string> enemyNamesList = new List<string>(); // 对手昵称列表

    private LoginControl.Player player; // 当前玩家信息
    private GyroBaseControl.Gyro gyro; // 出战陀螺
    private CanvasGroup canvasGroup; // 画布组

    // Start is called before the first frame update
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        Hide(); // 登录前隐藏

        // 陀螺仓库按钮点击监听
        gyroBaseButton.onClick.AddListener(delegate () {
            gyroBaseControl.Show();
        });

        // 设置按钮点击监听
        settingButton.onClick.AddListener(delegate () {
            settingControl.Show();
        });

        // 双倍星星按钮点击监听
        doubleStarsButton.onClick.AddListener(delegate () {
            aDControl.ShowRewardVideoAd();
        });

        // 返回登录按钮点击监听
        returnButton.onClick.AddListener(delegate () {
            loginControl.Logout();
            Hide();
            loginControl.Open();
        });

        // 开始游戏按钮点击监听
        startGameButton.onClick.AddListener(delegate () {
            // 随机对手陀螺，属性与出战陀螺相同
            int enemyGyroIndex = Random.Range(0, gameControl.enemyGyroPsList.Count);
            // The enemy copies the stats of the player's chosen gyro, so only its sprite and name
            // differ.
            GyroBaseControl.Gyro enemyGyro = new GyroBaseControl.Gyro(enemyGyroSpritesList[enemyGyroIndex], gyro.health, gyro.attack, gyro.defense, gyro.energy, gyro.addEnergyPerSec);
            string enemyName = enemyNamesList[Random.Range(0, enemyNamesList.Count)]; // 随机对手昵称
            Hide();
            gameControl.Init(player, gyro, enemyName, enemyGyro, enemyGyroIndex);
        });
    }

    // Update is called once per frame
    void Update()
    {
        // 实时更新玩家信息
        if (player != null)
        {
            playerNameText.text = player.name;
            rankCodeText.text = player.rankCode.ToString();
            starsCountText.text = player.starsCount.ToString();
            // Double stars are on while the current time is before targetTicks, which the reward
            // ad sets to 30 minutes ahead.
            doubleStarsText.text = System.DateTime.Now.Ticks < player.targetTicks ? "双倍星星：开" : "双倍星星：关";
        }
    }

    // 打开并初始化陀螺仓库
    public void Show(LoginControl.Player player)
    {
        this.player = player;
        loginControl.Close();
        Show();
        gyroBaseControl.Init(player);
    }

    // 显示
    public void Show()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
    }

    // 隐藏
    void Hide()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
    }

    // 展示出战陀螺并保存
    public void ShowGyroByIndex(int index, GyroBaseControl.Gyro gyro)
    {
        gyroImage.sprite = gyro.showSprite;
        this.gyro = gyro;
        // The choice is saved at once. The player must already be set, so this has to follow
        // Show(player).
        player.playGyroIndex = index;
        loginControl.SavePlayersData();
    }

}
