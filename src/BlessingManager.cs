/*
 * Drives the blessing (stat upgrade) panel for one selected fairy. It draws the fairy's four stat
 * levels as bars, shows a description of one stat, and previews a stat's current and next-level
 * effect and its gold cost from FairyStatusSetting. Every view reads the shared currentFairyData,
 * which SetFairyBlessing replaces and LevelUpStatButton changes in place. Stats are addressed by
 * number throughout: 0 STR, 1 DEX, 2 INT, 3 LUK, and 4 is a summary of the summed levels. Start
 * caches the status setter before InitSetting runs, so previews for stats 0 to 3 need Start to
 * have run; the summary does not.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlessingManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if more than one instance exists, the last one to wake is the one held
    /// here.
    /// </summary>
    public static BlessingManager instance;
    /// <summary>
    /// Candidates for selection; InitSetting selects element 0, so the array must hold at least one
    /// fairy.
    /// </summary>
    public FairyData[] fairyData;
    /// <summary>
    /// The fairy whose stats every text and bar on the panel shows; level-ups change its stat
    /// fields directly.
    /// </summary>
    public FairyData currentFairyData;
    public Text TitleText;
    public Text InfoText;
    public Text LevelText;
    public Text BeforeText;
    public Text AfterText;
    public Text CostText;
    public Image bg_Image;
    /// <summary>
    /// Bars for STR, DEX, INT and LUK in that order; SetStatBars and the level-up handlers index 0
    /// to 3.
    /// </summary>
    public GameObject[] fillBars;
    [SerializeField]
    private FairyStatusSetting fss;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        fss = FairyStatusSetting.instance;

        InitSetting();
    }

    public void InitSetting()
    {
        SetFairyBlessing(fairyData[0]);
        SetInfoText(0);
        SetLevelUpText(4);
    }

    /// <summary>
    /// Replaces the description with the stat's name and explanation. Numbers outside 0 to 3 leave
    /// the current text as it is, including a not-enough-gold message.
    /// </summary>
    public void SetInfoText(int num)
    {
        switch(num)
        {
            case 0:
                this.InfoText.text = "힘(STR)\n" + "요정이 최대로 보관 가능한 슬롯의 개수를 결정한다. 레벨이 높을 수록 더 많은 아이템을 보관할 수 있다.";
                break;
            case 1:
                this.InfoText.text = "민첩(DEX)\n" + "요정이 아이템 하나를 가져오는 시간을 결정한다. 레벨이 높을 수록 더 짧은 시간이 소요된다.";
                break;
            case 2:
                this.InfoText.text = "지능(INT)\n" + "요정이 가져오는 아이템의 등급을 결정한다. 레벨이 높을 수록 더 높은 등급의 아이템을 얻을 확률이 증가한다.";
                break;
            case 3:
                this.InfoText.text = "운(LUK)\n" + "요정이 가져오는 아이템의 개수를 결정한다. 레벨이 높을 수록 더 많은 아이템을 가져온다.";
                break;
        }
    }

    /// <summary>
    /// Fills the level, before, after and cost texts for one stat. Below level 10 it shows "current
    /// → next", the effect at both levels, and the cost fss returns for the current level, which is
    /// the same amount LevelUpStatButton charges to go up one level. At level 10 only the current
    /// effect is shown and the after and cost texts are blanked. Case 4 shows the sum of all four
    /// levels and clears the rest; any other number changes nothing.
    /// </summary>
    public void SetLevelUpText(int num)
    {
        switch(num)
        {
            case 0:
                if(this.currentFairyData.STR == 10)
                {
                    this.LevelText.text = "LV.MAX";
                    this.BeforeText.text = "보관가능슬롯" + "\n" + fss.STR(this.currentFairyData.STR).ToString() + "개";
                    this.AfterText.text = "";
                    this.CostText.text = "";
                }
                else
                {
                    this.LevelText.text = "LV." + this.currentFairyData.STR.ToString() + "  →  LV." + (this.currentFairyData.STR + 1).ToString();
                    this.BeforeText.text = "보관가능슬롯" + "\n" + fss.STR(this.currentFairyData.STR).ToString() + "개";
                    this.AfterText.text = "보관가능슬롯" + "\n" + fss.STR(this.currentFairyData.STR + 1).ToString() + "개";
                    this.CostText.text = "비용 : " + fss.CostSTR(this.currentFairyData.STR).ToString() + "G";
                }                
                break;
            case 1:
                if(this.currentFairyData.DEX == 10)
                {
                    this.LevelText.text = "LV.MAX";
                    // The value from fss.DEX is divided by 60 before it is shown with the minutes
                    // unit, so a value of 300 shows as 5.
                    this.BeforeText.text = "소요시간" + "\n" + (fss.DEX(this.currentFairyData.DEX) / 60f).ToString() + "분";
                    this.AfterText.text = "";
                    this.CostText.text = "";
                }
                else
                {
                    this.LevelText.text = "LV." + this.currentFairyData.DEX.ToString() + "  →  LV." + (this.currentFairyData.DEX + 1).ToString();
                    this.BeforeText.text = "소요시간" + "\n" + (fss.DEX(this.currentFairyData.DEX) / 60f).ToString() + "분";
                    this.AfterText.text = "소요시간" + "\n" + (fss.DEX(this.currentFairyData.DEX + 1) / 60f).ToString() + "분";
                    this.CostText.text = "비용 : " + fss.CostDEX(this.currentFairyData.DEX).ToString() + "G";
                }                
                break;
            case 2:
                if(this.currentFairyData.INT == 10)
                {
                    this.LevelText.text = "LV.MAX";
                    // fss.INT returns at least five fractions, one per grade from normal to
                    // legendary; each is multiplied by 100 for a percent, so 0.25 shows as 25%.
                    this.BeforeText.text = "노말 " + (fss.INT(this.currentFairyData.INT)[0] * 100f).ToString() + "%" + "\n" +
                                            "레어 " + (fss.INT(this.currentFairyData.INT)[1] * 100f).ToString() + "%" + "\n" +
                                            "에픽 " + (fss.INT(this.currentFairyData.INT)[2] * 100f).ToString() + "%" + "\n" +
                                            "유니크 " + (fss.INT(this.currentFairyData.INT)[3] * 100f).ToString() + "%" + "\n" +
                                            "레전더리 " + (fss.INT(this.currentFairyData.INT)[4] * 100f).ToString() + "%";
                    this.AfterText.text = "";
                    this.CostText.text = "";
                }
                else
                {
                    this.LevelText.text = "LV." + this.currentFairyData.INT.ToString() + "  →  LV." + (this.currentFairyData.INT + 1).ToString();
                    this.BeforeText.text = "노말 " + (fss.INT(this.currentFairyData.INT)[0] * 100f).ToString() + "%" + "\n" +
                                            "레어 " + (fss.INT(this.currentFairyData.INT)[1] * 100f).ToString() + "%" + "\n" +
                                            "에픽 " + (fss.INT(this.currentFairyData.INT)[2] * 100f).ToString() + "%" + "\n" +
                                            "유니크 " + (fss.INT(this.currentFairyData.INT)[3] * 100f).ToString() + "%" + "\n" +
                                            "레전더리 " + (fss.INT(this.currentFairyData.INT)[4] * 100f).ToString() + "%";
                    this.AfterText.text = "노말 " + (fss.INT(this.currentFairyData.INT + 1)[0] * 100f).ToString() + "%" + "\n" +
                                            "레어 " + (fss.INT(this.currentFairyData.INT + 1)[1] * 100f).ToString() + "%" + "\n" +
                                            "에픽 " + (fss.INT(this.currentFairyData.INT + 1)[2] * 100f).ToString() + "%" + "\n" +
                                            "유니크 " + (fss.INT(this.currentFairyData.INT + 1)[3] * 100f).ToString() + "%" + "\n" +
                                            "레전더리 " + (fss.INT(this.currentFairyData.INT + 1)[4] * 100f).ToString() + "%";
                    this.CostText.text = "비용 : " + fss.CostINT(this.currentFairyData.INT).ToString() + "G";
                }
                break;
            case 3:
                if(this.currentFairyData.LUK == 10)
                {
                    this.LevelText.text = "LV.MAX";
                    // Same layout as INT, with fss.LUK's five fractions matched to item-count
                    // ranges from one item up to fifteen.
                    this.BeforeText.text = "1개 " + (fss.LUK(this.currentFairyData.LUK)[0] * 100f).ToString() + "%" + "\n" +
                                            "3~4개 " + (fss.LUK(this.currentFairyData.LUK)[1] * 100f).ToString() + "%" + "\n" +
                                            "6~7개 " + (fss.LUK(this.currentFairyData.LUK)[2] * 100f).ToString() + "%" + "\n" +
                                            "9~10개 " + (fss.LUK(this.currentFairyData.LUK)[3] * 100f).ToString() + "%" + "\n" +
                                            "15개 " + (fss.LUK(this.currentFairyData.LUK)[4] * 100f).ToString() + "%";
                    this.AfterText.text = "";
                    this.CostText.text = "";
                }
                else
                {
                    this.LevelText.text = "LV." + this.currentFairyData.LUK.ToString() + "  →  LV." + (this.currentFairyData.LUK + 1).ToString();
                    this.BeforeText.text = "1개 " + (fss.LUK(this.currentFairyData.LUK)[0] * 100f).ToString() + "%" + "\n" +
                                            "3~4개 " + (fss.LUK(this.currentFairyData.LUK)[1] * 100f).ToString() + "%" + "\n" +
                                            "6~7개 " + (fss.LUK(this.currentFairyData.LUK)[2] * 100f).ToString() + "%" + "\n" +
                                            "9~10개 " + (fss.LUK(this.currentFairyData.LUK)[3] * 100f).ToString() + "%" + "\n" +
                                            "15개 " + (fss.LUK(this.currentFairyData.LUK)[4] * 100f).ToString() + "%";
                    this.AfterText.text = "1개 " + (fss.LUK(this.currentFairyData.LUK + 1)[0] * 100f).ToString() + "%" + "\n" +
                                            "3~4개 " + (fss.LUK(this.currentFairyData.LUK + 1)[1] * 100f).ToString() + "%" + "\n" +
                                            "6~7개 " + (fss.LUK(this.currentFairyData.LUK + 1)[2] * 100f).ToString() + "%" + "\n" +
                                            "9~10개 " + (fss.LUK(this.currentFairyData.LUK + 1)[3] * 100f).ToString() + "%" + "\n" +
                                            "15개 " + (fss.LUK(this.currentFairyData.LUK + 1)[4] * 100f).ToString() + "%";
                    this.CostText.text = "비용 : " + fss.CostLUK(this.currentFairyData.LUK).ToString() + "G";
                }                
                break;
            case 4:
                // Example: STR 3, DEX 2, INT 0 and LUK 1 show as SUM LV.6.
                this.LevelText.text = "SUM LV." + (this.currentFairyData.STR + this.currentFairyData.DEX + this.currentFairyData.INT + this.currentFairyData.LUK).ToString();
                this.BeforeText.text = "";
                this.AfterText.text = "";
                this.CostText.text = "";
                break;
        }
    }



    #region Set Fairy Blessing
    /// <summary>
    /// Selects a fairy and redraws the panel: title and background, all four bars, the STR
    /// description and the level summary. It plays a click sound on every call, including the one
    /// made from InitSetting.
    /// </summary>
    public void SetFairyBlessing(FairyData fairy)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        this.currentFairyData = fairy;
        SetTextAndColor();
        SetStatBars();
        SetInfoText(0);
        SetLevelUpText(4);
    }

    private void SetTextAndColor()
    {
        // Lightens the fairy's colour by adding 0.5 to each RGB channel, so (0.2, 0.4, 0.6)
        // becomes (0.7, 0.9, 1.1); alpha also gains 1.
        this.bg_Image.color = this.currentFairyData.FairyColor() + new Color(0.5f, 0.5f, 0.5f, 1);
        // Fairy types other than the three listed keep whatever title was shown before.
        switch(this.currentFairyData.FairyType)
        {
            case FairyTypes.Frigg:
                this.TitleText.text = "프리그의 축복";
                break;
            case FairyTypes.Nanna:
                this.TitleText.text = "난나의 축복";
                break;
            case FairyTypes.Njord:
                this.TitleText.text = "요르드의 축복";
                break;
        }
    }

    private void SetStatBars()
    {
        SetFillBar(this.fillBars[0], this.currentFairyData.STR);
        SetFillBar(this.fillBars[1], this.currentFairyData.DEX);
        SetFillBar(this.fillBars[2], this.currentFairyData.INT);
        SetFillBar(this.fillBars[3], this.currentFairyData.LUK);
    }

    private void SetFillBar(GameObject fillBar, int level)
    {
        // Width grows by 50 per level from a base of 10: level 0 gives 10, level 4 gives 210 and
        // level 9 gives 460. Level 10 is set to 500 instead of the formula's 510.
        int barSize = 10 + (50 * level);
        if(level == 10)
            barSize = 500;
        // Only the width changes; the height is fixed at 75.
        fillBar.GetComponent<RectTransform>().sizeDelta = new Vector2(barSize, 75f);

    }
    #endregion

    #region Button Function
    /// <summary>
    /// Raises one stat (0 to 3) by one level if it is below 10 and gold covers the cost. Example:
    /// STR 3 with enough gold pays CostSTR(3), STR becomes 4 and its bar widens to 210. At max
    /// level or with too little gold it plays the denied sound and returns before the refresh at
    /// the end, so the old preview stays.
    /// </summary>
    public void LevelUpStatButton(int num)
    {
        // A number outside 0 to 3 matches no case and still reaches the refresh at the end, where
        // 4 redraws the summary.
        switch(num)
        {
            case 0:
                if(this.currentFairyData.STR < 10)
                {
                    // Too little gold replaces the description with a warning and leaves stats and
                    // gold unchanged.
                    if(GameManager.instance.gold < fss.CostSTR(this.currentFairyData.STR))
                    {
                        AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
                        this.InfoText.text = "골드가 부족합니다!";
                        return;
                    }
                    AudioManager.instance.PlaySfx(AudioManager.Sfx.LevelUp);
                    // The cost is looked up before the increment, so the price paid is the
                    // current-level cost the preview showed.
                    GameManager.instance.PayGold(fss.CostSTR(this.currentFairyData.STR));
                    this.currentFairyData.STR++;
                    // Only the raised stat's bar is redrawn, since no other stat changed.
                    SetFillBar(this.fillBars[0], this.currentFairyData.STR);
                    
                }
                else
                {
                    AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
                    return;
                }
                break;
            case 1:
                if(this.currentFairyData.DEX < 10)
                {
                    if(GameManager.instance.gold < fss.CostDEX(this.currentFairyData.DEX))
                    {
                        AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
                        this.InfoText.text = "골드가 부족합니다!";
                        return;
                    }
                    AudioManager.instance.PlaySfx(AudioManager.Sfx.LevelUp);
                    GameManager.instance.PayGold(fss.CostDEX(this.currentFairyData.DEX));
                    this.currentFairyData.DEX++;
                    SetFillBar(this.fillBars[1], this.currentFairyData.DEX);
                }
                else
                {
                    AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
                    return;
                }
                break;
            case 2:
                if(this.currentFairyData.INT < 10)
                {
                    if(GameManager.instance.gold < fss.CostINT(this.currentFairyData.INT))
                    {
                        AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
                        this.InfoText.text = "골드가 부족합니다!";
                        return;
                    }
                    AudioManager.instance.PlaySfx(AudioManager.Sfx.LevelUp);
                    GameManager.instance.PayGold(fss.CostINT(this.currentFairyData.INT));
                    this.currentFairyData.INT++;
                    SetFillBar(this.fillBars[2], this.currentFairyData.INT);
                }
                else
                {
                    AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
                    return;
                }
                break;
            case 3:
                if(this.currentFairyData.LUK < 10)
                {
                    if(GameManager.instance.gold < fss.CostLUK(this.currentFairyData.LUK))
                    {
                        AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
                        this.InfoText.text = "골드가 부족합니다!";
                        return;
                    }
                    AudioManager.instance.PlaySfx(AudioManager.Sfx.LevelUp);
                    GameManager.instance.PayGold(fss.CostLUK(this.currentFairyData.LUK));
                    this.currentFairyData.LUK++;
                    SetFillBar(this.fillBars[3], this.currentFairyData.LUK);
                }
                else
                {
                    AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
                    return;
                }
                break;
        }
        // 레벨업 후 새 레벨과 비용을 다시 표시
        SetLevelUpText(num);
    }
    #endregion
}
