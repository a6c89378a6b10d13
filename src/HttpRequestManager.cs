/*
 * Fetches a URL with WWW, decodes the body as Base64 and then UTF-8 JSON into T with JsonUtility,
 * and hands the result to a callback. A request ends when it is done, when WWW reports an error,
 * or after about 10 seconds of frame time. On failure it can pass the callback a freshly
 * constructed T and, if asked, try again after 10 seconds, repeating until a request succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;

/// <summary>
/// Serializable so JsonUtility can fill it; field names must match the JSON keys.
/// </summary>
[Serializable]
public class AdInfo
{
    public long time;
    public bool showInters = true;
    public string chinaView = string.Empty;
    public string moregame = string.Empty;
}

public class HttpRequestManager : MonoBehaviour
{
    private static HttpRequestManager m_Instance;
    public static HttpRequestManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // The component is added to the GameManager object, so GameManager.Instance must
                // already exist.
                m_Instance = GameManager.Instance.gameObject.AddComponent<HttpRequestManager>();
            }
            return m_Instance;
        }
    }

    public void Request<T>(string URL, System.Action<T> FinishCallBack = null, bool FailedDefaultInit = true, bool FailedRequest = true)
    {
        StartCoroutine(RequestCoroutine(URL, FinishCallBack, FailedDefaultInit, FailedRequest));
    }

    IEnumerator RequestCoroutine<T>(string url, System.Action<T> finishCallBack, bool FailedDefaultInit, bool FailedRequest)
    {
        float Timer = 0;
        string Error = string.Empty;

        WWW Request = new WWW(url);

        while (true)
        {
            Error = Request.error;

            // Uses scaled deltaTime, so with a time scale of 0.5 the 10-second limit takes 20 real
            // seconds.
            Timer += Time.deltaTime;

            if (Request.isDone || !string.IsNullOrEmpty(Error))
            {
                break;
            }

            if (Timer > 10)
            {
                Error = "OverTime!";
                break;
            }

            yield return null;
        }

        if (Request.isDone && string.IsNullOrEmpty(Error))
        {
            // A body that is not valid Base64 throws here, ending the coroutine before any
            // callback.
            byte[] Bytes = Convert.FromBase64String(Request.text);
            string Text = Encoding.UTF8.GetString(Bytes);
            Debug.Log(string.Format("Receive:{0}", Text));

            T Info = JsonUtility.FromJson<T>(Text);
            if (finishCallBack != null)
            {
                finishCallBack(Info);
            }
        }
        else
        {
            Debug.LogError("Request Server Failled : " + Error);

            if (FailedDefaultInit)
            {
                Type Type = typeof(T);
                // Builds T through its parameterless constructor; for AdInfo that gives showInters
                // true and empty strings.
                T Info = (T)Type.Assembly.CreateInstance(Type.FullName);
                if (finishCallBack != null)
                {
                    finishCallBack(Info);
                }
            }
            if (FailedRequest)
            {
                // The retry waits a while and hands on only real data, not another default.
                yield return new WaitForSeconds(10);
                this.Request(url, finishCallBack, false, FailedRequest);
            }
        }
        // Runs after the retry has been started, not after it finishes.
        Request.Dispose();

    }
}
