/*
 * Each frame it measures real elapsed time, which keeps moving while Time.timeScale is 0, and
 * exposes a pause flag derived from that time scale.
 */
using UnityEngine;

public class s_gen_time : MonoBehaviour
{
    float oldTime;
    float time;

    public static float delta;
    public static bool isPaused;

    // Update is called once per frame
    void Update()
    {
        time = Time.realtimeSinceStartup;
        // On the first frame oldTime is 0, so delta equals the whole time since startup.
        delta = time - oldTime;
        oldTime = time;

        if (Time.timeScale == 0)
        {
            isPaused = true;
        }
        else
        {
            isPaused = false;
        }
    }
}
