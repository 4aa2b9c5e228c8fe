/*
 * Shows a badge with the eGift.BonusesReady count and enables Pulse while that count is positive.
 * Otherwise it hides the badge, disables Pulse and resets the scale, which Pulse would leave
 * mid-swing. The check runs 0.1 seconds after each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftButton: MonoBehaviour
{
    public GameObject badgeGO;    

    Text badgeText;
    Pulse pulse;

    void Awake()
    {
        badgeText = badgeGO.GetComponentInChildren<Text>();
        pulse = GetComponent<Pulse>();
    }

    void UpdateBadge()
    {
        int count = eGift.BonusesReady();

        if (count > 0)
        {
            badgeGO.SetActive(true);
            badgeText.text = "" + count;
            pulse.enabled = true;
        }
        else
        {
            badgeGO.SetActive(false);
            pulse.enabled = false;
            transform.localScale = Vector3.one;
        }
    }

    void OnEnable()
    {
        Invoke("UpdateBadge", .1f);
    }
}
