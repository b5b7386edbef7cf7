/*
 * Moves a sprite one way through hidden, appearing, visible, fading and done. A trigger entry
 * while hidden starts the fade-in only if the other object's SpriteRenderer shows the same sprite.
 * Any trigger entry while visible starts the fade-out, which also counts down on an optional
 * TextMeshPro label and can destroy the object. Update runs the handler for the current state each
 * frame.
 */
using UnityEngine;
using TMPro;

public class jianbian2D : MonoBehaviour
{
    [Header("3D世界中的2D渐变设置")]
    [Tooltip("显现/消失所需的总时间（秒） / Duration to fade in/out")]
    public float fadeDuration = 2f;
    
    [Tooltip("消失后是否销毁物体 / Destroy object after fade out")]
    public bool destroyAfterFade = true;

    // 状态机
    private enum State { Hidden, Appearing, Visible, Fading, Done }
    /// <summary>
    /// Entries during Appearing, Fading or Done are ignored by OnTriggerEnter, so each phase runs
    /// to its end.
    /// </summary>
    [SerializeField] private State currentState = State.Hidden;

    // 私有变量
    private float timer;
    public TextMeshPro TextMeshPro;
    private SpriteRenderer mySpriteRenderer;

    void Start()
    {
        // 获取自身的SpriteRenderer组件
        mySpriteRenderer = GetComponent<SpriteRenderer>();

        if (mySpriteRenderer != null)
        {
            // 初始设置为完全透明
            Color startColor = mySpriteRenderer.color;
            startColor.a = 0f;
            mySpriteRenderer.color = startColor;
            currentState = State.Hidden;
        }
        else
        {
            Debug.LogError("物体上没有SpriteRenderer组件，无法执行2D渐变逻辑！");
        }
    }

    void OnTriggerEnter(Collider other)
    {
       

        //在隐藏状态下收到碰撞  
        if (currentState == State.Hidden)
        {
            // 比较自身的Sprite和碰撞物体的Sprite
            SpriteRenderer otherSpriteRenderer = other.gameObject.GetComponent<SpriteRenderer>();
            bool spritesMatch = false;

            // The null check on this sprite stops two sprite-less renderers from matching each
            // other.
            if (otherSpriteRenderer != null && mySpriteRenderer != null &&
                mySpriteRenderer.sprite != null && otherSpriteRenderer.sprite == mySpriteRenderer.sprite)
            {
                spritesMatch = true;
            }

            // 如果形状匹配，则开始显现
            if (spritesMatch)
            {
                Debug.Log("第一次碰撞(3D)：Sprite相同，开始显现...");
                currentState = State.Appearing;
                timer = 0f;
            }
            else
            {
                Debug.Log("第一次碰撞(3D)：Sprite不匹配，保持透明。");
            }
        }
        // 在可见状态下收到碰撞
        else if (currentState == State.Visible)
        {
            Debug.Log("第二次碰撞(3D)：开始渐变消失...");
            currentState = State.Fading;
            timer = 0f;
        }
    }

    // 每帧更新，根据当前状态执行渐变逻辑
    void Update()
    {
        if (mySpriteRenderer == null) return;

        switch (currentState)
        {
            case State.Appearing:
                HandleAppearing();
                break;
            case State.Fading:
                HandleFading();
                break;
        }
    }

    public void HandleAppearing()
    {
        timer += Time.deltaTime;
        // Example: fadeDuration 2 and timer 0.5 give 0.25. A zero fadeDuration gives infinity,
        // which clamps to 1, so the phase ends in one frame.
        float percent = Mathf.Clamp01(timer / fadeDuration);

        // 显现过程：透明度从0到1
        // 确保保持白色/原色，只改变透明度
        Color currentColor = mySpriteRenderer.color;
        currentColor.a = Mathf.Lerp(0f, 1f, percent);
        mySpriteRenderer.color = currentColor;

        if (percent >= 1f)
        {
            currentState = State.Visible;
            timer = 0f;
            Debug.Log("显现完成，等待下一次碰撞...");
        }
    }

    public void HandleFading()
    {
        timer += Time.deltaTime;
        float percent = Mathf.Clamp01(timer / fadeDuration);

        // 更新倒计时UI
        if (TextMeshPro != null)
        {
            TextMeshPro.text = (fadeDuration - timer).ToString("F1");
        }

        // 消失过程：透明度从1到0
        // 确保保持白色/原色，只改变透明度
        Color currentColor = mySpriteRenderer.color;
        currentColor.a = Mathf.Lerp(1f, 0f, percent);
        mySpriteRenderer.color = currentColor;

        // Without destroyAfterFade, the object stays transparent in Done and ignores later
        // triggers.
        if (percent >= 1f)
        {
            currentState = State.Done;
            if (destroyAfterFade)
            {
                Destroy(gameObject);
            }
        }
    }
}
