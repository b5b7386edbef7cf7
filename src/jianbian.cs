/*
 * Fades this 3D object out after it collides with an object that uses the same shared mesh,
 * showing the seconds left on a TextMeshPro label. The collision handler only checks the match,
 * sets the fading flag and switches a Standard material to transparent blending. Update then
 * lowers alpha over fadeDuration and either destroys the object or leaves it fully transparent.
 */
using UnityEngine;
using TMPro;

public class jianbian : MonoBehaviour
{
    [Header("渐变消失设置 / Fade Out Settings")]
    [Tooltip("消失所需的总时间（秒） / Duration to fade out")]
    public float fadeDuration = 2f;
    
    [Tooltip("消失后是否销毁物体 / Destroy object after fade")]
    public bool destroyAfterFade = true;

    // 标志位，确保只触发一次
    private bool startFading = false;

    [SerializeField]
    private float fadeTimer;
    public TextMeshPro TextMeshPro;

    // 私有变量
    private Color startColor;
    private MeshFilter myMeshFilter;
    private Renderer myRenderer;



    void Start()
    {
        // 获取自身组件
        myMeshFilter = GetComponent<MeshFilter>();
        myRenderer = GetComponent<Renderer>();

        if (myRenderer != null)
        {
            // Reading material gives this renderer its own material instance, so the fade affects
            // only this object; the captured RGB is reused on every fade frame.
            startColor = myRenderer.material.color;
        }
        else
        {
            Debug.LogError("物体上没有Renderer组件，无法渐变！");
        }
    }

    // 当碰撞发生时
    void OnCollisionEnter(Collision collision)
    {
        // 如果已经开始渐变，就不再处理任何碰撞
        if (startFading) return;

        // 获取碰撞到的物体的Mesh
        MeshFilter otherMeshFilter = collision.gameObject.GetComponent<MeshFilter>();

        // A match means the very same shared mesh asset; a different mesh with an identical shape
        // does not count.
        bool shapesMatch = false;

        // 首先比较Mesh（3D物体）
        if (myMeshFilter != null && otherMeshFilter != null && myMeshFilter.sharedMesh == otherMeshFilter.sharedMesh)
        {
            shapesMatch = true;
        }


        if (shapesMatch)
        {
            Debug.Log("形状匹配成功！开始渐变消失...");
            startFading = true;

            // 初始化渐变模式
            EnableFadeMode(myRenderer.material);

        }
        else
        {
            Debug.Log("形状不匹配，不执行消失逻辑。");
        }
    }

    // 每帧更新，增加渐变进度
    void Update()
    {


        // 如果已经开始渐变
        if (startFading && myRenderer != null)
        {

            
            // 累计渐变时间
            fadeTimer += Time.deltaTime;
            // The label shows raw, unformatted seconds left.
            TextMeshPro.text = (fadeDuration - fadeTimer).ToString();
            // Example: fadeDuration 2 and fadeTimer 0.5 give alpha 0.75; Lerp clamps, so alpha
            // stays at 0 once the timer passes the duration.
            float alpha = Mathf.Lerp(1f, 0f, fadeTimer / fadeDuration);

            // 获取当前颜色并修改透明度
            Color newColor = startColor;
            newColor.a = alpha;

            // 将新颜色应用到材质上
            myRenderer.material.color = newColor;

            // 检查渐变是否完成
            if (fadeTimer >= fadeDuration)
            {
                // 如果设置了渐变后销毁，就销毁
                if (destroyAfterFade)
                {
                    Destroy(gameObject);
                }
                else
                {
                    // 确保材质完全透明
                    Color finalColor = startColor;
                    finalColor.a = 0f;
                    myRenderer.material.color = finalColor;

                    // With the flag cleared, Update stops writing the color.
                    startFading = false;
                }
            }
        }
    }

    // 将材质设置为渐变模式
    void EnableFadeMode(Material material)
    {
        // 设置渲染模式为Fade（支持透明度）
        // 在Unity Standard材质中，Mode的值2代表Fade模式
        if (material.shader.name == "Standard")
        {
            // These blend, depth-write, keyword and queue settings make a Standard material draw
            // with alpha blending, so lowering alpha makes it see-through; materials with other
            // shaders are left unchanged.
            material.SetFloat("_Mode", 2f);
            material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            material.SetInt("_ZWrite", 0);
            material.DisableKeyword("_ALPHATEST_ON");
            material.EnableKeyword("_ALPHABLEND_ON");
            material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent; // 透明物体渲染队列
        }
    }
}
