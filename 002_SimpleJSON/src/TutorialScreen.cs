using UnityEngine;

/// <summary>
/// How to play, page by page: a swipe to the left shows the next page, to the right the one before.
/// </summary>
public class TutorialScreen : MonoBehaviour
{
    public static TutorialScreen instance;

    public GameObject Panel;
    public GameObject[] Pages;

    private int page;

    void Awake()
    {
        instance = this;
        // The game opened again starts with this panel closed, though a static keeps the flag
        Common.PlayerInTutorial = false;
    }

    public void Show()
    {
        StatTracker.instance.AddIntStat(Common.Stats.bjg_tut.ToString(), 1);
        Common.PlayerInTutorial = true;
        Panel.SetActive(true);
        ShowPage(0);
    }

    /// <summary>
    /// Closing the tutorial marks the first run as done, so it is not shown by itself again.
    /// </summary>
    public void Hide()
    {
        Panel.SetActive(false);
        Common.PlayerInTutorial = false;
        if (Common.IsFirstRun)
        {
            new SaveData().SetIsFirstRun(false);
        }
    }

    public void Next()
    {
        ShowPage(Mathf.Min(page + 1, Pages.Length - 1));
    }

    public void Previous()
    {
        ShowPage(Mathf.Max(page - 1, 0));
    }

    private void ShowPage(int page)
    {
        this.page = page;
        for (int i = 0; i < Pages.Length; i++)
        {
            Pages[i].SetActive(i == page);
        }
    }
}
