/*
 * Counts down from totalTime and loads winSceneName when time runs out. The flag set in
 * SwitchToWinScene makes every later Update return at once, so the load is requested a single
 * time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CountdownToWin : MonoBehaviour
{
    [Header("倒计时设置 / Countdown Settings")]
    [Tooltip("倒计时总时长（秒） / Total countdown time in seconds")]
    public float totalTime = 60f;

    [Tooltip("倒计时结束后切换到的场景名称 / Scene to load when countdown ends")]
    public string winSceneName = "GameWin";

    private float currentTime = 0f;
    private bool isCountdownEnded = false;

    void Start()
    {
        currentTime = totalTime;
    }

    void Update()
    {
        if (isCountdownEnded)
        {
            return;
        }

        // With totalTime zero or negative, the switch happens on the first frame.
        if (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
        }
        else
        {
            SwitchToWinScene();
        }
    }

    void SwitchToWinScene()
    {
        isCountdownEnded = true;
        currentTime = 0f;

        Debug.Log("倒计时结束，切换到胜利场景: " + winSceneName);

        try
        {
            SceneManager.LoadScene(winSceneName);
        }
        catch (System.Exception e)
        {
            Debug.LogError("加载场景失败，请检查Build Settings中是否添加了该场景: " + e.Message);
        }
    }
}
