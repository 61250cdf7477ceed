/*
 * Base component for HTTP requests to the game server. Each call builds a URL from a stored or
 * default host plus a page name, runs the request in a coroutine, and hands the finished WWW to a
 * callback. The POST path raises Pairing and the coroutine clears it when it ends, so subclasses
 * use it to refuse a second request while one is pending. Failed or empty replies go only to the
 * caller's callback, while good ones also reach any subscriber of responeWWW.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class ServerCommon : MonoBehaviour
{
    public delegate void ResponeWWW(WWW www);
    public ResponeWWW responeWWW;
    public string errorMessage;				// 예외처리 상황
    public string failMessage;				// 멀티플레이 상황
    public string timeOutMessage;			// 라인 핑 등

    public float maxTimeOutSecond = 10.0f;

    private GameObject LodingWindow;
    private GameObject uiRoot;
    protected bool mPairing;

    public bool Pairing { get { return mPairing; } }

    private string lastResult = string.Empty;

    private void Awake()
    {
    }
    private void Start()
    {

    }
    /// <summary>
    /// The host comes from PlayerPrefs under Constants.KEY_SERVER_ADDRESS, and a built-in default
    /// is used when that key is unset.
    /// </summary>
    protected string BasicIP()
    {
        return PlayerPrefs.GetString(Constants.KEY_SERVER_ADDRESS, "203.0.113.10");
    }
    /// <summary>
    /// The base ends in a slash, so page names are appended to it directly.
    /// </summary>
    protected string BasicURL()
    {
        return "http://" + BasicIP() + "/TankWarriors/";
    }

    /// <summary>
    /// Pairing is set before the coroutine starts, so subclasses that check it reject repeat clicks
    /// until this response has been handled.
    /// </summary>
    public void WWWLoad(string PageName, WWWForm form, ResponeWWW responeTarget)
    {
        mPairing = true;
        string url = BasicURL() + PageName;
		
		StartCoroutine( WaitForRequest(responeTarget, url, form));
    }


    /// <summary>
    /// Sends a GET with no form; unlike WWWLoad it does not set Pairing, though the coroutine still
    /// clears it at the end.
    /// </summary>
    public void WWWLoad_GET(string PageName, ResponeWWW responeTarget)
    {
        string url = BasicURL() + PageName;

        StartCoroutine(WaitForRequest(responeTarget, url, null));
    }

    IEnumerator WaitForRequest(ServerCommon.ResponeWWW responeTarget, string URL, WWWForm form)
    {
        WWW Wopen;
        if (form != null)
        {
            Wopen = new WWW(URL, form);
        }
        else
        {
            Wopen = new WWW(URL);
        }

        // Suspends the coroutine until the request completes.
        yield return Wopen;

        bool error = false;
        // A reply counts as failed on a transport error or on an empty body, even when no error
        // was reported.
        if (!string.IsNullOrEmpty( Wopen.error) || string.IsNullOrEmpty(Wopen.text))
        {
            error = true;

            if (!string.IsNullOrEmpty(Wopen.error))
            {
                Debug.LogError(Wopen.error + " : " + Wopen.url);
            }
            else if (string.IsNullOrEmpty(Wopen.text))
            {
                Debug.LogError(Wopen.url + " : " + Wopen.text);
            }
        }


        // Failures go straight to the caller only, so outside subscribers of responeWWW never see
        // them.
        if (error)
        {
            responeTarget(Wopen);
        }
        else
        {
            // The callback joins the shared delegate for this one call and is removed right after,
            // so any other subscribers also get this reply and the callback does not stay attached
            // for later requests.
            responeWWW += responeTarget;


            if (responeWWW == null)
            {
                Debug.LogWarning("Delegate Null");
            }
            else
            {
                responeWWW(Wopen);
            }

            responeWWW -= responeTarget;
        }

        // Reached on both paths, which lets subclasses accept the next request.
        mPairing = false;
    }

    /// <summary>
    /// Only the first character of Result decides the outcome: "1" returns true, "2" posts the code
    /// and action type to GameEnd.php and returns false, and anything else returns false; Result
    /// must be non-empty.
    /// </summary>
    public bool ResultMessage(string Result, string actiontype)
    {
        if (Result[0].ToString() == "2")
        {
            string URL = BasicURL() + "/GameEnd.php";
            WWWForm form = new WWWForm();
            string uid = string.Empty;
            form.AddField("uid", uid);
            form.AddField("ErrorCode", Result);
            form.AddField("actiontype", actiontype);

            // Constructing the WWW starts the post, and the reply is not waited for.
            WWW Wopen = new WWW(URL, form);

            lastResult = Result;
            Debug.LogError("ErrorCode : " + Result);

            return false;
        }
        else if (Result[0].ToString() == "1")
        {
            //위의 결과로사 1 이외의 값은 생각할 필요가 없습니다.
            return true;
        }

        return false; //일단 기본적인 개념은 실패 하면 무조건 방어 코드로 처리 합니다...
    }

    /// <summary>
    /// Returns a new form with no fields, after logging it.
    /// </summary>
    protected WWWForm SendExplorationData()
    {
        WWWForm form = new WWWForm();

        Debug.Log(form);

        return form;
    }

}
