using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This manages the drag-and-drop inventory. Only one item can be dragged at a time, and the active
/// state of draggingItem is what marks a drag as in progress.
/// </summary>
public class ItemInventoryManager : MonoBehaviour
{
    public static ItemInventoryManager instance;

    public GameObject inventory;
    public GameObject draggingItem; // ** 드래그하면 따라오는 아이템
    [HideInInspector]
    public ItemSlot draggingItemSlot; // ** 드래그하는 아이템 본체(아이템 + 원래위치), 교체에 사용된다

    public GameObject itemDetail;

    private Image iD_SlotImage;
    private Image iD_ItemImage;
    private Text iD_NameText;
    private Text iD_GradeText;
    private Text iD_DescriptionText;
    private Text iD_PriceText;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        draggingItem.SetActive(false);
        InitInventory();

        // The detail panel's child order is fixed. Children 1 through 6 must be the slot image,
        // item image, name, grade, description and price, in that order.
        iD_SlotImage = itemDetail.transform.GetChild(1).GetComponent<Image>();
        iD_ItemImage = itemDetail.transform.GetChild(2).GetComponent<Image>();
        iD_NameText = itemDetail.transform.GetChild(3).GetComponent<Text>();
        iD_GradeText = itemDetail.transform.GetChild(4).GetComponent<Text>();
        iD_DescriptionText = itemDetail.transform.GetChild(5).GetComponent<Text>();
        iD_PriceText = itemDetail.transform.GetChild(6).GetComponent<Text>();

        // The panel is hidden only after its children have been cached. The GetChild lookups work
        // either way, but the panel has to exist in the scene when Start runs.
        itemDetail.SetActive(false);
    }

    private void FixedUpdate()
    {
        // 아이템 드래그시 드래그되는 아이템이 따라오게한다
        draggingItem.transform.position = Input.mousePosition;
    }

    /// <summary>
    /// Owned items are packed into the first slots in itemDatas order, and every remaining slot is
    /// cleared. The inventory must have at least as many children as owned items.
    /// </summary>
    public void InitInventory()
    {
        int num = 0;
        foreach (var itemData in ItemManager.instance.itemDatas)
        {
            // Only owned items take a slot; the slots after the last one are cleared below.
            if (itemData.ItemCount != 0)
            {
                ItemSlot slot = inventory.transform.GetChild(num).GetComponent<ItemSlot>();
                slot.SetSlot(itemData); // ItemMager의 데이터를 받아와서 이걸 비교하여 카운드가 있으면 슬롯에 올려준다
                Debug.Log(num + "_" + slot.name + "_" + itemData.ItemName);
                num++;
                // 슬롯이 순차적으로 세팅 되어야함
            }
        }

        for (; num < inventory.transform.childCount; num++)
        {
            ItemSlot slot = inventory.transform.GetChild(num).GetComponent<ItemSlot>();
            slot.SetSlot(null);
        }
    }

    public bool IsDragging()
    {
        return draggingItem.activeSelf;
    }

    public void ClickItem(ItemSlot itemSlot)
    {
        if (!itemSlot.IsEmpty() || IsDragging()) // (1)빈 슬롯이 아니거나, (2)아이템을 드래그 중이거나,
        {
            // Dropping onto an empty slot moves the item there and empties the source slot.
            if (itemSlot.IsEmpty() && IsDragging()) // (1)빈 슬롯이고 (2)아이템을 드래그 중이라면
            {
                itemSlot.SetSlot(draggingItemSlot.item); // 빈 슬롯에 드래그하는 아이템을 넣는다
                draggingItemSlot.RemoveItem(); // 드래그하는 아이템의 원래 슬롯을 비운다
                draggingItem.SetActive(false); // 아이템 드래그 종료
            }
            else if (!itemSlot.IsEmpty() && !IsDragging()) // (1)빈 슬롯이 아니고, (2)아이템을 드래그 중이 아니라면
            {
                draggingItemSlot = itemSlot; // 드래그 되는 아이템 정보 포함해서 itemSlot을 들고있는다
                draggingItem.SetActive(true); // 아이템 드래그 시작 
                draggingItem.GetComponent<Image>().sprite = itemSlot.itemImage.sprite; // 드래그 되는 아이템 모습을 클릭한 슬롯의 아이템으로 변경
            }
            else if (!itemSlot.IsEmpty() && IsDragging()) // (1)빈 슬롯이 아니고, (2)아이템을 드래그 중이라면
            {
                // Dropping onto an occupied slot swaps the two items. Dropping onto the source
                // slot itself writes the same item back, so nothing changes.
                ItemData before_itemData = itemSlot.item;
                itemSlot.SetSlot(draggingItemSlot.item); // 클릭한 슬롯에 드래그 화는 아이템을 넣어 준다 
                draggingItemSlot.SetSlot(before_itemData); // 클릭한 슬롯의 아이템을 드래그 화는 아이템에 넣어 준다
                draggingItem.SetActive(false); // 아이템 드래그 종료
            }
        }
    }

    #region ClickBackGround
    /// <summary>
    /// Clicking the background cancels the drag only. The source slot keeps its item because
    /// nothing has been removed yet.
    /// </summary>
    public void ClickBackGround() // 배경을 클릭 했을 때
    {
        if (IsDragging())
        {
            draggingItem.SetActive(false);
        }
    }
    #endregion ClickBackGround

    public void OnItemDetail(ItemData itemData, ItemSlot itemSlot)
    {
        // If the slot is in the upper half of the screen, the panel opens 20% of the screen height
        // below it. Otherwise it opens above, which keeps the panel on screen.
        float h_percent = itemSlot.transform.position.y / Screen.height;

        itemDetail.SetActive(true);
        itemDetail.transform.position = itemSlot.transform.position + new Vector3(0f, Screen.height * 0.2f, 0f);
        if (h_percent > 0.5f)
        {
            itemDetail.transform.position = itemSlot.transform.position + new Vector3(0f, -Screen.height * 0.2f, 0f);
        }

        iD_SlotImage.color = itemData.GradeColor();
        iD_ItemImage.sprite = itemData.ItemSprite;
        iD_NameText.text = itemData.ItemName;
        iD_GradeText.text = "- " + itemData.ItemGrade.ToString() + " -";
        iD_GradeText.color = itemData.GradeColor();
        iD_DescriptionText.text = itemData.ItemDescription;
        iD_PriceText.text = itemData.ItemPrice.ToString() + "G";
    }

    public void OffItemDetail()
    {
        itemDetail.SetActive(false);
    }
}
