using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 아이템 슬롯
/// </summary>
public class ItemSlot : MonoBehaviour
{
    //아이템 정보 ScriptableObject
    public ItemData item;

    // 아이템 슬롯 배경
    public Image itemSlotImage;

    // 아이템 이미지
    public Image itemImage;

    // 아이템 갯수
    public Text itemCount;

    private ItemInventoryManager im;

    /// <summary>
    /// The children must stay in order: background, item image, count text.
    /// </summary>
    private void Awake()
    {
        itemSlotImage = transform.GetChild(0).GetComponent<Image>();
        itemImage = transform.GetChild(1).GetComponent<Image>();
        itemCount = transform.GetChild(2).GetComponent<Text>();
        itemCount.text = "";
    }

    private void Start()
    {
        im = ItemInventoryManager.instance;
    }

    /// <summary>
    /// 아이템 슬롯 설정
    /// </summary>
    /// <param name="item">아이템 정보</param>
    public void SetSlot(ItemData item)
    {
        // Assigned before the empty check. A zero count then clears it through RemoveItem, so
        // IsEmpty reports true.
        this.item = item;

        // item 정보가 없는 경우
        if (item == null || item.ItemCount == 0)
        {
            RemoveItem();
            return;
        }

        // 슬롯 배경 색상
        itemSlotImage.color = item.GradeColor();

        // 아이템 갯수 표시
        itemCount.text = item.ItemCount.ToString();

        // 아이템 이미지 표시
        itemImage.sprite = item.ItemSprite;

        // Back-link from the asset to this slot.
        item.itemSlot = this;   // 아이템 예외처리를 위해 슬롯 연결
    }

    /// <summary>
    /// FairySlotBox에서 SetSlot하는 함수
    /// </summary>
    /// <param name="item"></param>
    /// <param name="count"></param>
    public void SetFairySlot(ItemData item, int count)
    {
        // Shows the given count instead of ItemCount and leaves item.itemSlot unchanged, so the
        // asset keeps pointing at its inventory slot.
        this.item = item;

        // fairyGetItemSlot 등급 색
        itemSlotImage.color = item.GradeColor();

        // fairyGetItemSlot 갯수
        itemCount.text = count.ToString();

        // fairyGetItemSlot 이미지
        itemImage.sprite = item.ItemSprite;
    }

    public bool IsEmpty()
    {
        return item == null;
    }

    /// <summary>
    /// 아이템 클릭했을 때
    /// </summary>
    public void ClickItemSlot()
    {
        im.ClickItem(this);
    }

    public void EnterItemSlot()
    {
        // Empty slots show no detail panel.
        if (item == null) return;

        im.OnItemDetail(this.item, this);
    }

    public void ExitItemSlot()
    {
        im.OffItemDetail();
    }

    /// <summary>
    /// 아이템을 보유하지 않은 경우
    /// </summary>
    public void RemoveItem()
    {
        item = null;
        itemImage.sprite = null;
        itemCount.text = "";
    }
}
