/*
 * Turns a camera 90 degrees left about its own vertical axis each time Space is pressed, easing
 * into the new rotation over several frames. Start uses the assigned camera if there is one,
 * otherwise a Camera on this object, otherwise Camera.main.
 */
using UnityEngine;

public class camre_zhuan : MonoBehaviour
{
    [Header("相机设置 / Camera Settings")]
    [Tooltip("需要旋转的相机 / Target Camera")]
    public Transform targetCamera;
    [Tooltip("旋转速度 / Rotation Speed")]
    public float rotationSpeed = 5f;

    private Quaternion targetRotation;
    private bool isRotating;

    void Start()
    {
        if (targetCamera == null)
        {
            Camera cam = GetComponent<Camera>();
            if (cam != null)
            {
                targetCamera = cam.transform;
            }
            else if (Camera.main != null)
            {
                targetCamera = Camera.main.transform;
                Debug.Log("未手动设置目标相机，已自动获取场景中的 Main Camera。");
            }
        }

        if (targetCamera != null)
        {
            targetRotation = targetCamera.rotation;
        }
        else
        {
            Debug.LogError("未设置目标相机！请在Inspector中赋值。");
        }
    }

    void Update()
    {
        if (targetCamera == null) return;

        // Presses during a turn are ignored, so targetRotation advances only after the previous
        // turn has snapped into place.
        if (Input.GetKeyDown(KeyCode.Space) && !isRotating)
        {
            RotateLeft90();
        }

        if (isRotating)
        {
            // Slerp from the current rotation covers a fixed share of the remaining angle each
            // frame, so the turn slows near the end; the snap below finishes it under 0.1 degrees.
            targetCamera.rotation = Quaternion.Slerp(targetCamera.rotation, targetRotation, rotationSpeed * Time.deltaTime);
            if (Quaternion.Angle(targetCamera.rotation, targetRotation) < 0.1f)
            {
                targetCamera.rotation = targetRotation;
                isRotating = false;
            }
        }
    }

    void RotateLeft90()
    {
        targetRotation *= Quaternion.Euler(0, -90, 0);
        isRotating = true;
    }
}
