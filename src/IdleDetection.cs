/*
 * Records when the mouse last moved or a key was pressed, and slows every later frame once ten
 * idle seconds pass.
 */
using System.Threading;
using UnityEngine;

public class IdleDetection : MonoBehaviour
{
    // 闲置时间阈值（秒）
    private float lastActivityTime;
    private const float IdleThreshold = 10f; // 10秒
    // 阈值（1/8秒）
    private const float ActivityThreshold = 0.125f;

    private Vector3 lastMousePosition;

    void Start()
    {
        lastMousePosition = Input.mousePosition;
    }

    void Update()
    {
        if (Input.mousePosition != lastMousePosition)
        {
            lastActivityTime = Time.time;
            lastMousePosition = Input.mousePosition;
        }

        if (Input.anyKeyDown)
        {
            lastActivityTime = Time.time;
        }

        if ((Time.time - lastActivityTime) > IdleThreshold)
        {
            // Sleeping 125 ms per frame caps the rate near eight frames a second while idle.
            Thread.Sleep(125);
        }
    }
}
