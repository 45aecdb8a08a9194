/*
 * Shows the items of one fairy type and one grade in a fixed set of cube slots, looked up in
 * ItemManager's itemDic by fairy type first and then by grade. The current type and grade are kept
 * as fields, so changing either one re-queries the list using the other's last value. The three
 * fairy views also restyle the header text, its outlines and the icon, and make the view visible
 * before filling the slots.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class CubeManager : MonoBehaviour
{
    [Header("Current View Set")]
    public GameObject cubeViewUi;
    
    [SerializeField]
    private CubeSlot[] cubeSlot;
    public GameObject cubeSlots;
    

    public Sprite[] elementSprites;

    public Text elementText;

    public Image elementImage;

    /// <summary>
    /// Last grade chosen; it is reused whenever the fairy type changes.
    /// </summary>
    public ItemGrades currentItemGrades;     
    
    /// <summary>
    /// FormerlySerializedAs lets values saved under the old field name load into this field.
    /// </summary>
    [FormerlySerializedAs("currentElementTypes")]
    public FairyTypes currentFairyTypes;

    #region SetFairyType
    /// <summary>
    /// Writes the list's items into slots 0, 1, 2 and on in order. The list must not hold more
    /// items than there are slots, or indexing cubeSlot throws.
    /// </summary>
    public void SetSlotType(FairyTypes fairyType)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        this.currentFairyTypes = fairyType;
        int idx = 0;
        foreach(var item in ItemManager.instance.itemDic[fairyType][this.currentItemGrades])
        {
            cubeSlot[idx].SetSlot(item);
            idx++;
        }
    }
    #endregion

    #region SetItemGrade
    public void SetSlotGrade(ItemGrades itemGrade)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        this.currentItemGrades = itemGrade;
        int idx = 0;
        foreach(var item in ItemManager.instance.itemDic[this.currentFairyTypes][itemGrade])
        {
            cubeSlot[idx].SetSlot(item);
            idx++;
        }
    }
    #endregion

    private void Awake()
    {
        // Slots are gathered from cubeSlots' children in hierarchy order, which fixes the order
        // items appear in; inactive ones count too, since the view may start hidden.
        this.cubeSlot = cubeSlots.GetComponentsInChildren<CubeSlot>(true);
    }

    #region Set Cube Views
    public void FriggView()
    {
        this.elementText.text = "프리그의 결의";
        // Outline colours are given as 0–255 channel values divided by 255, the 0–1 range Color
        // expects. The text needs at least two Outline components, and both get the same colour.
        this.elementText.GetComponents<Outline>()[0].effectColor = new Color(132 / 255f, 109 / 255f, 67 / 255f);
        this.elementText.GetComponents<Outline>()[1].effectColor = new Color(132 / 255f, 109 / 255f, 67 / 255f);
        // elementSprites is indexed 0 for Frigg, 1 for Nanna and 2 for Njord, matching the three
        // views.
        this.elementImage.sprite = elementSprites[0];
        
        // The view is shown before its slots are filled, so slots that started hidden have run
        // Awake.
        if(!this.cubeViewUi.activeSelf)
            this.cubeViewUi.SetActive(true);
        SetSlotType(FairyTypes.Frigg);
    }

    public void NannaView()
    {
        this.elementText.text = "난나의 결의";
        this.elementText.GetComponents<Outline>()[0].effectColor = new Color(91 / 255f, 127 / 255f, 70 / 255f);
        this.elementText.GetComponents<Outline>()[1].effectColor = new Color(91 / 255f, 127 / 255f, 70 / 255f);
        this.elementImage.sprite = elementSprites[1];

        if(!this.cubeViewUi.activeSelf)
            this.cubeViewUi.SetActive(true);
        SetSlotType(FairyTypes.Nanna);
    }

    public void NjordView()
    {
        this.elementText.text = "요르드의 결의";
        this.elementText.GetComponents<Outline>()[0].effectColor = new Color(54 / 255f, 76 / 255f, 141 / 255f);
        this.elementText.GetComponents<Outline>()[1].effectColor = new Color(54 / 255f, 76 / 255f, 141 / 255f);
        this.elementImage.sprite = elementSprites[2];

        if(!this.cubeViewUi.activeSelf)
            this.cubeViewUi.SetActive(true);
        SetSlotType(FairyTypes.Njord);
    }

    public void NormalView()
    {
        // The grade views keep the current fairy type and change only the grade.
        SetSlotGrade(ItemGrades.노말);
    }

    public void RareView()
    {
        SetSlotGrade(ItemGrades.레어);
    }

    public void EpicView()
    {
        SetSlotGrade(ItemGrades.에픽);
    }

    public void UniqueView()
    {
        SetSlotGrade(ItemGrades.유니크);
    }

    public void LegendaryView()
    {
        SetSlotGrade(ItemGrades.레전더리);
    }
    #endregion
}
