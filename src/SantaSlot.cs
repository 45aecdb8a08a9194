/*
 * Runs one sell slot: an item is taken from the inventory drag, the player sets how many to sell,
 * and selling turns them into gold. ClickCubeSlot takes the dragged item, the Up and Down buttons
 * keep sellCount between 1 and the owned count, and TotalGoldSet keeps totalGold equal to price
 * times count. SellItemBtn pays totalGold, subtracts the count from the item, rebuilds the
 * inventory and empties the slot, which is also emptied on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SantaSlot : MonoBehaviour
{
    public ItemData sellItem;

    public int sellCount;

    public int totalGold;

    Image SantaSlotImage;
    Image ItemImage;
    Text CountText;
    Text TotalText;
    Text TotalGoldText;



    private void Awake()
    {
        // The slot expects its children in this order: background image, item image, count text,
        // owned-count text and total-gold text.
        SantaSlotImage = transform.GetChild(0).GetComponent<Image>();
        ItemImage = transform.GetChild(1).GetComponent<Image>();
        CountText = transform.GetChild(2).GetComponent<Text>();
        TotalText = transform.GetChild(3).GetComponent<Text>();
        TotalGoldText = transform.GetChild(4).GetComponent<Text>();

    }


    public void Start()
    {
        SetSlot(null);
    }

    //인벤토리 같은 거 열 때마다 초기화
    public void OnEnable()
    {
        SetSlot(null);
    }


    /// <summary>
    /// For a non-null item it only updates the display and sets sellCount to 1; it does not store
    /// item, so callers assign sellItem first because TotalGoldSet reads it.
    /// </summary>
    public void SetSlot(ItemData item)
    {
        if (item == null)
        {
            sellItem = null;
            sellCount = 0;
            SantaSlotImage.color = Color.white;
            CountText.text = sellCount.ToString();
            ItemImage.sprite = null;
            TotalText.text = $"보유 수량 : 0개";
            TotalGoldSet();
        }
        else
        {
            sellCount = 1;
            SantaSlotImage.color = item.GradeColor();
            CountText.text = sellCount.ToString();
            ItemImage.sprite = item.ItemSprite;
            TotalText.text = "보유 수량 : " + item.ItemCount.ToString() + "개";
            TotalGoldSet();
        }
    }

    public void TotalGoldSet()
    {
        if (sellItem == null)
        {
            totalGold = 0;
            TotalGoldText.text = "0";
        }
        else
        {
            totalGold = sellItem.ItemPrice * sellCount;

            TotalGoldText.text = totalGold.ToString();
        }
    }

    public void ClickCubeSlot()
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        //드래그 중이 아니라면 무시
        if (!ItemInventoryManager.instance.IsDragging()) return;

        //현재 드래그중인 아이템 슬롯에 아이템이 있다면
        if (ItemInventoryManager.instance.draggingItemSlot.item)
        {
            //판매할 아이템에 드래그 중인 아이템 넣어놓기
            sellItem = ItemInventoryManager.instance.draggingItemSlot.item;


            // The item stays in its inventory slot; its count is only reduced when the sale goes
            // through.
            ItemInventoryManager.instance.draggingItem.SetActive(false);
            //드래그 끝내기
            ItemInventoryManager.instance.draggingItemSlot.SetSlot(ItemInventoryManager.instance.draggingItemSlot.item);
            SetSlot(sellItem);
        }
    }

    public void UpBtn(int count)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        if (sellItem == null) return;


        // A count of 0 selects the whole owned stack; otherwise the step is added and capped, e.g.
        // owning 5 with sellCount 4, a step of 3 gives 7, clamped to 5.
        if (count == 0)
        {
            sellCount = sellItem.ItemCount;

        }
        else
        {
            sellCount += count;
        }

        if (sellCount > sellItem.ItemCount)
        {
            sellCount = sellItem.ItemCount;
        }
        CountText.text = sellCount.ToString();
        TotalGoldSet();
    }
    public void DownBtn(int count)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        if (sellItem == null) return;

        // A count of 0 drops straight to 1; otherwise the step is subtracted with a floor of 1,
        // e.g. sellCount 2 minus 5 gives -3, raised to 1.
        if (count == 0)
        {
            sellCount = 1;

        }
        else
        {
            sellCount -= count;
        }

        if (sellCount < 1)
        {
            sellCount = 1;
        }
        CountText.text = sellCount.ToString();
        TotalGoldSet();
    }

    public void SellItemBtn()
    {
        if (sellItem == null)
        {
            AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
            return;
        }

        if(sellCount == 0)
        {
            AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
            return;
        }

        AudioManager.instance.PlaySfx(AudioManager.Sfx.Take);
        // totalGold was last computed by TotalGoldSet when the count changed, so the payout
        // matches the displayed total.
        GameManager.instance.GetGold(totalGold);
        sellItem.ItemCount -= sellCount;
        ItemInventoryManager.instance.InitInventory();
        sellItem = null;
        SetSlot(null);
    }
}
