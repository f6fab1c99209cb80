/*
 * Measures the frame rate just after startup and turns the water object off when the rate is below
 * 14 frames per second.
 */
using UnityEngine;

public class ChangeAndroidQuality : MonoBehaviour
{
    private bool countFrames = true;
    public GameObject water;

    private double lastInterval;
    private double firstInterval;

    // Use this for initialization
    void Start()
    {
        this.firstInterval = Time.realtimeSinceStartup;
        this.lastInterval = Time.realtimeSinceStartup;
    }

    private bool setBaseTime = false;
    private bool checkedWater = false;

    // Update is called once per frame
    private int frames = 0;
    void Update()
    {
        if (countFrames)
        {
            var timeNow = Time.realtimeSinceStartup;
            frames++;
            var fps = frames / (timeNow - this.lastInterval);
            if (!setBaseTime && timeNow > this.lastInterval + 0.050f)
            {
                this.frames = 0;
                this.lastInterval = timeNow;
                setBaseTime = true;
            }
            // Once over 0.1 s has passed since Start, fps is the rate over the frames after the
            // 50 ms mark; below 14 the water goes off and stays off in later scenes. Counting
            // then stops.
            if (!checkedWater)
            {
                if (timeNow > firstInterval + 0.1f)
                {
                    if (fps < 14)
                    {
                        this.water.SetActive(false);
                        PlayerPrefs.SetInt("HideWater", 1);
                        PlayerPrefs.Save();
                    }
                    checkedWater = true;
                    this.frames = 0;
                    this.lastInterval = timeNow;
                    setBaseTime = false;
                    countFrames = false;
                }
            }
        }
    }
}
