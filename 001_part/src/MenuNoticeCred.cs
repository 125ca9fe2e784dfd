using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menus over the table: the music and sound credits (menu 1), the tutorial pages (menu 2) and the
/// notice shown for a server message. While one is open the board takes no chips.
/// </summary>
public class MenuNoticeCred : MonoBehaviour
{
	public static bool menuOpen;

	public StartUp startUp;
	public GameObject[] menus = new GameObject[2];
	public GameObject[] tutPages = new GameObject[1];
	public GameObject notice;
	public Text noticeTitleTxt;
	public Text noticeBodyTxt;
	public Text noticeCodeTxt;

	private int tutPage;

	void Start()
	{
		// The flag is static, so a menu left open when the game was last closed must not block this one.
		menuOpen = false;
	}

	/// <summary>
	/// Shows a message in the form "Header|Content|Code", e.g. "Connection Error|Please ensure that
	/// you are connected to the internet.|Error #0004".
	/// </summary>
	public void SetUpNotice(string message)
	{
		string[] parts = (message ?? "").Split('|');

		noticeTitleTxt.text = parts[0];
		noticeBodyTxt.text = parts.Length > 1 ? parts[1] : "";
		noticeCodeTxt.text = parts.Length > 2 ? parts[2] : "";

		notice.SetActive(true);
		menuOpen = true;
		startUp.PlaySound("Notice");
	}

	/// <summary>
	/// The notice's button: closes the notice.
	/// </summary>
	public void ButtonAction()
	{
		notice.SetActive(false);
		menuOpen = false;
	}

	/// <summary>
	/// Opens menu 1 (credits) or 2 (tutorial, from its first page); closeMenu true closes whichever
	/// menu is open.
	/// </summary>
	public void OpenMenu(int menuNum, bool closeMenu = false)
	{
		if (closeMenu)
		{
			for (int i = 0; i < menus.Length; i++)
			{
				menus[i].SetActive(false);
			}
			menuOpen = false;
		}
		else
		{
			if (menuNum == 2)
			{
				tutPage = 0;
				ShowTutPage();
			}
			menus[menuNum - 1].SetActive(true);
			menuOpen = true;
		}
	}

	/// <summary>
	/// back true turns to the previous tutorial page, false to the next; it stops at the first and the
	/// last page.
	/// </summary>
	public void TutPageControl(bool back)
	{
		if (back)
		{
			if (tutPage > 0)
				tutPage--;
		}
		else
		{
			if (tutPage < tutPages.Length - 1)
				tutPage++;
		}
		ShowTutPage();
	}

	private void ShowTutPage()
	{
		for (int i = 0; i < tutPages.Length; i++)
		{
			tutPages[i].SetActive(i == tutPage);
		}
	}
}
