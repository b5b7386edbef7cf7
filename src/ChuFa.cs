/*
 * Logs a configurable message when this object's collider hits something, unless enablePrint is
 * off; with oneTimeOnly set, only the first logged hit counts.
 */
using UnityEngine;

public class ChuFa : MonoBehaviour
{
    [Header("碰撞打印设置 / Collision Print Settings")]
    [Tooltip("是否启用碰撞打印功能 / Enable print on collision")]
    public bool enablePrint = true;
    [Tooltip("碰撞时打印的消息 / Message to print on collision")]
    public string message = "hello world";
    [Tooltip("是否只触发一次 / Trigger only once")]
    public bool oneTimeOnly = true;
    
    private bool hasTriggered = false;

    void Start()
    {
       
    }
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!enablePrint) return;
        if (oneTimeOnly && hasTriggered) return;

        Debug.Log(message);
        // This is set on every logged hit, so turning oneTimeOnly on later still blocks further
        // messages.
        hasTriggered = true;
    }
}
