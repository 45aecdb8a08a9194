/*
 * Shows one cube recipe slot for a piece item and lets the player drop matching inventory items
 * onto it. Each drop moves one unit from the dragged inventory slot into the piece count, until
 * the required count is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class CubeSlot : MonoBehaviour
{
    [Header("Piece Item")]
    public ItemData item;

    Image cubeSlotImage;
    Image ItemImage;
    Text PieceCountText;

    void Awake()
    {
        cubeSlotImage = transform.GetChild(0).GetComponent<Image>();
        ItemImage = transform.GetChild(1).GetComponent<Image>();
        PieceCountText = transform.GetChild(2).GetComponent<Text>();
    }

    public void SetSlot(ItemData item)
    {
        // The float cast avoids integer division; 3 of 10 pieces gives 0.3, which dims the icon to
        // 30% brightness.
        float percent = (float)item.currentPieceCount / item.requiredPieceCount;

        this.item = item;
        cubeSlotImage.color = item.GradeColor() *new Color(.5f,.5f,.5f,1f);
        ItemImage.sprite = item.ItemSprite;
        ItemImage.color = Color.white * new Color(percent, percent, percent, 1f);
        PieceCountText.text = item.currentPieceCount.ToString() + " / " + item.requiredPieceCount.ToString();
        if (item.currentPieceCount >= item.requiredPieceCount)
        {
            cubeSlotImage.color = item.GradeColor();
            PieceCountText.text = "complete";
        }
    }

    public void ClickCubeSlot()
    {
        // Clicks on a completed slot, or without a drag, do nothing. A different dragged item is
        // ignored below.
        if (!ItemInventoryManager.instance.IsDragging()||item.currentPieceCount >= item.requiredPieceCount) return;
        if(ItemInventoryManager.instance.draggingItemSlot.item == item)
        {
            ItemInventoryManager.instance.draggingItem.SetActive(false);
            ItemInventoryManager.instance.draggingItemSlot.item.ItemCount--;
            ItemInventoryManager.instance.draggingItemSlot.SetSlot(ItemInventoryManager.instance.draggingItemSlot.item);
            item.currentPieceCount++;
            SetSlot(item);
        }
    }
}
