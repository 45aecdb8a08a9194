/*
 * Helpers that create GameObjects, attach UI components and wire callbacks, so Scenes can build a
 * whole scene in code. Every object gets its name here, and Host later finds objects by that name
 * path and invokes the Button listeners and EventTrigger entries registered through these methods.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 씬 구성 도우미: 에디터에서 오브젝트를 만들고 인스펙터에서 연결하던 일을 코드로 한다.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // With no parent, the object stays at the top of the hierarchy.
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    public static Text Txt(Transform parent, string name, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(Transform parent, string name)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    public static Button Btn(Transform parent, string name, UnityAction onClick, string label = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        // The label is a child named "Text", so Host's show prints it under "ButtonName/Text".
        if (label != null) Txt(go.transform, "Text", label);
        return button;
    }

    /// <summary>마우스 포인터 진입/퇴장 이벤트</summary>
    public static void Hover(GameObject go, UnityAction enter, UnityAction exit)
    {
        EventTrigger trigger = go.AddComponent<EventTrigger>();
        // The lambdas ignore the BaseEventData argument so that parameterless actions can be used.
        // Each Hover call adds a separate EventTrigger component, and Host invokes the matching
        // entries on every one of them.
        if (enter != null) Entry(trigger, EventTriggerType.PointerEnter).callback.AddListener(d => enter());
        if (exit != null) Entry(trigger, EventTriggerType.PointerExit).callback.AddListener(d => exit());
    }

    static EventTrigger.Entry Entry(EventTrigger trigger, EventTriggerType type)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        // The entry is added to the list before it is returned, so the listener that the caller
        // adds afterwards is already in place.
        trigger.triggers.Add(entry);
        return entry;
    }

    /// <summary>아이템 슬롯: 배경, 아이템 이미지, 갯수 순서의 자식</summary>
    public static ItemSlot Slot(Transform parent, string name)
    {
        GameObject go = Obj(name, parent);
        Img(go.transform, "Background");
        Img(go.transform, "Item");
        Txt(go.transform, "Count");
        // The three children are created in the order Background, Item, Count, before the ItemSlot
        // component is added.
        ItemSlot slot = go.AddComponent<ItemSlot>();
        // A click calls the slot's ClickItemSlot, and Hover wires pointer enter and exit to its
        // enter and exit methods.
        go.AddComponent<Button>().onClick.AddListener(slot.ClickItemSlot);
        Hover(go, slot.EnterItemSlot, slot.ExitItemSlot);
        return slot;
    }

    /// <summary>인스펙터의 private [SerializeField] 연결</summary>
    public static void Set(object target, string field, object value)
    {
        // Non-public instance fields are reachable this way. If no field has that name, GetField
        // returns null and the SetValue call throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
