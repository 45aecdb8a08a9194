/*
 * Holds the gold balance and a separately animated display value, plus flags such as SpeedMode
 * that the stat and item code reads. Start loads saved data and copies gold into displayGold so
 * the counter does not animate from zero. It then sets piece requirements, which depend on
 * SpeedMode. GetGold and PayGold change gold at once and let a coroutine step displayGold toward
 * it. The quit paths save first, except after ResetAllData, whose StopSave flag stops
 * OnApplicationQuit from saving again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [Header("TEST")] // 게임 속도, 가격 테스트모드
    public bool TestMode;
    public int TestCount;
    public bool StopSave;

    public bool SpeedMode; // 게임 속도 문제시

    public bool StopPlayer; // 대화창 등에 플레이어 조작 정지될때
    public bool StopTalk; // 대화시 플레이어가 퀘스트창 건드는거 정지

    // SaveData
    public int gold;
    public int displayGold;
    public int savedTime;

    private void Awake()
    {
        instance = this;
    }

    #region Quit
    public void QuitGame()
    {
        SaveDataManager.instance.SaveData();
        Application.Quit();
    }

    public void ResetAllData()
    {
        SaveDataManager.instance.DeleteData();
        // Set before Quit so that OnApplicationQuit returns without writing the just-deleted data
        // back.
        StopSave = true;
        Application.Quit();
    }

    public void TitleScene()
    {
        SaveDataManager.instance.SaveData();
        SceneManager.LoadScene("TitleScene");
    }

    public void OnApplicationQuit()
    {
        if (StopSave) { return; }
        SaveDataManager.instance.SaveData();
    }

    #endregion Quit

    private void Start()
    {
        SaveDataManager.instance.LoadData();
        displayGold = gold;
        ItemManager.instance.SetRequireCount();
    }

    private void LateUpdate()
    {
        // Pressing G, L, E and S in order raises TestCount to 4. From then on, each U press grants
        // 100000 gold, because only pressing G changes the count again, setting it back to 1.
        if (Input.GetKeyDown(KeyCode.G))
        {
            TestCount = 1;
        }
        if (Input.GetKeyDown(KeyCode.L) && TestCount == 1)
        {
            TestCount = 2;
        }
        if (Input.GetKeyDown(KeyCode.E) && TestCount == 2)
        {
            TestCount = 3;
        }
        if (Input.GetKeyDown(KeyCode.S) && TestCount == 3)
        {
            TestCount = 4;
        }
        if (Input.GetKeyDown(KeyCode.U) && TestCount == 4)
        {
            GetGold(100000);
        }
    }

    #region GoldTalk
    public void GetGold(int gold)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Gold);
        StartCoroutine(GoldUp(gold));
    }

    public void PayGold(int gold)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Gold);
        StartCoroutine(GoldDown(gold));
    }

    private IEnumerator GoldUp(int amount)
    {
        gold += amount;
        // Clamped at 999999999, so dGold can be smaller than amount.
        if (gold > 999999999) { gold = 999999999; }

        int dGold = gold - displayGold;

        int div;
        // The step size grows with amount: GetGold(150000) uses steps of 1000, which is about 150
        // steps, each waiting at least one frame. Amounts up to 99999 all use 100.
        if (amount > 99999999)
        {
            div = 1000000;
        }
        else if (amount > 999999)
        {
            div = 10000;
        }
        else if (amount > 99999)
        {
            div = 1000;
        }
        else if (amount > 9999)
        {
            div = 100;
        }
        else
        {
            div = 100;
        }

        // The break check and the final assignment snap displayGold to gold, which covers a
        // remainder smaller than one step.
        for (int i = 0; i < dGold / div; i++)
        {
            displayGold += div;
            yield return new WaitForSeconds(0.001f);

            if (displayGold >= gold)
            {
                break;
            }
        }
        displayGold = gold;
    }

    private IEnumerator GoldDown(int amount)
    {
        gold -= amount;
        if (gold < 0) { gold = 0; }

        int dGold = displayGold - gold;

        int div;
        if (amount > 99999999)
        {
            div = 1000000;
        }
        else if (amount > 999999)
        {
            div = 10000;
        }
        else if(amount > 99999)
        {
            div = 1000;
        }
        else if(amount > 9999)
        {
            div = 100;
        }
        else
        {
            div = 100;
        }

        for (int i = 0; i < dGold / div; i++)
        {
            displayGold -= div;
            yield return new WaitForSeconds(0.001f);

            if (displayGold <= gold)
            {
                break;
            }
        }
        displayGold = gold;
    }
    #endregion GoldTalk
}
