/*
 * Runs the mode picker shown on first run: either button clears StopPlayer, sets SpeedMode and
 * hides the picker, and the speed button also grants 100000 gold and sets every item's
 * requiredPieceCount to 3. The OnCommonMode and OnSpeedMode methods only put a mode description in
 * InfoText.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestModeSelect : MonoBehaviour
{
    public Text InfoText;

    //일반 모드 버튼 눌렀을 때
    public void CommonModebtn()
    {
        GameManager.instance.SpeedMode = false;
        GameManager.instance.StopPlayer = false;
        UIManager.instance.SpeedModeUI.SetActive(false);
    }

    public void OnCommonMode()
    {
        InfoText.text = "기존의 설정대로 진행되는 일반 모드입니다.";
    }
    
    //속도 모드 버튼 눌렀을 때
    public void SpeedModebtn()
    {
        GameManager.instance.StopPlayer = false;
        GameManager.instance.SpeedMode = true;
        UIManager.instance.SpeedModeUI.SetActive(false);

        GameManager.instance.GetGold(100000); //금화 10만 획득

        foreach(ItemData data in ItemManager.instance.itemDatas)
        {
            data.requiredPieceCount = 3;
        }
    }

    public void OnSpeedMode()
    {
        InfoText.text = "오로지 테스트를 위한 모드입니다!!\n-아이템 얻는 속도 대폭 줄어듬-\n-10만 골드 획득-\n-등록 해야하는 아이템개수 3개로 통일-\n중간에 변경이 불가능 하며 다시 변경하려면 데이터를 초기화 해야합니다.";
    }
}
