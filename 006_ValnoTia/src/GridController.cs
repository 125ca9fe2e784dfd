/*
 * Shows a paged three-column grid of game icons, nine per page, and flips pages by sliding between
 * two alternating grid containers when the horizontal drag passes a threshold. Initialize empties
 * MyGames, then calls the virtual hooks FilterList and GridPages, whose base versions add nothing
 * and report zero pages. It then rebuilds the page markers and fills the first grid for the
 * current Position. Download and install events either rebuild everything or refresh only the
 * matching icons on the current page.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ValnoTia
{
	public class GridController : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
	{
		public LocalCache LocalCache;

		[Header("Grids")]
		public GridLayoutGroup Grid1;
		public GridLayoutGroup Grid2;

		[Header("Rects")]
		public RectTransform Me;
		public RectTransform Grid1Rect;
		public RectTransform Grid2Rect;
		public RectTransform PositionMarkerPlaceholder;

		[Header("Search")]
		public InputField SearchField;
		/// <summary>
		/// Overwritten in Start with Screen.width * ThresholdPercentage, so a 1080-pixel-wide
		/// screen at 0.5 gives 540 pixels.
		/// </summary>
		public float ThresholdAmount;

		[Header("Settings")]
		public float Speed = 3;
		public float ThresholdPercentage = 0.5f; //How much drag is required to flip pages

		[Header("Objects")]
		public GameObject GameIconPrefab;
		public GameObject PositionMarkerPrefab;
		public GameObject ClearSearchBtn;

		[Header("Images")]
		public Sprite PositionMarkerOn;
		public Sprite PositionMarkerOff;

		/// <summary>
		/// Zero-based page index; with nine icons per page, page 2 starts at MyGames[18].
		/// </summary>
		public int Position;
		public int Pages;

		/// <summary>
		/// Replaced on every PopulatePage, so after a flip it holds only the incoming page's icons,
		/// and UpdateIcon and ClearIcons see nothing else.
		/// </summary>
		List<GameIcon> GameIcons;
		List<Image> PositionMarkers;

		/// <summary>
		/// Horizontal drag accumulated since pointer down or since the last threshold crossing.
		/// </summary>
		float CurrentAmount;

		[HideInInspector]
		public GameObject GameAddIconInstance = null;
		/// <summary>
		/// Set when a flip starts and cleared by TransitionDone, so drags during the slide are
		/// ignored.
		/// </summary>
		bool Transitioning = false;
		[HideInInspector]
		public List<GameDetails> MyGames;
		/// <summary>
		/// Upper-cased search text; it stays null until Search or EmptySearch runs, so the first
		/// Initialize from Start passes null to FilterList.
		/// </summary>
		string Filter;

		void Start()
		{
			float IconMin = 150.0f;
			float IconMax = 150.0f;
			float IconSize = Mathf.Min(IconMin, IconMax);

			// The width left after three icons and the horizontal padding is split into two gaps:
			// a 600-wide rect with 20+20 padding gives 600-450-40=110, so 55 spacing.
			float PaddingSpace = Grid1Rect.rect.width - IconSize * 3 - ((Grid1.padding.left + Grid1.padding.right));
			float SpacingSpace = PaddingSpace / 2;
			Grid1.spacing = new Vector2(SpacingSpace, Grid1.spacing.y);
			Grid2.spacing = new Vector2(SpacingSpace, Grid2.spacing.y);

			Grid1.cellSize = new Vector2(IconSize, IconSize);
			Grid2.cellSize = new Vector2(IconSize, IconSize);

			ThresholdAmount = Screen.width * ThresholdPercentage;

			Initialize();
		}

		public void Search()
		{
			//Count characters and add or remove clear search button
			Filter = SearchField.text.ToUpper();
			if (Filter.Length > 0)
			{
				ClearSearchBtn.SetActive(true);
			}
			else
			{
				ClearSearchBtn.SetActive(false);
			}
			// Position is not reset here; Initialize clamps it if the filtered list has fewer
			// pages.
			Initialize();
		}

		public void EmptySearch()
		{
			SearchField.text = string.Empty;
			// Clears both the field and the stored filter but does not itself rebuild the grid.
			Filter = string.Empty;
		}

		public void Initialize()
		{
			//clear icons and position markers
			ClearIcons();

			MyGames = new List<GameDetails>();

			FilterList(Filter);

			//Populate Icons and page markers
			Pages = GridPages();
			// Clamps the page after the list shrinks; with zero pages it stays on page 0.
			if (Position > Pages - 1)
			{
				Position = Mathf.Max(Pages - 1, 0);
			}

			PositionMarkers = new List<Image>();
			// GetComponentsInChildren includes the placeholder itself, which is why it is skipped
			// below.
			RectTransform[] PMRects = PositionMarkerPlaceholder.GetComponentsInChildren<RectTransform>();
			for (int i = 0; i < PMRects.Length; i++)
			{
				if (PMRects[i] != PositionMarkerPlaceholder)
				{
					Destroy(PMRects[i].gameObject);
				}
			}
			//Add position markers
			if (Pages > 1)
			{
				for (int i = 0; i < Pages; i++)
				{
					GameObject Marker = Instantiate(PositionMarkerPrefab);
					Marker.transform.SetParent(PositionMarkerPlaceholder);
					Marker.transform.localScale = Vector3.one;
					PositionMarkers.Add(Marker.GetComponent<Image>());
				}
			}
			SetPositionMarkers();

			//Add icons
			Grid1Rect.offsetMin = Vector2.zero;
			Grid1Rect.offsetMax = Vector2.zero;
			Grid1Rect.gameObject.SetActive(true);
			Grid2Rect.gameObject.SetActive(false);
			PopulatePage(Grid1Rect);
		}

		public virtual void FilterList(string Filter)
		{

		}

		public virtual int GridPages()
		{
			return 0;
		}

		private void AddGameIcon(GameDetails Detail, RectTransform Parent)
		{
			GameObject Icon = Instantiate(GameIconPrefab);
			Icon.transform.SetParent(Parent);
			Icon.transform.localScale = Vector3.one;

			GameIcon GameIconScript = Icon.GetComponent<GameIcon>();
			GameIconScript.Initialize(Detail, ShowInstalledIcon());
			GameIconScript.UpdateIcon(false);

			GameIcons.Add(GameIconScript);
		}

		public virtual bool ShowInstalledIcon()
		{
			return false;
		}

		private void SetPositionMarkers()
		{
			for (int i = 0; i < PositionMarkers.Count; i++)
			{
				if (Position == i)
				{
					PositionMarkers[i].sprite = PositionMarkerOn;
				}
				else
				{
					PositionMarkers[i].sprite = PositionMarkerOff;
				}
			}
		}

		private void ClearIcons()
		{
			// Icons left on the other grid after a flip are removed by PopulatePage's child sweep
			// rather than here.
			if (GameAddIconInstance != null)
			{
				Destroy(GameAddIconInstance);
			}
			if (GameIcons != null)
			{
				foreach (GameIcon Icon in GameIcons)
				{
					Destroy(Icon.gameObject);
				}
			}
		}

		private void PopulatePage(RectTransform Grid)
		{
			// Children include the grid itself, hence the check below.
			RectTransform[] GridChildren = Grid.GetComponentsInChildren<RectTransform>();
			for (int i = 0; i < GridChildren.Length; i++)
			{
				if (GridChildren[i] != Grid)
				{
					Destroy(GridChildren[i].gameObject);
				}
			}

			GameIcons = new List<GameIcon>();

			int Start = Position * 9;
			int End = 0;
			// With 20 games, page 1 runs from 9 to 18, and page 2 from 18 to 20, which is two
			// icons.
			if (Start + 9 < MyGames.Count)
			{
				End = Start + 9;
			}
			else
			{
				End = MyGames.Count;
			}

			for (int i = Start; i < End; i++)
			{
				AddGameIcon(MyGames[i], Grid);
			}

			// Lets a subclass append content only on the final page.
			if (Position == Pages - 1)
			{
				LastPage(Grid);
			}
		}

		public virtual void LastPage(RectTransform Grid)
		{
		}

		private void Left()
		{
			if (Pages == 1)
			{
				return;
			}

			if (!Transitioning)
			{
				Transitioning = true;
				Position -= 1;
				// Wraps around, so going left from page 0 lands on the last page.
				if (Position < 0)
				{
					Position = Pages - 1;
				}
				SetPositionMarkers();

				// Both grids must be read before PopulateGrid is activated; afterwards both would
				// be active and both properties would pick Grid1.
				RectTransform OutsideGrid = CurrentGrid;
				RectTransform PopulateGrid = NextGrid;
				// Shifting both offsets by one width keeps the grid's size and parks it just off
				// the left edge.
				PopulateGrid.offsetMin = new Vector2(-Me.rect.width, 0);
				PopulateGrid.offsetMax = new Vector2(-Me.rect.width, 0);
				PopulateGrid.gameObject.SetActive(true);
				PopulatePage(PopulateGrid);

				// The outgoing grid slides one width right while the incoming one slides to zero;
				// only the second animation carries TransitionDone.
				EnumeratorManager.instance.AddMoveRectTransformOffset(OutsideGrid, null, null, new Vector2(Me.rect.width, 0), new Vector2(Me.rect.width, 0), Speed, true, false, true, null);
				EnumeratorManager.instance.AddMoveRectTransformOffset(PopulateGrid, null, null, Vector2.zero, Vector2.zero, Speed, false, false, true, TransitionDone);
			}
		}

		private void Right()
		{
			if (Pages == 1)
			{
				return;
			}

			if (!Transitioning)
			{
				Transitioning = true;
				Position += 1;
				if (Position > Pages - 1)
				{
					Position = 0;
				}
				SetPositionMarkers();

				RectTransform OutsideGrid = CurrentGrid;
				RectTransform PopulateGrid = NextGrid;
				// The mirror of Left: the incoming grid starts one width to the right and the
				// outgoing one slides left.
				PopulateGrid.offsetMin = new Vector2(Me.rect.width, 0);
				PopulateGrid.offsetMax = new Vector2(Me.rect.width, 0);
				PopulateGrid.gameObject.SetActive(true);
				PopulatePage(PopulateGrid);

				EnumeratorManager.instance.AddMoveRectTransformOffset(OutsideGrid, null, null, new Vector2(-Me.rect.width, 0), new Vector2(-Me.rect.width, 0), Speed, true, false, true, null);
				EnumeratorManager.instance.AddMoveRectTransformOffset(PopulateGrid, null, null, Vector2.zero, Vector2.zero, Speed, false, false, true, TransitionDone);
			}
		}

		private void TransitionDone(object obj)
		{
			Transitioning = false;
		}

		/// <summary>
		/// Whichever grid is inactive; it defaults to Grid2 while Grid1 is showing.
		/// </summary>
		private RectTransform NextGrid
		{
			get
			{
				RectTransform NextGrid = Grid2Rect;
				if (Grid1Rect.gameObject.activeSelf == false)
				{
					NextGrid = Grid1Rect;
				}
				return NextGrid;
			}
		}

		private RectTransform CurrentGrid
		{
			get
			{
				RectTransform CurrentGrid = Grid2Rect;
				if (Grid1Rect.gameObject.activeSelf == true)
				{
					CurrentGrid = Grid1Rect;
				}
				return CurrentGrid;
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			// A rightward drag (positive delta) goes to the previous page. With a 540 threshold,
			// deltas of 300 and 260 sum to 560 and trigger Left.
			CurrentAmount += eventData.delta.x;
			if (Mathf.Abs(CurrentAmount) > ThresholdAmount)
			{
				if (CurrentAmount > 0)
				{
					Left();
				}
				else
				{
					Right();
				}
				// Reset even when Transitioning blocked the flip, so that drag is used up.
				CurrentAmount = 0;
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			CurrentAmount = 0;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			CurrentAmount = 0;
		}

		/// <summary>
		/// Events that can change which games are listed rebuild the whole grid; the progress and
		/// pause events below only refresh icons.
		/// </summary>
		public void PackageDeleted(GameDetails Details)
		{
			Initialize();
		}

		public void InstallComplete(GameDetails Details)
		{
			Initialize();
		}

		public void InstallFailed(GameDetails Details)
		{
			Initialize();
		}

		public void UpdateComplete(GameDetails Details)
		{
			Initialize();
		}

		public void UpdateFailed(GameDetails Details)
		{
			UpdateIcon(Details);
		}

		public void DownloadProgress(GameDetails Details)
		{
			UpdateIcon(Details);
		}

		public void InstallPaused(GameDetails Details)
		{
			UpdateIcon(Details);
		}

		public void InstallResumed(GameDetails Details)
		{
			UpdateIcon(Details);
		}

		public void InstallSoftPaused(GameDetails Details)
		{
			UpdateIcon(Details);
		}

		private void UpdateIcon(GameDetails Details)
		{
			if (GameIcons != null)
			{
				for (int i = 0; i < GameIcons.Count; i++)
				{
					// Matches by GameId on the current page only; games on other pages are not
					// touched until that page is populated again.
					if (GameIcons[i].GameId == Details.GameId)
					{
						GameIcons[i].UpdateIcon(true);
					}
				}
			}
		}
	}
}
