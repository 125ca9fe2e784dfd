/*
 * Shows one page at a time. NextPage and PrevPage move CurrentPage within MinPage..MaxPage and set
 * HasChanged, and the next Update turns on only the current page and gives its indicator the
 * current-page sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageSlider : MonoBehaviour
{

    public GameObject[] PageContents;
    public Image[] Indicators;

    public Sprite CurrentPageSprite;
    public Sprite HiddenPageSprite;

    private int CurrentPage = 0;

    public int MaxPage;
    public int MinPage;

    /// <summary>
    /// Nothing is refreshed until NextPage or PrevPage runs at least once, so the scene's starting
    /// active states stay as they are.
    /// </summary>
    private bool HasChanged = false;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (HasChanged)
        {
            // Indicators is indexed by the same i, so it needs at least as many entries as
            // PageContents.
            for (int i = 0; i < PageContents.Length; i++)
            {
                if (i == CurrentPage)
                {
                    PageContents[i].SetActive(true);
                    Indicators[i].sprite = CurrentPageSprite;
                }
                else
                {
                    PageContents[i].SetActive(false);
                    Indicators[i].sprite = HiddenPageSprite;
                }
            }
            HasChanged = false;
        }
    }

    public void NextPage()
    {
        CurrentPage++;
        // This clamps rather than wraps: with MaxPage 3, another NextPage at page 3 leaves the
        // page at 3.
        if (CurrentPage > MaxPage)
        {
            CurrentPage = MaxPage;
        }
        HasChanged = true;
    }

    public void PrevPage()
    {
        CurrentPage--;
        if (CurrentPage < MinPage)
        {
            CurrentPage = MinPage;
        }
        HasChanged = true;
    }
}
