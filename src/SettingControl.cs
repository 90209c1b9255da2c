/*
 * The settings panel that the other screens share. Show reveals it, the close button hides it, and
 * the toggle mutes or unmutes the background music. ReplayBackgroundMusic starts that music over
 * from the beginning.
 */
using UnityEngine;
using UnityEngine.UI;

// 设置控制
public class SettingControl : MonoBehaviour
{
    public Button closeButton; // 关闭按钮
    public Toggle backgroundMusicToggle; // 背景音乐Toggle
    public AudioSource backgroundMusicAudioSource; // 背景音乐

    private CanvasGroup canvasGroup; // 画布组

    // Start is called before the first frame update
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        Hide();

        // 关闭按钮点击监听
        closeButton.onClick.AddListener(delegate () {
            Hide();
        });

        // 背景音乐Toggle改变监听
        backgroundMusicToggle.onValueChanged.AddListener(delegate (bool isOn) {
            backgroundMusicAudioSource.mute = !isOn; // 关闭时静音
        });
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

    // 从头重新播放背景音乐
    public void ReplayBackgroundMusic()
    {
        // Calling Stop before Play makes the music start over even when it is already playing.
        backgroundMusicAudioSource.Stop();
        backgroundMusicAudioSource.Play();
    }

}
