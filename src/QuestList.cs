using UnityEngine;
using UnityEngine.UI;

public class QuestList : MonoBehaviour
{
    public static QuestList instance;
    public DialogueManager dm;
    public GameManager gm;
    public npc TutoDialog;

    private void Awake()
    {
        instance = this;
    }

    //1.퀘스트 튜토리얼
    public void Tutorial4()
    {
        gm.GetGold(100000000); //1억 골드를 지급한다
    }

    //2.퀘스트 프리그
    public void UnLockFrigg()
    {
        dm.LockNextTalk(); //다음대화로 넘어가는 버튼을 비활성화

        dm.SetChoiceButton("신뢰를 보인다", "거절한다"); //선택지 텍스트 이름을 설정
        dm.NoBtnEvent(6); //아니오 선택지시 6번 스크립트로

        // The Yes target depends on the gold held when the dialogue opens. One hundred million
        // gold goes to script 1, anything less goes to script 5, and No always goes to script 6.
        if (gm.gold >= 100000000) //1억 골드보다 크거나 같다면
        {
            dm.YesBtnEvent(1); //1번 스크립트로 가고
            return; //끝낸다
        }

        dm.YesBtnEvent(5); //1억 골드보다 작다면 5번 스크립트로
    }

    //3.퀘스트 나나
    public void UnLockNanna()
    {
        dm.LockNextTalk(); //다음대화로 넘어가는 버튼을 비활성화

        dm.SetChoiceButton("2만 골드를 준다", "다음에 온다");
        dm.NoBtnEvent(6);

        // Only the branch is chosen here, from a 20000 gold check. Nothing in this method deducts
        // any gold.
        if (gm.gold >= 20000)
        {
            dm.YesBtnEvent(1);
            return;
        }

        dm.YesBtnEvent(3);
    }

    //4.퀘스트 니요르드
    public void UnLockNjord()
    {
        dm.LockNextTalk(); //다음대화로 넘어가는 버튼을 비활성화

        dm.SetChoiceButton("신뢰를 보인다", "다음에 온다");
        dm.NoBtnEvent(5);

        if (gm.gold >= 50000)
        {
            dm.YesBtnEvent(1);
            return;
        }

        dm.YesBtnEvent(4);

    }

    //5.메인퀘스트 엔딩

    public void SetTutoEnding()
    {
        string text;
        int totalCurrent = ItemManager.instance.TotalCurrentPieceCount();
        int totalRequired = ItemManager.instance.TotalRequiredPieceCount();
        // Ending requires exact equality, so an over-collected piece count would skip the
        // completion text.
        if (totalCurrent == totalRequired)
        {
            text = "자네.. 큐브를 완성했군, 정말 고맙네.";
            // Dialogue 6, line 1 is rewritten in place, and jumping to index 7 skips the progress
            // message.
            TutoDialog.dialogues[6].texts[1] = text;
            TutoDialog.SetIndex(7);
            return;
        }

        text = "지금까지 자네는 큐브에 " + totalCurrent.ToString() + "개의 아이템을 등록했다네,\n "
        + totalRequired.ToString() + "개 까지 좀만 힘내주게나.";
        TutoDialog.dialogues[6].texts[1] = text;
    }
}
