/*
 * Moves this object each frame in one of two modes, toggled with T. In free mode it slides along
 * the camera's right and up axes from raw input while spinning about world up. In fixed mode it
 * keeps an accumulated offset clamped to plus or minus maxOffset. It then places itself
 * distanceFromCamera ahead along the camera's level forward direction, facing away from the
 * camera. OnGUI draws the current mode and key hints.
 */
using UnityEngine;

public class CombinedMovement : MonoBehaviour
{
    [Header("移动模式")]
    public bool fixedToCamera = false;

    [Header("自由移动设置")]
    public float freeMoveSpeed = 5f;
    public float freeRotateSpeed = 100f;

    [Header("固定移动设置")]
    public float distanceFromCamera = 5f;
    public float maxOffset = 3f;
    public float fixedMoveSpeed = 2f;

    [Header("相机")]
    public Camera targetCamera;

    /// <summary>
    /// Fixed-mode offset, with x along camera right and y along world up; it survives mode switches
    /// and is cleared only by R.
    /// </summary>
    private Vector2 currentOffset = Vector2.zero;

    void Start()
    {
        if (targetCamera == null)
        {
            targetCamera = Camera.main;
        }
        Debug.Log("CombinedMovement 已启动，按 T 键切换模式");
    }

    void Update()
    {
        if (targetCamera == null)
        {
            Debug.LogError("没有找到相机！");
            return;
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            fixedToCamera = !fixedToCamera;
            Debug.Log("切换模式: " + (fixedToCamera ? "固定相机前" : "自由移动"));
        }

        if (fixedToCamera)
        {
            FixedCameraMovement();
        }
        else
        {
            FreeMovement();
        }
    }

    void FreeMovement()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        Vector3 cameraRight = targetCamera.transform.right;
        Vector3 cameraUp = targetCamera.transform.up;

        Vector3 movement = (cameraRight * horizontal + cameraUp * vertical) * freeMoveSpeed * Time.deltaTime;
        transform.position += movement;

        // Rotation runs every frame in free mode, with or without input.
        transform.Rotate(Vector3.up, freeRotateSpeed * Time.deltaTime);

        Debug.Log($"自由移动 | 输入: ({horizontal}, {vertical}) | 速度: {freeMoveSpeed}");
    }

    void FixedCameraMovement()
    {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");

        // Example: maxOffset 3, offset 2.9, horizontal 1, speed 2 and deltaTime 0.1 give 3.1,
        // which is clamped to 3.
        currentOffset.x = Mathf.Clamp(currentOffset.x + horizontal * fixedMoveSpeed * Time.deltaTime, -maxOffset, maxOffset);
        currentOffset.y = Mathf.Clamp(currentOffset.y + vertical * fixedMoveSpeed * Time.deltaTime, -maxOffset, maxOffset);

        Vector3 cameraForward = targetCamera.transform.forward;
        // Zeroing y keeps placement level when the camera pitches; looking straight up or down
        // leaves a zero vector, so only the offsets move the object away from the camera.
        cameraForward.y = 0;
        cameraForward.Normalize();

        Vector3 targetPosition = targetCamera.transform.position +
                                 cameraForward * distanceFromCamera +
                                 targetCamera.transform.right * currentOffset.x +
                                 Vector3.up * currentOffset.y;

        transform.position = targetPosition;

        transform.LookAt(targetCamera.transform);
        // LookAt aims forward at the camera; adding 180 to yaw and dropping pitch and roll turns
        // forward away from the camera and keeps the object upright.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 180, 0);

        if (Input.GetKeyDown(KeyCode.R))
        {
            currentOffset = Vector2.zero;
            Debug.Log("已重置偏移");
        }

        Debug.Log($"固定模式 | 偏移: ({currentOffset.x:F2}, {currentOffset.y:F2})");
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 300, 25), "模式: <color=yellow>" + (fixedToCamera ? "固定相机前" : "自由移动") + "</color>");
        GUI.Label(new Rect(10, 35, 300, 25), "按 <color=cyan>T</color> 切换模式");
        GUI.Label(new Rect(10, 60, 300, 25), "按 <color=cyan>R</color> 重置偏移（固定模式）");
    }
}
