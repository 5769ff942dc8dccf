/*
 * Spins the object each frame by speed degrees per real-time second until StopAnim is called.
 * Using real time keeps it turning when Time.timeScale is 0.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour
{
    public float speed = -75f;

    private float lastTime = 0;
    private bool isCancelled;
    // Use this for initialization
    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        if (isCancelled)
        {
            return;
        }
        // Example: 0.02s between frames at speed -75 turns the object by -1.5 degrees.
        float timeOffset = Time.realtimeSinceStartup - lastTime;
        transform.Rotate(transform.forward * (timeOffset * speed));
        lastTime = Time.realtimeSinceStartup;
    }

    public void StopAnim()
    {
        // Nothing resets this, so stopping is permanent.
        isCancelled = true;
    }
}
