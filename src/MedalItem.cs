/*
 * Shows one medal entry from GameInfo.singleton.medalList. OnInitialize stores the index, fills in
 * the progress count, title and description, then sets the button and count visibility from the
 * medal's clear state. OnUpdateButton later marks the medal complete and disables its button.
 */
using UnityEngine;
using I2.Loc;

public class MedalItem : MonoBehaviour {

    public UILabel medalTitle;
    public UILabel desc;
    public UILabel countText;
    public UIButton button;

    public int index = -1;

	// Use this for initialization
	void Start () {
	
	}

    public void OnInitialize(int index_)
    {
        index = index_;

        stMedal tempMedal = GameInfo.singleton.medalList[index];
        
        // 현재 달성치
        countText.text = tempMedal.elCurrentQuantity.ToString() + " / " + tempMedal.elQuantity.ToString();

        // 보상 요구 문구.
        medalTitle.text = LocalizationManager.GetTermTranslation("Medal_Title" + (index + 1));

        // 보상 설명.
        desc.text = LocalizationManager.GetTermTranslation("Medal_Desc" + (index + 1));
        
        // A clear value matching none of the three states leaves the widgets unchanged.
        if (tempMedal.clear == (int)GameInfo.EN_STATE_MEDAL.LOCK)
        {
            button.gameObject.SetActive(false);
            countText.gameObject.SetActive(true);
        }
        else if (tempMedal.clear == (int)GameInfo.EN_STATE_MEDAL.NON_COMPLETE)
        {
            button.gameObject.SetActive(true);
            countText.gameObject.SetActive(false);
        }
        else if (tempMedal.clear == (int)GameInfo.EN_STATE_MEDAL.COMPLETE)
        {
            // Disables the button but keeps its current active state.
            button.isEnabled = false;
            countText.gameObject.SetActive(false);
        }
    }

    // 달성 완료 시 버튼 상태를 획득 완료로 변경, 카운트 문구 숨김.
    public void OnUpdateButton(int index_)
    {
        // Reads the medal at the index passed in, not at the stored index field.
        stMedal tempMedal = GameInfo.singleton.medalList[index_];
        tempMedal.clear = (int)GameInfo.EN_STATE_MEDAL.COMPLETE;

        button.isEnabled = false;
        countText.gameObject.SetActive(false);
    }
}
