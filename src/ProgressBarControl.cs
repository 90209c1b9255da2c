/*
 * Shows progress out of a total both as a fill and as text such as "3/10". Init sets the total and
 * resets the progress to zero.
 */
using UnityEngine;
using UnityEngine.UI;

// 进度条控制
public class ProgressBarControl : MonoBehaviour
{
    public Image fillImage; // 填充图片
    public Text progressText; // 进度文本
    private int sumProgress; // 总进度

    // 初始化
    public void Init(int sumProgress)
    {
        this.sumProgress = sumProgress;
        ChangeProgress(0);
    }

    // 改变进度
    public void ChangeProgress(int progress)
    {
        // The float cast makes 3 of 10 give 0.3 rather than the integer result 0.
        fillImage.fillAmount = (float)progress / sumProgress;
        progressText.text = progress.ToString() + "/" + sumProgress.ToString();
    }

}
