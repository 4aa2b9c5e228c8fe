/*
 * Fades and zooms a CanvasGroup menu. ShowMenu and HideMenu set start and target values for alpha
 * and scale, and Update eases toward them each frame. Hiding zooms out to 3x and deactivates the
 * object after one second. Showing zooms in from 3x and re-enables input after 0.2 seconds.
 */
using UnityEngine;

public class CanvasFadeIn : MonoBehaviour
{
    float targetAlpha;
    float alpha;
    CanvasGroup canvasGroup;
    float scale = 1f;
    float targetScale = 1f;

    // Use this for initialization
    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {
        if (canvasGroup == null)
            return;

        alpha = Mathf.Lerp(alpha, targetAlpha, Time.deltaTime * 10);
        canvasGroup.alpha = alpha;

        scale = Mathf.Lerp(scale, targetScale, Time.deltaTime * 10);
        transform.localScale = new Vector3(scale, scale, scale);
    }

    void HideMenu()
    {
        // Cancelling both pending timers means a quick hide-then-show, or the reverse, cannot
        // later apply a stale deactivation or input re-enable.
        CancelInvoke("DisableMenu");
        CancelInvoke("ActivateMenu");

        alpha = 1;
        targetAlpha = 0;

        scale = 1;
        targetScale = 3;

        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        Invoke("DisableMenu", 1);
    }

    void DisableMenu()
    {
        gameObject.SetActive(false);
    }

    void ShowMenu()
    {
        CancelInvoke("DisableMenu");
        CancelInvoke("ActivateMenu");

        alpha = 0;
        targetAlpha = 1;

        scale = 3;
        targetScale = 1;

        Invoke("ActivateMenu", .2f);
    }

    void ActivateMenu()
    {
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
    }
}
