using UnityEngine;

public class Pulse : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Real time ignores timeScale, so the pulse keeps going while paused. Scale swings between
        // 0.9 and 1.1, about every 1.26 s.
        float scale = 1 + Mathf.Sin(Time.realtimeSinceStartup * 5) * .1f;
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
