/*
 * Runs one match between the player's gyro and an opponent gyro, then tears it down. Init builds
 * the round: it fills both HUDs, resets the controls, picks a ground, spawns both gyro prefabs,
 * links each gyro to the other and to this object, and starts a timer that fires timed crits.
 * StartReturnGameCrite and StartGetResult are called back by other objects during play; the first
 * unpauses both gyros and applies crit damage, the second ends the round. The return button and
 * GetResult both stop the running coroutines before destroying gyros, so no pending step runs on a
 * removed object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 游戏场景控制
public class GameControl : MonoBehaviour
{

    public Button returnButton; // 返回游戏菜单按钮
    public Button settingButton; // 设置按钮
    public SettingControl settingControl; // 设置控制

    public GameHUDControl selfGameHUDControl; // 玩家的游戏主界面控制
    public GameHUDControl enemyGameHUDControl; // 对手的游戏主界面控制
    public Toggle lockPosToggle; // 锁定位置Toggle
    public VirtualJoystickControl virtualJoystickControl; // 虚拟摇杆控制
    public Button fireButton; // 火焰按钮
    public GameObject fireBallP; // 火焰球Prefab
    public Button iceButton; // 冰霜按钮
    public GameObject iceP; // 冰凌Prefab
    public Button godButton; // 绝技按钮
    public GroundControl groundControl; // 地面控制
    public Transform selfGyroSpawnPointT; // 玩家陀螺生成位置
    public Transform enemyGyroSpawnPoint; // 对手陀螺生成位置
    /// <summary>
    /// Indexed by player.playGyroIndex and by enemyGyroIndex in Init. Each prefab must carry a
    /// SelfGyroControl or EnemyGyroControl component, because GetComponent's result is used without
    /// a check.
    /// </summary>
    public List<GameObject> selfGyroPsList = new List<GameObject>(); // 玩家陀螺Prefab列表
    public List<GameObject> enemyGyroPsList = new List<GameObject>(); // 对手陀螺Prefab列表

    private LoginControl.Player player;

    /// <summary>
    /// Assigned in Init. After Destroy, Unity's == reports the object as null, so the null checks
    /// in the listeners and coroutines skip a gyro whose round has ended.
    /// </summary>
    private SelfGyroControl selfGyroControl; // 玩家陀螺控制 
    private EnemyGyroControl enemyGyroControl; // 对手陀螺控制

    public CameraControl cameraControl; // 摄像机控制
    public CriteControl criteControl; // 暴击控制

    public GameObject electroP; // 电Prefab
    public GameObject criteTextP; // 暴击文本Prefab

    /// <summary>
    /// Kept so that both the return button and GetResult can stop the crit timer.
    /// </summary>
    private Coroutine criteCoroutine;
    private Coroutine resultCoroutine; // 获取游戏结果协程

    public StartGameControl startGameControl; // 开始游戏控制
    public ResultControl resultControl; // 游戏结果控制

    void Start()
    {
        // 返回游戏菜单按钮点击监听
        returnButton.onClick.AddListener(delegate {
            // The timers are stopped before the gyros are destroyed, so neither coroutine wakes
            // later and reaches a removed gyro.
            if (criteCoroutine != null)
            {
                StopCoroutine(criteCoroutine);
            }
            if (resultCoroutine != null)
            {
                StopCoroutine(resultCoroutine);
            }
            if (selfGyroControl != null)
            {
                Destroy(selfGyroControl.gameObject);
            }
            if (enemyGyroControl != null)
            {
                Destroy(enemyGyroControl.gameObject);
            }
            startGameControl.Show();
            settingControl.ReplayBackgroundMusic();
        });

        // 设置按钮点击监听
        settingButton.onClick.AddListener(delegate {
            settingControl.Show();
        });

        // 锁定位置Toggle改变监听
        lockPosToggle.onValueChanged.AddListener(delegate (bool isOn) {
            // Toggling before Init, or after the gyro is destroyed, changes only the toggle.
            if (selfGyroControl != null) // 如果玩家陀螺控制不为空
            {
                selfGyroControl.SetLockPos(isOn); // 则设置是否锁定位置为isOn
            }
        });

        // 火焰按钮点击监听
        fireButton.onClick.AddListener(delegate {
            if (selfGyroControl != null) // 如果玩家陀螺控制不为空
            {
                selfGyroControl.Fire(); // 则发射火焰
            }
        });

        // 冰霜按钮点击监听
        iceButton.onClick.AddListener(delegate {
            if (selfGyroControl != null) // 如果玩家陀螺控制不为空
            {
                selfGyroControl.Ice(); // 则发射冰凌
            }
        });

        // 绝技按钮点击监听
        godButton.onClick.AddListener(delegate {
            if (selfGyroControl != null) // 如果玩家陀螺控制不为空
            {
                selfGyroControl.God(); // 则发动绝技
            }
        });

    }

    // Update is called once per frame
    void Update()
    {

    }

    // 初始化
    public void Init(LoginControl.Player player, GyroBaseControl.Gyro selfGyro, string enemyName, GyroBaseControl.Gyro enemyGyro, int enemyGyroIndex)
    {
        // 设置HUD
        selfGameHUDControl.Init(selfGyro.showSprite, player.name, selfGyro.health, selfGyro.energy);
        enemyGameHUDControl.Init(enemyGyro.showSprite, enemyName, enemyGyro.health, enemyGyro.energy);
        // 重置为开始值
        lockPosToggle.isOn = false;
        // Every round starts with lock off and all three skill buttons enabled, whatever state the
        // previous round left them in.
        fireButton.interactable = true;
        iceButton.interactable = true;
        godButton.interactable = true;
        // 地面Sprite随机选择
        groundControl.RandomGround();
        // 生成玩家陀螺
        Transform selfGyroT = GameObject.Instantiate(selfGyroPsList[player.playGyroIndex]).transform;
        selfGyroT.position = selfGyroSpawnPointT.position;
        selfGyroControl = selfGyroT.GetComponent<SelfGyroControl>();
        // 生成对手陀螺
        Transform enemyGyroT = GameObject.Instantiate(enemyGyroPsList[enemyGyroIndex]).transform;
        enemyGyroT.position = enemyGyroSpawnPoint.position;
        enemyGyroControl = enemyGyroT.GetComponent<EnemyGyroControl>();
        // 陀螺初始化
        selfGyroControl.Init(selfGyro, selfGameHUDControl, virtualJoystickControl, enemyGyroControl, this);
        enemyGyroControl.Init(enemyGyro, enemyGameHUDControl, selfGyroControl, this);
        // 摄像机初始化
        cameraControl.Init(selfGyroT, enemyGyroT);
        // 暴击控制初始化
        criteControl.Init(player.rankCode, selfGyroControl, enemyGyroControl, this);

        settingControl.ReplayBackgroundMusic();

        // 计时暴击
        criteCoroutine = StartCoroutine(CriteCoroutine());
    }

    // 暴击协程
    IEnumerator CriteCoroutine()
    {
        // The first crit comes after a random 10 to 30 seconds. For example, a roll of 17.4 gives
        // the first crit at 17.4 s. Realtime waits ignore Time.timeScale, so a pause that changes
        // time scale does not delay the timer.
        float criteTime = Random.Range(10f, 30f);
        yield return new WaitForSecondsRealtime(criteTime);
        criteControl.StartCrite();

        while (true)
        {
            // After the first crit, the timer waits until isPlaying turns false, then waits 30
            // seconds more. So crits are at least 30 real seconds apart, counted from the end of
            // the previous one.
            yield return new WaitWhile(delegate () { return criteControl.isPlaying; });
            yield return new WaitForSecondsRealtime(30f);
            criteControl.StartCrite();
        }
    }
    
    // 暴击后返回对局
    public void StartReturnGameCrite(bool isSelf)
    {
        StartCoroutine(ReturnGameCrite(isSelf));
    }

    IEnumerator ReturnGameCrite(bool isSelf)
    {
        // Half a second passes before play resumes. The null check covers a round that GetResult
        // or the return button ended during that wait.
        yield return new WaitForSecondsRealtime(0.5f);
        if (selfGyroControl != null && enemyGyroControl != null)
        {
            selfGyroControl.SetPause(false);
            enemyGyroControl.SetPause(false);
            if (isSelf) // 如果是玩家暴击
            {
                // The effect is parented to the struck gyro, so it follows the gyro, and it sits 4
                // units above the gyro's pivot.
                GameObject.Instantiate(electroP, enemyGyroControl.transform).transform.localPosition = new Vector3(0f, 4f, 0f);
                Transform criteTextT = GameObject.Instantiate(criteTextP, transform).transform;
                // The gyro's world position is turned into a screen point with the main camera.
                // Then it is turned into a point on this object's RectTransform plane, with a null
                // camera. The crit text therefore appears over the struck gyro.
                Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, enemyGyroControl.transform.position);
                Vector3 worldPos = Vector3.zero;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(), screenPoint, null, out worldPos);
                criteTextT.position = worldPos;
                // The damage is based on the attacker's attack stat; the struck gyro's Crited
                // applies it.
                enemyGyroControl.Crited(selfGyroControl.gyro.attack);
            }
            else
            {
                GameObject.Instantiate(electroP, selfGyroControl.transform).transform.localPosition = new Vector3(0f, 4f, 0f);
                Transform criteTextT = GameObject.Instantiate(criteTextP, transform).transform;
                Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, selfGyroControl.transform.position);
                Vector3 worldPos = Vector3.zero;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(), screenPoint, null, out worldPos);
                criteTextT.position = worldPos;
                selfGyroControl.Crited(enemyGyroControl.gyro.attack);
            }
        }
    }

    // 开始获取游戏结果
    public void StartGetResult(bool isWin)
    {
        // The handle is stored so that the return button can stop the result sequence partway.
        resultCoroutine = StartCoroutine(GetResult(isWin));
    }

    IEnumerator GetResult(bool isWin)
    {
        // The crit timer is stopped first, so no crit can start while a gyro is exploding.
        if (criteCoroutine != null)
        {
            StopCoroutine(criteCoroutine);
        }
        selfGyroControl.SetPause(true);
        enemyGyroControl.SetPause(true);
        if (isWin)
        {
            // "Explode" is sent to the losing gyro and all its children before Destroy. Unity
            // removes the object at the end of the frame, so the receivers still run.
            enemyGyroControl.BroadcastMessage("Explode");
            Destroy(enemyGyroControl.gameObject);
            // The winner stays on screen for 3 real seconds. The null check skips it if the return
            // button already removed it.
            yield return new WaitForSecondsRealtime(3f);
            if (selfGyroControl != null)
            {
                Destroy(selfGyroControl.gameObject);
            }
        }
        else
        {
            selfGyroControl.BroadcastMessage("Explode");
            Destroy(selfGyroControl.gameObject);
            yield return new WaitForSecondsRealtime(3f);
            if (enemyGyroControl != null)
            {
                Destroy(enemyGyroControl.gameObject);
            }
        }
        // The result panel only opens once the wait is over and both gyros are gone.
        resultControl.Show(isWin);
    }

}
