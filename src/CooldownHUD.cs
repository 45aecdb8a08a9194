/*
 * Drives one fairy's cooldown widget after each frame's updates: a radial image shows the
 * remaining share of farming time, the icon switches to the over sprite with a full label once
 * storage hits the STR cap, and the hover detail text is refreshed. Visibility follows the fairy's
 * lock state, checked in Start and on the manager's unlock event. Child references are looked up
 * by name in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CooldownHUD : MonoBehaviour
{
    public FairyFarming fairy;
    GameObject cooldownHUD;

    Image CooldownImage;    // 쿨타임 이미지

    // Fairy
    Image fairyImage;
    GameObject FullText;    // 가득참 텍스트

    [Header("DetailTimeHUD")]
    GameObject detailTime;
    Text timeText;
    Text countText;

    EventTrigger eventTrigger;

    void Awake()
    {
        cooldownHUD = gameObject;

        fairyImage = cooldownHUD.transform.Find("Icon").GetComponent<Image>();
        CooldownImage = cooldownHUD.transform.Find("CooldownImage").GetComponent<Image>();

        FullText = cooldownHUD.transform.Find("FullText").gameObject;

        detailTime = cooldownHUD.transform.Find("DetailTime").gameObject;

        timeText = detailTime.transform.Find("TimeText").GetComponent<Text>();
        countText = detailTime.transform.Find("CountText").GetComponent<Text>();
    }

    public void Start()
    {
        FairyManager.instance.UnlockFairyEvent += ShowCoolDownHUD;
        ShowCoolDownHUD((int)fairy.fairyData.FairyType);

        EventTriggerSet();
    }

    public void LateUpdate()
    {
        if (fairy.fairyData.Locked) return;

        // The fill counts down from 1 to 0; for example, 15 seconds left of 60 gives 0.25.
        CooldownImage.fillAmount = fairy.remainingTime / fairy.farmingTime;

        // Storage is full once slotCount reaches the cap returned for the fairy's STR. The farming
        // code stops finding items at the same threshold.
        if(fairy.fairyData.slotCount >= FairyStatusSetting.instance.STR(fairy.fairyData.STR))
        {
            FullText.SetActive(true);
            fairyImage.sprite = FairyManager.instance.fairyOverSprites[(int)fairy.fairyData.FairyType];
        }
        else
        {
            FullText.SetActive(false);
            fairyImage.sprite = FairyManager.instance.fairySprites[(int)fairy.fairyData.FairyType];
        }

        DetailTextSet();
    }

    public void ShowCoolDownHUD(int fairyType)
    {
        // The unlock event is raised for every fairy type, so calls for other types are ignored.
        if (fairyType != (int)fairy.fairyData.FairyType) return;

        if (fairy.fairyData.Locked)
        {
            cooldownHUD.SetActive(false);
            return;
        }

        cooldownHUD.SetActive(true);
    }

    private void EventTriggerSet()
    {
        // The trigger component is added at runtime, so the hover events need no setup in the
        // scene.
        eventTrigger = gameObject.AddComponent<EventTrigger>();
        eventTrigger.triggers = new List<EventTrigger.Entry>();

        // 마우스 포인터 진입 이벤트
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter; // PointerEnter는 마우스 커서가 버튼 위로 올라갔을 때 발생하는 이벤트
        entry.callback.AddListener((data) => { ShowDetailTime(); });
        eventTrigger.triggers.Add(entry);

        // 마우스 포인터 퇴장 이벤트
        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit; // PointerExit는 마우스 커서가 버튼 밖으로 나갔을 때 발생하는 이벤트
        entry.callback.AddListener((data) => { HideDetailTime(); });
        eventTrigger.triggers.Add(entry);
    }

    public void ShowDetailTime()
    {
        detailTime.SetActive(true);
    }

    public void HideDetailTime()
    {
        detailTime.SetActive(false);
    }

    public void DetailTextSet()
    {
        // The text is only rebuilt while the detail panel is shown on hover.
        if (!detailTime.activeSelf) return;

        // Casting before dividing drops the fraction, so 125.7 seconds left shows as 02:05.
        int minutes = (int)fairy.remainingTime / 60;
        int seconds = (int)fairy.remainingTime % 60;

        timeText.text = string.Format("{0:D2}:{1:D2}", minutes, seconds);
        countText.text = fairy.fairyData.slotCount.ToString() + " / " + FairyStatusSetting.instance.STR(fairy.fairyData.STR).ToString();
    }
}
