/*
 * Creates a tank's floating health bar and number text under the HUD root, choosing the enemy or
 * own prefab by this object's tag. It then shows values through the AddMessage overloads.
 */
using UnityEngine;

public class TankHealthBar : MonoBehaviour {
    //체력바

    public GameObject prefabOur;
    public GameObject prefabEnemy;
    public Transform target;

    private HUDText mText;
    private bool mHover = false;
    public UISlider slider;

    public GameObject child = null;

    void Start()
    {
        // Without a HUD root the component removes itself and mText stays null.
        if (HUDRoot.go == null) { Destroy(this); return; }

        GameObject go;
        if (tag == "Enemy")
        {
            go = prefabEnemy;
        }
        else
        {
            go = prefabOur;
        }
        child = NGUITools.AddChild(HUDRoot.go, go);

        mText = child.GetComponentInChildren<HUDText>();
        slider = child.GetComponentInChildren<UISlider>();

        // UIFollowTarget keeps the bar placed over target.
        UIFollowTarget follow = child.AddComponent<UIFollowTarget>();
        follow.target = target;
    }

    void OnHover(bool isOver) { }

    #region message effect of damaged
    public void AddMessage(float Value)
    {
        // The colour follows the sign of Value: positive green, negative red, zero white.
        if (Value > 0f)
        {
            mText.Add(Value, Color.green, 1.1f);
        }
        else if (Value < 0f)
        {
            mText.Add(Value, Color.red, 1.1f);
        }
        else
        {
            mText.Add(Value, Color.white, 1.1f);
        }
    }
    //색 지정
    public void AddMessage(float Value, Color color)
    {
        mText.Add(Value, color, 1.1f);
    }
    #endregion
}
