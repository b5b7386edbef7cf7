/*
 * Holds the game's remaining time, shows it every frame in a TextMeshPro label with two decimals,
 * and loads gameOverSceneName when it reaches zero. Other scripts extend it through AddTime or
 * write the public currentTime directly.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class count_down : MonoBehaviour
{
    [Header("倒计时设置 / Countdown Settings")]
    [Tooltip("倒计时总时长（秒） / Total countdown time in seconds")]
    public float totalTime = 60f;
    
    [Tooltip("倒计时结束后的场景名称 / Scene to load when countdown ends")]
    public string gameOverSceneName = "GameOver";
    
    public TextMeshProUGUI textMeshProUGUI;
    [SerializeField] public float currentTime = 0f;
    private bool isGameEnded = false;

    void Start()
    {
        currentTime = totalTime;
    }

    public void AddTime(float amount)
    {
        // Negative amounts shorten the time, and there is no upper limit.
        currentTime += amount;
        Debug.Log("倒计时增加: " + amount + " 秒，当前剩余: " + currentTime);
    }

    void Update()
    {
        // The label is refreshed before the end check, so it keeps showing 0.00 after the game
        // ends.
        textMeshProUGUI.text = currentTime.ToString("0.00");
        if (isGameEnded)
        {
            return;
        }

        if (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
        }
        else
        {
            EndGame();
        }
    }

    void EndGame()
    {
        isGameEnded = true;
        currentTime = 0f;
        
        Debug.Log("倒计时结束，加载场景: " + gameOverSceneName);

        try
        {
            SceneManager.LoadScene(gameOverSceneName);
        }
        catch (System.Exception e)
        {
            Debug.LogError("加载场景失败，请检查Build Settings中是否添加了该场景: " + e.Message);
            // When loading throws, the application quits instead of staying on a finished
            // countdown.
            Application.Quit();
        }
    }
}
