/*
 * Runs a four-tab content screen whose tabs are links, games, badges and applications, at indices
 * 0 to 3 of the parallel bars, icons, circles and panels arrays. OpenContent picks a tab by name,
 * runs its Initialize method and then shows the screen. Each Initialize method sizes the tab grids
 * and sets the title. It highlights its bar through SetBars and activates its panel through
 * SetPanels. The link, game and application tabs fill a native panel and show a count of new
 * items, while the badges tab opens a web view instead. The click handlers clear an item's new
 * flag, save the profile, refresh the count and open the item's URL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Calnoro.SkillArcade;

public class RALTATIAContent : SAOAlphaTween
{
    public RALTATIAProfilePanel profilePanel;
    public ScrollRect scrollView;
    public Text titleLabel;
    public RectTransform tabs;
    public GridLayoutGroup buttonsGrid;
    public GridLayoutGroup barsGrid;

    public SAOAlphaTween[] bars;
    public SAOHighlightIcon[] icons;
    public SAONumberCircle[] circles;
    public SAOAlphaTween[] panels;

    /// <summary>
    /// The name must match exactly. Any other string runs no Initialize method, so Show still runs
    /// but the previously set tab stays as it was.
    /// </summary>
    public void OpenContent(string content)
    {
        if (content == "Links")
        {
            InitializeLinks();
        }
        else if (content == "Games")
        {
            InitializeGames();
        }
        else if (content == "Badges")
        {
            InitializeBadges();
        }
        else if (content == "Applications")
        {
            InitializeApplications();
        }

        Show();
    }

    /// <summary>
    /// Acts only when logged in. An unknown type, and any type with no case here, refreshes the
    /// profile panel but switches no tab.
    /// </summary>
    public void NotificationClick(RALTATIANotification notification)
    {
        if (SAO.Get().isLoggedIn)
        {
            profilePanel.Refresh();

            switch (notification.type)
            {
                case "application":
                    OpenContent("Applications");
                    break;
                case "game":
                    OpenContent("Games");
                    break;
                case "information":
                    OpenContent("Links");
                    break;
                default:
                    break;
            }
        }
    }

    public void BackClick()
    {
        SAO.Get().webView.CloseWithoutContainer();
    }

    public void InitializeLinks()
    {
        // The tab row is split into four equal cells, one per section. For example, tabs 800 units
        // wide give cells 200 wide for both the buttons and the bars.
        buttonsGrid.cellSize = new Vector2(tabs.rect.width / 4, buttonsGrid.cellSize.y);
        barsGrid.cellSize = new Vector2(tabs.rect.width / 4, barsGrid.cellSize.y);
        // A normalized vertical position of 1 scrolls the view back to the top.
        scrollView.verticalNormalizedPosition = 1;
        titleLabel.text = "Links";

        // The number of links still flagged new drives the counter circle at index 0.
        int numNewLinks = 0;
        foreach (Data.Item link in Profile.Get().informations)
        {
            if (link.isNew)
            {
                numNewLinks++;
            }
        }
        circles[0].SetNumber(numNewLinks);

        SetBars(0);
        // Links are laid out in a single column as wide as the tab row.
        panels[0].GetComponent<GridLayoutGroup>().cellSize = new Vector2(tabs.rect.width, panels[0].GetComponent<GridLayoutGroup>().cellSize.y);
        panels[0].GetComponent<RALTATIAContentLinksPanel>().Initialzie(Profile.Get().informations);
        SetPanels(0);

        // Closes any web view that the badges tab may have left open.
        SAO.Get().webView.CloseWithoutContainer();
    }

    public void InitializeGames()
    {
        buttonsGrid.cellSize = new Vector2(tabs.rect.width / 4, buttonsGrid.cellSize.y);
        barsGrid.cellSize = new Vector2(tabs.rect.width / 4, barsGrid.cellSize.y);
        scrollView.verticalNormalizedPosition = 1;
        titleLabel.text = "Games";

        int numNewGames = 0;
        foreach (Data.Item game in Profile.Get().games)
        {
            // Every game is unlocked each time this tab is initialized, before its panel is
            // filled.
            game.isLocked = false;

            if (game.isNew)
            {
                numNewGames++;
            }
        }
        circles[1].SetNumber(numNewGames);

        SetBars(1);
        // Three columns after taking 20 units off the width, so 800 gives cells (800 - 20) / 3 =
        // 260 wide.
        panels[1].GetComponent<GridLayoutGroup>().cellSize = new Vector2((tabs.rect.width - 20) / 3, panels[1].GetComponent<GridLayoutGroup>().cellSize.y);
        panels[1].GetComponent<RALTATIAContentGamesPanel>().Initialzie(Profile.Get().games);
        SetPanels(1);

        SAO.Get().webView.CloseWithoutContainer();
    }

    public void InitializeBadges()
    {
        buttonsGrid.cellSize = new Vector2(tabs.rect.width / 4, buttonsGrid.cellSize.y);
        barsGrid.cellSize = new Vector2(tabs.rect.width / 4, barsGrid.cellSize.y);
        titleLabel.text = "Badges";

        SetBars(2);
        SetPanels(2);

        // Unlike the other tabs, badges resets no scroll position, counts no new items and fills
        // no panel. Its content comes from the web view opened with the profile's access token.
        SAO.Get().webView.OpenUrlWithoutContainer(SAOFrontEnd.GetGameBadgesUrl(SAO.Get().profile.accessToken, "calnorogames.fcm", true));
    }

    public void InitializeApplications()
    {
        buttonsGrid.cellSize = new Vector2(tabs.rect.width / 4, buttonsGrid.cellSize.y);
        barsGrid.cellSize = new Vector2(tabs.rect.width / 4, barsGrid.cellSize.y);
        scrollView.verticalNormalizedPosition = 1;
        titleLabel.text = "Opportunities";

        int numNewApplications = 0;
        foreach (Data.Item application in Profile.Get().applications)
        {
            if (application.isNew)
            {
                numNewApplications++;
            }
        }
        circles[3].SetNumber(numNewApplications);

        SetBars(3);
        // Two columns, so 800 gives cells (800 - 20) / 2 = 390 wide.
        panels[3].GetComponent<GridLayoutGroup>().cellSize = new Vector2((tabs.rect.width - 20) / 2, panels[3].GetComponent<GridLayoutGroup>().cellSize.y);
        panels[3].GetComponent<RALTATIAContentApplicationsPanel>().Initialzie(Profile.Get().applications);
        SetPanels(3);

        SAO.Get().webView.CloseWithoutContainer();
    }

    public void LinkClick(Data.Item item)
    {
        // The flag is cleared before Profile.Save so that the saved profile records the item as
        // seen, and the recount below then drops it.
        item.isNew = false;
        Profile.Save();
        profilePanel.Refresh();
        int numNewLinks = 0;
        foreach (Data.Item link in Profile.Get().informations)
        {
            if (link.isNew)
            {
                numNewLinks++;
            }
        }
        circles[0].SetNumber(numNewLinks);

        // The zip query takes up to the first five characters of the zip code. For example,
        // "123456789" gives "12345" and "123" stays "123". Min keeps Substring within range for
        // short codes.
        SAO.Get().OpenUrl(item.url + "?threeDigitZip=" + SAO.Get().profile.zipCode.Substring(0, Mathf.Min(SAO.Get().profile.zipCode.Length, 5)), item.name);
        SAO.Get().SendEvent("informationLinksChange", "1");
    }

    public void GameClick(Data.Item item)
    {
        item.isNew = false;
        Profile.Save();
        profilePanel.Refresh();
        int numNewGames = 0;
        foreach (Data.Item game in Profile.Get().games)
        {
            if (game.isNew)
            {
                numNewGames++;
            }
        }
        circles[1].SetNumber(numNewGames);

        // Games pass their URL unchanged, with no zip parameter.
        SAO.Get().SendEvent("gameLinksChange", "1");
        SAO.Get().OpenUrl(item.url, item.name);
    }

    public void ApplicationClick(Data.Item item)
    {
        item.isNew = false;
        Profile.Save();
        profilePanel.Refresh();
        int numNewApplications = 0;
        foreach (Data.Item application in Profile.Get().applications)
        {
            if (application.isNew)
            {
                numNewApplications++;
            }
        }
        circles[3].SetNumber(numNewApplications);
        SAO.Get().OpenUrl(item.url + "?threeDigitZip=" + SAO.Get().profile.zipCode.Substring(0, Mathf.Min(SAO.Get().profile.zipCode.Length, 5)), item.name);
        SAO.Get().SendEvent("applicationLinksChange", "1");
    }

    /// <summary>
    /// The chosen panel's GameObject is activated before Show. Every other panel gets Hide and is
    /// then deactivated, so just one panel stays active.
    /// </summary>
    void SetPanels(int idx)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            if (i == idx)
            {
                panels[i].gameObject.SetActive(true);
                panels[i].Show();
            }
            else
            {
                panels[i].Hide();
                panels[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Icons are indexed by the bar index, so icons needs at least bars.Length entries.
    /// </summary>
    void SetBars(int idx)
    {
        for (int i = 0; i < bars.Length; i++)
        {
            if (i == idx)
            {
                bars[i].Show();
                icons[i].SetHighlight(true, true);
            }
            else
            {
                bars[i].Hide();
                icons[i].SetHighlight(false, true);
            }
        }
    }
}
