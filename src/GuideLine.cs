/*
 * Runs a paged tutorial overlay. OnGuide opens one guide and pauses the player through StopPlayer,
 * and NextBtn steps through its pages, closing the guide and releasing the player after the last
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GuidePage
{
    public string name;
    public GameObject guide;
    public GameObject[] page;
}
public class GuideLine : MonoBehaviour
{
    public GuidePage[] guidePages;

    GuidePage currentGuide;
    public int pageIndex;

    public GameObject nextBtn;

    public void OnGuide(int index)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        GameManager.instance.StopPlayer = true;
        gameObject.SetActive(true);
        pageIndex= 0;
        currentGuide = guidePages[index];
        currentGuide.guide.SetActive(true);
        nextBtn.SetActive(true);
        // The post-increment leaves pageIndex pointing at the next page to show. With 3 pages, the
        // third NextBtn call finds pageIndex 3 and closes the guide.
        OnPage(pageIndex++);
    }

    void OnPage(int index)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        // All pages are hidden first, so only the chosen one stays visible.
        for (int i = 0; i < currentGuide.page.Length; i++)
        {
            currentGuide.page[i].SetActive(false);
        }
        currentGuide.page[index].SetActive(true);
    }

    public void NextBtn()
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        if(pageIndex >= currentGuide.page.Length)
        {
            currentGuide.guide.SetActive(false);
            currentGuide = null;
            nextBtn.SetActive(false);
            GameManager.instance.StopPlayer = false;
            return;
        }
        OnPage(pageIndex++);
    }
}
