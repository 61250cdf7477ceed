using UnityEngine;
using System.Collections;

#region PopupWindow
/***********************************************
 * Script of Condition Test window
 **********************************************/
public class PopupWindow : MonoBehaviour 
{
    #region Public Members
    public UILabel label; // Label that used to print out condition.
    public delegate void        OnResponse(bool Ok); // Delegate function.
    /// <summary>
    /// Gets true for OK and false for Cancel; may be null.
    /// </summary>
    public OnResponse           onResponse;
    #endregion

    /// <summary>
    /// Calls when this script loaded.
    /// </summary>
    void    Start()
    {
    }

    /// <summary>
    /// Sets condition message.
    /// </summary>
    /// <param name="message"="Condition result"></param>
    public void SetMessage(string message)
    {
        label.text = message;
    }

    #region Action Response Functions
    /// <summary>
    /// Clicked OK button.
    /// </summary>
    public void OnOk()
    {
        if(onResponse != null)
            onResponse(true);

        // The listener runs before the close is scheduled, and the window then lasts 0.5 seconds
        // more.
        StartCoroutine(EWindowClose());
    }

    /// <summary>
    /// Clicked Cancel button.
    /// </summary>
    public void OnCancel()
    {
        // Only reports; the window stays open.
        if(onResponse != null)
            onResponse(false);
    }
    #endregion

    #region Close functions
    /// <summary>
    /// Close popup window
    /// </summary>
    public void WindowClose()
    {
        StartCoroutine(EWindowClose());
    }

    /// <summary>
    /// Close window.
    /// </summary>
    IEnumerator EWindowClose()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 holds the window open.
        yield return new WaitForSeconds(0.5f);
        // Destroys the whole GameObject, not only this script.
        Destroy(gameObject);
    }
    #endregion
}
#endregion
