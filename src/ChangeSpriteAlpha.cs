/*
 * Shows a sprite briefly when something enters its trigger, then fades it back out. Start makes
 * the sprite transparent. Each trigger entry first resets the count_down on this same object to
 * its totalTime. The sprite is made opaque only when the entering collider is tagged Player and
 * mask_centre.instance.isScrew is set. Every entry then restarts a coroutine that waits fadeDelay
 * seconds and lerps alpha to zero over fadeDuration.
 */
using System.Collections;
using UnityEngine;

public class ChangeSpriteAlpha : MonoBehaviour
{
    [Header("渐隐设置")]
    public float fadeDuration = 2f;
    public float fadeDelay = 0.5f;

    private SpriteRenderer spriteRenderer;
    private Coroutine fadeCoroutine;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        Color initialColor = spriteRenderer.color;
        initialColor.a = 0;
        spriteRenderer.color = initialColor;
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        GetComponent<count_down>().currentTime = GetComponent<count_down>().totalTime;
        if(other.tag == "Player" && mask_centre.instance.isScrew)
        {
            Color opaqueColor = GetComponent<SpriteRenderer>().color;
            opaqueColor.a = 1;
            GetComponent<SpriteRenderer>().color = opaqueColor;
        }
        StartFadeOut();
    }

    void StartFadeOut()
    {
        // Stopping the running fade first makes a new entry restart the delay, so two coroutines
        // never write alpha at once.
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        fadeCoroutine = StartCoroutine(FadeOutCoroutine());
    }

    IEnumerator FadeOutCoroutine()
    {
        yield return new WaitForSeconds(fadeDelay);

        float elapsedTime = 0f;
        // The fade starts from whatever alpha the sprite has after the delay, so a sprite that was
        // never revealed stays at zero.
        Color startColor = spriteRenderer.color;
        Color endColor = startColor;
        endColor.a = 0;

        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // Example: with fadeDuration 2 and 1 second elapsed, t is 0.5 and alpha is halfway to
            // 0.
            float t = Mathf.Clamp01(elapsedTime / fadeDuration);
            spriteRenderer.color = Color.Lerp(startColor, endColor, t);
            yield return null;
        }

        // This forces alpha to exactly zero, which also covers a fadeDuration of zero or less,
        // where the loop never runs.
        Color finalColor = spriteRenderer.color;
        finalColor.a = 0;
        spriteRenderer.color = finalColor;

        fadeCoroutine = null;
    }
}
