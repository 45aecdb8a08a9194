/*
 * Keeps a fairy selection button in step with that fairy's lock state and swaps its sprite on
 * hover. Start subscribes to the manager's unlock event before applying the current state, and the
 * hover handlers read the flag that SetBtnStatus sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ElementButton : MonoBehaviour
{
    public FairyTypes fairyType;

    bool isLocked;
    EventTrigger eventTrigger;

    private void Start()
    {
        FairyManager.instance.UnlockFairyEvent += SetBtnStatus;
        SetBtnStatus((int)fairyType);

        EventTriggerSet();
    }

    private void OnEnable()
    {
        
    }

    private void EventTriggerSet()
    {
        // The hover entries are built in code on an EventTrigger added at runtime.
        eventTrigger = gameObject.AddComponent<EventTrigger>();
        eventTrigger.triggers = new List<EventTrigger.Entry>();

        // 마우스 포인터 진입 이벤트
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter; // PointerEnter는 마우스 커서가 버튼 위로 올라갔을 때 발생하는 이벤트
        entry.callback.AddListener((data) => { PointerEnter(); });
        eventTrigger.triggers.Add(entry);

        // 마우스 포인터 퇴장 이벤트
        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit; // PointerExit는 마우스 커서가 버튼 밖으로 나갔을 때 발생하는 이벤트
        entry.callback.AddListener((data) => { PointerExit(); });
        eventTrigger.triggers.Add(entry);
    }

    public void SetBtnStatus(int fairy)
    {
        // The unlock event carries a fairy type index; only this button's type is handled.
        if (fairy != (int)fairyType) return;

        if (FairyManager.instance.fairyDatas[(int)fairyType].Locked)
        {
            // Index 3 of the normal sprite list serves as the locked look for every type, and the
            // button is made non-interactable.
            GetComponent<Image>().sprite = FairyManager.instance.fairySprites[3];
            GetComponent<Button>().interactable = false;
            isLocked = true;
        }
        else
        {
            GetComponent<Image>().sprite = FairyManager.instance.fairySprites[(int)fairyType];
            GetComponent<Button>().interactable = true;
            isLocked = false;
        }
    }

    public void PointerEnter()
    {
        // Locked buttons keep the locked sprite instead of showing the hover sprite.
        if (isLocked) return;

        GetComponent<Image>().sprite = FairyManager.instance.fairyOverSprites[(int)fairyType];
    }

    public void PointerExit()
    {
        if (isLocked) return;

        GetComponent<Image>().sprite = FairyManager.instance.fairySprites[(int)fairyType];
    }
}
