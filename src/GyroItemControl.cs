/*
 * Shows one gyro's image, stats and lock state, and lets the player pick it as the gyro they play
 * with. All items share a static list and a static selected index, so picking one item restores
 * the play button on the item picked before it. The static Init must run before the per-item Init,
 * because the click handler reads the shared list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 陀螺控制项控制
public class GyroItemControl : MonoBehaviour
{
    public Image showImage; // 展示图片
    public BarControl attackBarControl; // 攻击力条
    public BarControl defenseBarControl; // 防御力条
    public BarControl healthBarControl; // 健康条
    public Button playButton; // 出战按钮
    public GameObject lockImageG; // 锁图游戏对象
    public ProgressBarControl unlockProgressBarControl; // 解锁进度条控制（为可选控制）

    /// <summary>
    /// Shared by every item. It is set once by the static Init.
    /// </summary>
    static List<GyroItemControl> gyroItemControlsList = new List<GyroItemControl>();
    /// <summary>
    /// -1 means no item is selected yet.
    /// </summary>
    public static int playIndex = -1;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // 初始化所有的陀螺控制项
    public static void Init(List<GyroItemControl> gyroItemControlsList)
    {
        GyroItemControl.gyroItemControlsList = gyroItemControlsList;
    }

    // 初始化本陀螺控制项
    public void Init(int index, GyroBaseControl.Gyro selfGyro, StartGameControl startGameControl, int sumProgress)
    {
        selfGyro.showSprite = showImage.sprite; // 将Sprite赋值给陀螺
        // 改变攻击力、防御力、健康的显示
        attackBarControl.ChangeValue(selfGyro.attack / 100f);
        defenseBarControl.ChangeValue(selfGyro.defense / 100f);
        healthBarControl.ChangeValue(selfGyro.health / 100f);
        // 出战按钮点击监听
        playButton.onClick.AddListener(delegate () {
            // Clicking the item that is already selected does nothing except send the analytics
            // event below.
            if (index != playIndex) // 当前陀螺的序号如果不等于出战陀螺的序号
            {
                if (playIndex != -1) // 如果出战陀螺的序号存在
                {
                    // The previously selected item gets its play button back.
                    gyroItemControlsList[playIndex].SetPlay(false); // 则设置出战状态为false
                }
                SetPlay(true); // 设置出战状态为true
                startGameControl.ShowGyroByIndex(index, selfGyro); // 开始游戏界面展示
                playIndex = index; // 设置出战陀螺的序号为当前陀螺的序号
            }
            Umeng.Analytics.Event("Gyro" + index.ToString() + "Play");
        });
        // Items without a progress bar skip this step.
        if (unlockProgressBarControl != null)
        {
            unlockProgressBarControl.Init(sumProgress);
        }
    }

    // 设置是否解锁
    public void SetUnlock(bool isUnlock)
    {
        if (isUnlock) // 如果解锁
        {
            showImage.color = new Color(1f, 1f, 1f, 1f);
            lockImageG.SetActive(false);
        }
        else // 如果没有解锁
        {
            // A locked item is drawn at 20 percent alpha, under its lock image.
            showImage.color = new Color(1f, 1f, 1f, 0.2f);
            lockImageG.SetActive(true);
        }
    }

    // 设置是否正出战
    public void SetPlay(bool isPlay)
    {
        if (isPlay) // 如果正出战
        {
            // While an item is selected, its play button is hidden, so it cannot be clicked again
            // until another item is picked.
            playButton.gameObject.SetActive(false);
        }
        else // 如果没有出战
        {
            playButton.gameObject.SetActive(true);
        }
    }

    // 改变进度
    public void ChangeProgress(int progress)
    {
        // This call needs the progress bar, and GyroBaseControl calls it only for items 1 to 11.
        unlockProgressBarControl.ChangeProgress(progress);
    }

}
