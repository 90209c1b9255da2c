/*
 * Shows a 0 to 1 value by setting the fill amount of its fill image.
 */
using UnityEngine;
using UnityEngine.UI;

// 数值条控制
public class BarControl : MonoBehaviour
{
    public Image fillImage; // 填充图片

    // 改变数值（0~1）
    public void ChangeValue(float value)
    {
        fillImage.fillAmount = value;
    }

}
