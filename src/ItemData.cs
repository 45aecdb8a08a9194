using UnityEngine;

/// <summary>
/// 아이템 데이터
/// </summary>
[CreateAssetMenu(fileName = "ItemData", menuName = "Scriptable Objects/ItemData")]
public class ItemData : ScriptableObject
{
    public int ItemID;                  // 아이템 아이디
    public Sprite ItemSprite;           // 아이템 이미지
    public string ItemName;             // 아이템 이름
    [TextArea] public string ItemDescription;      // 아이템 설명
    public int ItemPrice;               // 아이템 가격
    /// <summary>
    /// The count lives on the shared asset, so every reference to this asset sees the same value.
    /// </summary>
    public int ItemCount;               // 아이템 갯수
    public ItemGrades ItemGrade;        // 아이템 등급
    public FairyTypes FairyType;        // 아이템 소속
    /// <summary>
    /// Set by ItemSlot.SetSlot to the inventory slot showing this item.
    /// </summary>
    public ItemSlot itemSlot;           // 아이템 현재 슬롯

    [Header("Cube")]
    public int requiredPieceCount; // 필요한 총 조각의 수
    public int currentPieceCount;  // 현재 모인 조각의 수

    /// <summary>
    /// Grades map to gradeColors in declaration order, and any unlisted grade falls back to white.
    /// </summary>
    public Color GradeColor()
    {
        switch (ItemGrade)
        {
            case ItemGrades.노말:
                return gradeColors[0];
            
            case ItemGrades.레어:
                return gradeColors[1];

            case ItemGrades.에픽:
                return gradeColors[2];

            case ItemGrades.유니크:
                return gradeColors[3];

            case ItemGrades.레전더리:
                return gradeColors[4];

            default:
                return gradeColors[0];
        }
    }

    
    Color[] gradeColors = new Color[]
    {
        Color.white,                            // 노말
        new Color(129/255f,190/255f,255/255f),     //레어
        new Color(180 /255f,129/255f,255/255f), //에픽
        new Color(250/255f,255/255f,129/255f),  //유니크
        new Color(129/255f,255/255f,149/255f)   // 레전더리
    };
}
