/*
 * Runs the crit prompt. StartCrite pauses both gyros, shows the panel and starts a real-time
 * countdown. A click before the countdown ends counts as the player's crit, and a timeout counts
 * as the enemy's. Either way, EndCrite hides the panel, clears isPlaying and passes the side to
 * GameControl.StartReturnGameCrite. Init must have run before StartCrite.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 暴击控制
public class CriteControl : MonoBehaviour
{
    public Button criteButton; // 暴击按钮
    [HideInInspector]
    public bool isPlaying; // 是否正在暴击

    private int rankCode; // 段位码
    private SelfGyroControl selfGyroControl; // 玩家陀螺控制
    private EnemyGyroControl enemyGyroControl; // 对手陀螺控制
    private GameControl gameControl; // 游戏场景控制
    private CanvasGroup canvasGroup; // 画布组
    private Coroutine waitCoroutine; // 等待点击协程

    // Start is called before the first frame update
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        Hide();

        // 暴击按钮点击监听：及时点击则玩家暴击
        criteButton.onClick.AddListener(delegate () {
            // Stopping the wait coroutine keeps the timeout from also calling EndCrite after a
            // click.
            StopCoroutine(waitCoroutine);
            EndCrite(true);
        });
    }

    // 初始化
    public void Init(int rankCode, SelfGyroControl selfGyroControl, EnemyGyroControl enemyGyroControl, GameControl gameControl)
    {
        this.rankCode = rankCode;
        this.selfGyroControl = selfGyroControl;
        this.enemyGyroControl = enemyGyroControl;
        this.gameControl = gameControl;
    }

    // 开始暴击
    public void StartCrite()
    {
        isPlaying = true;
        selfGyroControl.SetPause(true);
        enemyGyroControl.SetPause(true);
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
        waitCoroutine = StartCoroutine(WaitCrite());
    }

    // 等待点击，段位越高时间越短，超时则对手暴击
    IEnumerator WaitCrite()
    {
        // WaitForSecondsRealtime ignores Time.timeScale. For example, rank 5 waits 3 − 0.5 = 2.5 s
        // and rank 19 waits 1.1 s.
        yield return new WaitForSecondsRealtime(3f - 0.1f * rankCode);
        EndCrite(false);
    }

    // 结束暴击
    void EndCrite(bool isSelf)
    {
        Hide();
        isPlaying = false;
        gameControl.StartReturnGameCrite(isSelf);
    }

    // 隐藏
    void Hide()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
    }

}
