/*
 * Mirrors Unity log messages onto a TextMeshPro label. HandleLog, subscribed while the component
 * is enabled, flattens each message and splits it into chunks held in a rolling queue, then
 * rebuilds myLog. FixedUpdate copies myLog to the label when isVisible is set, so the text changes
 * on the physics step rather than inside the log callback. fullLog collects every chunk apart from
 * the trimmed queue.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using TMPro;

    // Refer to: https://forum.unity.com/threads/overlay-console-debug-log-to-screen-ingame-console.169015/

public class DebugLogToScreen : MonoBehaviour
{
    string myLog;
    Queue logQueue = new Queue();
    public StringBuilder fullLog = new StringBuilder(1024 * 8);
    private TextMeshProUGUI m_TextMeshPro;
    private int frameCount;
    private bool isVisible;
    private const int MaxChunkSize = 290;
    private void Start()
    {
        // FixedUpdate writes to this label, so a TextMeshProUGUI must sit on the same GameObject.
        m_TextMeshPro = GetComponent<TextMeshProUGUI>();
    }
    void OnEnable() { Application.logMessageReceived += HandleLog; }                // Refer to : https://docs.unity3d.com/ScriptReference/Application-logMessageReceived.html
    void OnDisable() { Application.logMessageReceived -= HandleLog; }               // Refer to : https://docs.unity3d.com/ScriptReference/Application-logMessageReceived.html
    private void OnGUI()
    {
    }

    void FixedUpdate()
    {
        if (isVisible && frameCount % 30 == 0)
        {
            m_TextMeshPro.text = myLog;
            isVisible = false;
        }
    }
    // Function to handle logs.
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Replace newline characters with spaces
        myLog = logString.Replace('\n', ' ').Replace('\r', ' ');
        // Found here: https://discussions.unity.com/t/logcallback-freezes-on-handlelog/694553/19

        string newString = "\n [" + type + "] : " + myLog;
        // Example: a 700-character entry yields two 290-character chunks, each followed by a
        // newline, and a final 120-character chunk.
        for (int i = 0; i < newString.Length; i += MaxChunkSize)
        {
            if (newString.Length - i >= MaxChunkSize)
            {
                string chunk = newString.Substring(i, MaxChunkSize) + "\n";
                logQueue.Enqueue(chunk);
                fullLog.Append(chunk);
            }
            else
            {
                string remainingChunk = newString.Substring(i, newString.Length - i);
                logQueue.Enqueue(remainingChunk);
                fullLog.Append(remainingChunk);
            }
        }
        // Keeps at most 28 chunks; an exception's stack trace is added after this trim, so the
        // queue can briefly hold 29.
        while (logQueue.Count > 28)
        {
            logQueue.Dequeue();
        }


        if (type == LogType.Exception)
        {
            newString = "\n" + stackTrace;
            logQueue.Enqueue(newString);
            fullLog.Append(newString);
        }

        // Rebuilds the displayed text from the queue, oldest chunk first.
        myLog = string.Empty;
        foreach (string mylog in logQueue)
        {
            myLog += mylog;
        }

        isVisible = true;
    }
}
