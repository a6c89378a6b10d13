/*
 * The debug console (Window_Start.Btn_OpenConsolo): keeps the log lines it receives and, while m_DrawWindow,
 * shows the last of them in a Text on a child object "LogWindow".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lines are collected from Unity's log event and drawn lazily in Update, only when something
/// changed since the last draw.
/// </summary>
public class LogToScreen : MonoBehaviour
{
    public bool m_DrawWindow = true;
    public int m_MaxLines = 100;   //保留的行数
    public int m_ShowLines = 15;   //显示的行数
    public List<string> m_Lines = new List<string>();

    private Text m_Text;
    private bool m_Dirty = true;

    void OnEnable()
    {
        // The subscription is paired with OnDisable, so lines logged while the console is disabled
        // are never recorded.
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    private void HandleLog(string condition, string stackTrace, LogType type)
    {
        // Plain logs are kept as they are, and other types are prefixed, for example "Error:
        // message". The stack trace is dropped.
        m_Lines.Add(type == LogType.Log ? condition : type + ": " + condition);
        // Only the oldest line is dropped, once per new line.
        if (m_Lines.Count > m_MaxLines)
            m_Lines.RemoveAt(0);
        m_Dirty = true;
    }

    void Update()
    {
        // The Text child is created on the first Update. Marking it dirty makes the first draw
        // fill it with all lines kept so far.
        if (m_Text == null)
        {
            GameObject Go = new GameObject("LogWindow");
            Go.transform.SetParent(transform, false);
            m_Text = Go.AddComponent<Text>();
            m_Dirty = true;
        }
        if (m_Text.gameObject.activeSelf != m_DrawWindow)
            m_Text.gameObject.SetActive(m_DrawWindow);
        if (m_DrawWindow && m_Dirty)
        {
            int Start = Mathf.Max(0, m_Lines.Count - m_ShowLines);
            m_Text.text = string.Join("\n", m_Lines.GetRange(Start, m_Lines.Count - Start));
            m_Dirty = false;
        }
    }
}
