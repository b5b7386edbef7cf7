/*
 * Makes this object take the sprite of objects it hits or enters as a trigger, and adds timeBonus
 * seconds to the count_down timer on each change. Awake publishes the object through the static
 * instance field. Start makes sure the renderer components exist and finds a count_down if none
 * was assigned. Objects tagged GuDing are skipped. With lockAfterChange, the first change blocks
 * later ones until ResetLock is called.
 */
using TMPro;
using UnityEngine;

public class mask_centre : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several of these in a scene it holds whichever ran Awake last.
    /// </summary>
    public static mask_centre instance;
    [Header("变形设置 / Shape Change Settings")]
    [Tooltip("是否启用碰撞变形功能 / Enable shape change on collision")]
    public bool enableShapeChange = true;

    [Tooltip("是否同时更新物理碰撞体形状 / Update collider shape to match new mesh")]
    public bool updateColliderShape = true;

    [Tooltip("是否在变形一次后锁定形状（防止后续碰撞再次改变形状，例如碰到地面） / Lock shape after first change")]
    public bool lockAfterChange = true;

    [Tooltip("是否同时复制材质 / Copy material from collided object")]
    public bool updateMaterial = true;

    [Header("时间奖励设置 / Time Bonus Settings")]
    [Tooltip("每次变形增加的时间（秒） / Time bonus per shape change")]
    public float timeBonus = 5f;
    /// <summary>
    /// ChangeSpriteAlpha reads this through instance to decide whether a Player entry reveals its
    /// sprite.
    /// </summary>
    public bool isScrew = false;

    [Tooltip("倒计时脚本引用（如果为空会自动查找） / Reference to count_down script")]
    public count_down countDownScript;
    private bool isShapeLocked = false;

    // Mesh 组件缓存
    private MeshFilter myMeshFilter;
    private MeshRenderer myMeshRenderer;

    private SpriteRenderer mySpriteRenderer;

    void Awake()
    {
        instance = this;
    }

    public void ResetLock()
    {
        isShapeLocked = false;
    }

    void Start()
    {
        myMeshFilter = GetComponent<MeshFilter>();
        if (myMeshFilter == null) myMeshFilter = gameObject.AddComponent<MeshFilter>();

        myMeshRenderer = GetComponent<MeshRenderer>();
        if (myMeshRenderer == null) myMeshRenderer = gameObject.AddComponent<MeshRenderer>();

        mySpriteRenderer = GetComponent<SpriteRenderer>();
        if (mySpriteRenderer == null) mySpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            
        if (countDownScript == null)
        {
            // This search runs only when none was assigned; if none exists, sprite changes still
            // happen but no time is added.
            countDownScript = FindObjectOfType<count_down>();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("collide!!!!!!!"+collision);


        // With lockAfterChange on, this return blocks every contact after the first change until
        // ResetLock clears the flag.
        if (!enableShapeChange || isShapeLocked) return;

        GameObject target = collision.gameObject;
        if (collision.gameObject.tag== "GuDing") return;

        MeshFilter targetMeshFilter = target.GetComponent<MeshFilter>();

        // Collisions copy the sprite only from objects that also have a MeshFilter with a mesh,
        // while trigger entries below skip that requirement.
        if (targetMeshFilter != null && targetMeshFilter.sharedMesh != null)
        {
            if (updateMaterial)
            {
                MeshRenderer targetRenderer = target.GetComponent<MeshRenderer>();
                if (targetRenderer != null) _ = targetRenderer.sharedMaterials;
            }

            // An object without a SpriteRenderer has no sprite to take, so nothing changes.
            SpriteRenderer targetSpriteRenderer = target.GetComponent<SpriteRenderer>();
            if (targetSpriteRenderer != null) ChangeSprite(targetSpriteRenderer.sprite);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Trigger!!!!!!!" + other);


        if (!enableShapeChange || isShapeLocked) return;

        GameObject target = other.gameObject;
        if (other.gameObject.tag == "GuDing") return;

        MeshFilter targetMeshFilter = target.GetComponent<MeshFilter>();

        if (targetMeshFilter != null && targetMeshFilter.sharedMesh != null)
        {
            if (updateMaterial)
            {
                MeshRenderer targetRenderer = target.GetComponent<MeshRenderer>();
                if (targetRenderer != null)_ = targetRenderer.sharedMaterials;
            }
        }

        SpriteRenderer targetSpriteRenderer = target.GetComponent<SpriteRenderer>();
        if (targetSpriteRenderer == null) return;
        Debug.Log(targetSpriteRenderer.sprite);
       
        // Runs even when the mesh check fails; an object without a SpriteRenderer changes nothing.
        ChangeSprite(targetSpriteRenderer.sprite);
    }
    
    /// <summary>
    /// Swaps the shared mesh, can replace all materials with one new Standard material tinted like
    /// the first given one, locks if configured, adds time and rebuilds the collider.
    /// </summary>
    private void ChangeShape(Mesh newMesh, Material[] newMaterials)
    {
        myMeshFilter.sharedMesh = newMesh;
        Debug.Log("已变形为: " + newMesh.name);

        if (updateMaterial && newMaterials != null && myMeshRenderer != null)
        {

            Material simpleMat = new Material(Shader.Find("Standard"));
            simpleMat.color = newMaterials[0].color;
            myMeshRenderer.sharedMaterials = new Material[] { simpleMat };
        }

        if (lockAfterChange) isShapeLocked = true;

        // 增加倒计时时间
        if (countDownScript != null)
        {
            countDownScript.AddTime(timeBonus);
        }

        if (updateColliderShape)
        {
            UpdateCollider(newMesh);
        }
    }

    /// <summary>
    /// Every call counts as a change, even with the same or a null sprite: it disables the
    /// Animator, may lock and adds timeBonus.
    /// </summary>
    private void ChangeSprite(Sprite newSprite)
    {
        gameObject.GetComponent<SpriteRenderer>().sprite= newSprite;

        GetComponent<Animator>().enabled = false;
        if (lockAfterChange) isShapeLocked = true;
        if (countDownScript != null)
        {
            countDownScript.AddTime(timeBonus);
        }

    }

    private void UpdateCollider(Mesh newMesh)
    {
        MeshCollider meshCol = GetComponent<MeshCollider>();

        if (meshCol == null)
        {
            Collider[] oldCols = GetComponents<Collider>();
            foreach (Collider c in oldCols)
            {
                // Existing non-mesh colliders are removed only when no MeshCollider exists yet;
                // Destroy takes effect at the end of the frame, so they briefly coexist with the
                // new one.
                if (!(c is MeshCollider)) Destroy(c);
            }

            meshCol = gameObject.AddComponent<MeshCollider>();
        }

        meshCol.sharedMesh = newMesh;

        if (GetComponent<Rigidbody>() != null)
        {
            // Unity requires a MeshCollider on a non-kinematic Rigidbody to be convex, so convex
            // is forced when a Rigidbody is present.
            meshCol.convex = true;
        }
    }

    void Update() { }
}
