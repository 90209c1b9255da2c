/*
 * Records a finished match. Show counts the game and any win, updates stars and rank, refreshes
 * the gyro store's unlock progress, saves all players, then fills in and reveals the result panel.
 * The return button hides the panel and shows the start screen. Init must set the player before
 * Show.
 */
using UnityEngine;
using UnityEngine.UI;

// 游戏结果控制
public class ResultControl : MonoBehaviour
{
    public Text resultText; // 结果文本
    public Text rankCodeText; // 段位码文本
    public Text starsCountText; // 星星数文本
    public Button returnButton; // 返回开始游戏按钮
    public StartGameControl startGameControl; // 开始游戏控制
    public GyroBaseControl gyroBaseControl; // 陀螺仓库控制

    private LoginControl.Player player; // 当前玩家信息
    private CanvasGroup canvasGroup; // 画布组

    // Start is called before the first frame update
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        Hide(); // 对局结束前隐藏

        // 返回开始游戏按钮点击监听
        returnButton.onClick.AddListener(delegate () {
            Hide();
            startGameControl.Show();
        });
    }

    // 初始化
    public void Init(LoginControl.Player player)
    {
        this.player = player;
    }

    // 显示游戏结果
    public void Show(bool isWin)
    {
        // 更新局数
        player.gamesCount++;
        if (isWin)
        {
            player.winGamesCount++;
        }
        // Stars and rank change before saving and before the texts are filled, so both the saved
        // data and the panel hold the new values.
        RankControl.ChangeStars(isWin); // 改变星星和段位
        // 更新陀螺仓库的解锁进度
        gyroBaseControl.ChangeProgressByGamesCount();
        gyroBaseControl.ChangeProgressByRankCode();
        startGameControl.loginControl.SavePlayersData(); // 保存玩家信息
        // 显示结果
        resultText.text = isWin ? "胜利" : "失败";
        rankCodeText.text = player.rankCode.ToString();
        starsCountText.text = player.starsCount.ToString();
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
    }

    // 隐藏
    void Hide()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
    }

}
