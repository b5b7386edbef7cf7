/*
 * Runs a countdown from totalTime, shows the remaining share as the fill amount of a filled UI
 * Image, and loads the scene "Gamewin" when time runs out. Start switches the image to filled
 * mode, applies the chosen direction and fills it completely. Update drains it, and EndCountdown
 * sets a flag so later frames do nothing. ResetCountdown clears that flag and refills the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CountdownProgressBar : MonoBehaviour
{
    [Header("倒计时设置 / Countdown Settings")]
    [Tooltip("倒计时总时长（秒） / Total countdown time in seconds")]
    public float totalTime = 60f;

    [Header("UI设置 / UI Settings")]
    [Tooltip("倒计时进度条Image组件 / Countdown progress bar Image component")]
    public Image progressBarImage;
    [Tooltip("进度条填充方向 / Progress bar fill direction")]
    public FillDirection fillDirection = FillDirection.LeftToRight;

    /// <summary>
    /// Seconds left; the last decrement can take it slightly below zero before EndCountdown sets it
    /// to 0.
    /// </summary>
    private float currentTime = 0f;
    private bool isCountdownEnded = false;

    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop
    }

    void Start()
    {
        currentTime = totalTime;
        
        if (progressBarImage != null)
        {
            progressBarImage.type = Image.Type.Filled;
            UpdateFillDirection();
            progressBarImage.fillAmount = 1f;
        }
    }

    void Update()
    {
        if (isCountdownEnded)
        {
            return;
        }

        // A totalTime of zero or less makes this false on the first frame, ending the countdown at
        // once.
        if (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
            
            if (progressBarImage != null)
            {
                // Example: totalTime 60 with 15 seconds left gives a fill of 0.25.
                progressBarImage.fillAmount = currentTime / totalTime;
            }
        }
        else
        {
            EndCountdown();
        }
    }

    void UpdateFillDirection()
    {
        if (progressBarImage == null) return;

        // The direction is applied only from Start, so a later change to fillDirection takes
        // effect only if this method runs again.
        switch (fillDirection)
        {
            case FillDirection.LeftToRight:
                progressBarImage.fillMethod = Image.FillMethod.Horizontal;
                progressBarImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                break;
            case FillDirection.RightToLeft:
                progressBarImage.fillMethod = Image.FillMethod.Horizontal;
                progressBarImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                break;
            case FillDirection.TopToBottom:
                progressBarImage.fillMethod = Image.FillMethod.Vertical;
                progressBarImage.fillOrigin = (int)Image.OriginVertical.Top;
                break;
            case FillDirection.BottomToTop:
                progressBarImage.fillMethod = Image.FillMethod.Vertical;
                progressBarImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                break;
        }
    }

    void EndCountdown()
    {
        isCountdownEnded = true;
        currentTime = 0f;

        if (progressBarImage != null)
        {
            progressBarImage.fillAmount = 0f;
        }

        Debug.Log("倒计时结束");

        // If loading throws, the error is only logged, and the end flag already set means no retry
        // happens.
        try
        {
            SceneManager.LoadScene("Gamewin");
            Debug.Log("已切换到Gamewin关卡");
        }
        catch (System.Exception e)
        {
            Debug.LogError("加载场景失败，请检查Build Settings中是否添加了该场景: " + e.Message);
        }
    }

    /// <summary>
    /// Restarts from full time even after the countdown has ended, because it clears the end flag;
    /// the fill direction is left as it was.
    /// </summary>
    public void ResetCountdown()
    {
        isCountdownEnded = false;
        currentTime = totalTime;

        if (progressBarImage != null)
        {
            progressBarImage.fillAmount = 1f;
        }

        Debug.Log("倒计时已重置");
    }
}
