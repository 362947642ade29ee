// The account overlay's prefab (SAO and everything it drives), built once outside the scenes, and
// the helper that puts a SAOLoader holding it on a scene object.
using Calnoro.SkillArcade;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Holds the overlay prefab between scene builds, so the overlay tree is built once and shared,
    /// not once per scene.
    /// </summary>
    static GameObject overlayPrefab;

    /// <summary>Adds a SAOLoader with the overlay prefab to host (the scene controller's object).</summary>
    public static void OverlayLoader(GameObject host)
    {
        // The first call in a world builds the prefab; later calls find it cached, so every
        // scene's SAOLoader is given the same prefab object.
        if (overlayPrefab == null) overlayPrefab = World.Asset(BuildOverlay); // once a world: a reset destroys it
        host.AddComponent<SAOLoader>().prefab = overlayPrefab;
    }

    /// <summary>
    /// Builds a UI object carrying a fading component T with a linear curve from 0 to 1; shown true
    /// starts it at alpha 1, false at alpha 0.
    /// </summary>
    static T Tween<T>(string name, Transform parent, bool shown) where T : SAOAlphaTween
    {
        T t = Make.UI(name, parent).AddComponent<T>();
        t.curve = AnimationCurve.Linear(0, 0, 1, 1);
        t.GetComponent<CanvasGroup>().alpha = shown ? 1 : 0;
        return t;
    }

    /// <summary>A panel whose animator shows it at IsShow 1 and hides it at 2; it starts hidden.</summary>
    static T Anim<T>(string name, Transform parent, string parameter = "IsShow") where T : SAOAnimatorShowHide
    {
        T t = Make.UI(name, parent).AddComponent<T>();
        (t.GetComponent<CanvasGroup>() ?? t.gameObject.AddComponent<CanvasGroup>()).alpha = 0;
        // The controller maps the parameter's value to an alpha. The parameter defaults to IsShow,
        // and the e-mail confirm box passes IsEmailShow so it has its own parameter.
        t.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { parameter = parameter, alphas = { [1] = 1, [2] = 0 } };
        return t;
    }

    static SAOCircle Circle(string name, Transform parent)
    {
        SAOCircle c = Anim<SAOCircle>(name, parent);
        // The number label is named after the circle: "ButtonCircle" gets a child
        // "ButtonCircleNumber".
        c.numberLabel = Make.Text(name + "Number", c.transform);
        return c;
    }

    /// <summary>Every event the game sends, with its data key (the name less Change/Update); badge events name their badge.</summary>
    static SAOProfile.Event[] OverlayEvents()
    {
        // Fifteen event names. The order here is the order of the profile's events array.
        string[] names =
        {
            SAOProfile.SessionUpdateEvent, SAOProfile.LongestPlaySessionEvent, SAOProfile.StartWithSafetyEvent, SAOProfile.ChattyEvent,
            SAOProfile.FutureConstructionManagerEvent, SAOProfile.InformationLinksEvent, SAOProfile.GameLinksEvent, SAOProfile.ApplicationLinksEvent,
            SAOProfile.NumberSequencesHighScoreEvent, SAOProfile.ArithmeticComputationHighScoreEvent, SAOProfile.ConversionsHighScoreEvent,
            SAOProfile.PerimeterAndAreaHighScoreEvent, SAOProfile.ArithmeticReasoningHighScoreEvent, SAOProfile.MechanicalComprehensionHighScoreEvent,
            SAOProfile.GeometryHighScoreEvent,
        };
        var events = new SAOProfile.Event[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Only three events carry a badge. Each is named by its own string, and every other
            // event gets null.
            string badge = names[i] == SAOProfile.StartWithSafetyEvent ? "StartWithSafety" : names[i] == SAOProfile.ChattyEvent ? "Chatty"
                : names[i] == SAOProfile.FutureConstructionManagerEvent ? "FutureConstructionManager" : null;
            // The key drops the last six characters, the length of both "Change" and "Update", so
            // a name XUpdate gives the key X; a name shorter than six characters would make
            // Substring throw. isBadgeEvent is true exactly when a badge name was chosen.
            events[i] = new SAOProfile.Event { eventName = names[i], eventKey = names[i].Substring(0, names[i].Length - 6), isBadgeEvent = badge != null, badgeName = badge };
        }
        return events;
    }

    static GameObject BuildOverlay()
    {
        GameObject root = Make.Obj("SAO");
        Transform r = root.transform;
        // The profile and the SAO both sit on the root. sao.profile is the link between them, and
        // the profile carries the event table.
        RALTATIAProfile profile = root.AddComponent<RALTATIAProfile>();
        profile.events = OverlayEvents();
        SAO sao = root.AddComponent<SAO>();
        sao.profile = profile;

        // The corner icon: loading icon, logo, then the overlay button with initials and a count.
        sao.iconPanel = Tween<SAOAlphaTween>("IconPanel", r, true);
        // The icon panel starts shown, but the loading icon and the overlay button under it start
        // hidden. The logo icon, being an Anim panel, also starts at alpha 0.
        sao.loadingIcon = Tween<SAOAlphaTween>("LoadingIcon", sao.iconPanel.transform, false);
        sao.skillArcadeIcon = Anim<SAOAnimatorShowHide>("SkillArcadeIcon", sao.iconPanel.transform);
        // A chained assignment stores the button both in sao and in the local used for wiring its
        // children.
        SAOSkillArcadeButton button = sao.skillArcadeButton = Tween<SAOSkillArcadeButton>("SkillArcadeButton", sao.iconPanel.transform, false);
        button.backgroundImage = Make.Image("ButtonBackground", button.transform);
        button.initialsLabel = Make.Text("Initials", button.transform);
        button.logoSprite = Make.Sprite("Logo");
        button.solidSprite = Make.Sprite("Solid");
        // The count on the overlay button is a Circle, so it is shown and hidden by its animator
        // like the other circles.
        button.numberCircle = Circle("ButtonCircle", button.transform);

        sao.signInBanner = Anim<SAOSignInBanner>("SignInBanner", r);
        // The banner opens with the SAOSignInBanner constants Hello and SignIn as its title and
        // name text.
        sao.signInBanner.titleLabel = Make.Text("BannerTitle", sao.signInBanner.transform, SAOSignInBanner.Hello);
        sao.signInBanner.nameLabel = Make.Text("BannerName", sao.signInBanner.transform, SAOSignInBanner.SignIn);
        sao.topPanelA = Anim<SAOTopPanel>("TopPanelA", r);
        // The masks are siblings under the root, not children of their panels. Each panel reaches
        // its mask only through the mask field.
        sao.topPanelA.mask = Anim<SAOAnimatorShowHide>("TopMaskA", r);
        sao.topPanelB = Anim<SAOTopPanel>("TopPanelB", r);
        Make.Text("TopPanelBText", sao.topPanelB.transform, "Sign in to visit the locations.");
        sao.topPanelB.mask = Anim<SAOAnimatorShowHide>("TopMaskB", r);

        // The main panel: sign-in fields, the profile panel with its circles, a loading cover.
        SAOMainPanel main = sao.mainPanel = Anim<SAOMainPanel>("MainPanel", r);
        main.mainMask = Anim<SAOAnimatorShowHide>("MainMask", r);
        main.gameTitle = Make.Text("GameTitle", main.transform);
        // The sign-in panel starts shown and the profile panel starts hidden, so a fresh overlay
        // opens on the sign-in fields.
        main.signInPanel = Tween<SAOAlphaTween>("SignInPanel", main.transform, true);
        sao.emailInput = Make.UI("EmailInput", main.signInPanel.transform).AddComponent<InputField>();
        sao.passwordInput = Make.UI("PasswordInput", main.signInPanel.transform).AddComponent<InputField>();
        RALTATIAProfilePanel profilePanel = Tween<RALTATIAProfilePanel>("ProfilePanel", main.transform, false);
        main.profilePanel = profilePanel;
        string[] kinds = { "Applications", "Games", "Informations" };
        profilePanel.circles = new RALTATIAProfilePanel.Circle[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            GameObject c = Make.UI(kinds[i] + "Circle", profilePanel.transform);
            // One entry per kind, in the order Applications, Games, Informations. Each pairs the
            // kind's name with its circle object and a number label inside it.
            profilePanel.circles[i] = new RALTATIAProfilePanel.Circle { name = kinds[i], circle = c, number = Make.Text(kinds[i] + "Number", c.transform) };
        }
        profilePanel.hexCircle = Circle("HexCircle", profilePanel.transform);
        // The loading cover, created last, starts hidden over the main panel's other children.
        main.loadingPanel = Tween<SAOAlphaTween>("MainLoading", main.transform, false);

        sao.errorPanel = Tween<SAOErrorPanel>("ErrorPanel", r, false);
        sao.errorPanel.titleLabel = Make.Text("ErrorTitle", sao.errorPanel.transform);
        sao.errorPanel.messageLabel = Make.Text("ErrorMessage", sao.errorPanel.transform);

        SAOBadgePanel badge = sao.badgePanel = Anim<SAOBadgePanel>("BadgePanel", r);
        // The badge panel keeps a reference back to the SAO that owns it.
        badge.main = sao;
        badge.mask = Anim<SAOAnimatorShowHide>("BadgeMask", r);
        badge.badgeImage = Make.Image("BadgeImage", badge.transform);
        badge.titleLabel = Make.Text("BadgeTitle", badge.transform);
        badge.descriptionLabel = Make.Text("BadgeDescription", badge.transform);

        RALTATIANotification note = Anim<RALTATIANotification>("Notification", r);
        sao.notification = note;
        note.messageIconImage = Make.Image("NotificationIcon", note.transform);
        note.messageText = Make.Text("NotificationText", note.transform);
        // The icon sprites follow a fixed order: application, game, information.
        note.messageIcons = new[] { Make.Sprite("ApplicationIcon"), Make.Sprite("GameIcon"), Make.Sprite("InformationIcon") };

        // The certificate e-mail: the confirm box (its own animator parameter) and the sent notice.
        SAOAnimatorShowHide confirm = Anim<SAOAnimatorShowHide>("EmailConfirm", r, "IsEmailShow");
        // This flag marks the panel as the e-mail confirm box; it is set only here.
        confirm.isEmailChickenbox = true;
        sao.emailChickenBoxLabel = Make.Text("EmailConfirmLabel", confirm.transform);
        sao.emailSentNotification = Anim<SAOAnimatorShowHide>("EmailSent", r);
        sao.emailNotificationLabel = Make.Text("EmailSentLabel", sao.emailSentNotification.transform);

        SAOWebView web = sao.webView = Make.UI("WebView", r).AddComponent<SAOWebView>();
        // The web view gets a Canvas of its own rather than drawing only through the rest of the
        // overlay.
        web.gameObject.AddComponent<Canvas>();
        web.container = Tween<SAOAlphaTween>("WebViewContainer", web.transform, false);
        web.header = Make.Image("WebViewHeader", web.container.transform);
        // There are two header and loading pairs. This 80-high header and its loading icon sit
        // inside the container, and the 160-high bare header and its loading icon sit directly
        // under the web view.
        web.header.rectTransform.sizeDelta = new Vector2(1280, 80);
        web.titleLabel = Make.Text("WebViewTitle", web.header.transform);
        web.loadingIcon = Tween<SAOAlphaTween>("WebViewLoading", web.container.transform, false);
        web.withoutContainerHeader = Make.Image("WebViewBareHeader", web.transform);
        web.withoutContainerHeader.rectTransform.sizeDelta = new Vector2(1280, 160);
        web.withoutContainerLoadingIcon = Tween<SAOAlphaTween>("WebViewBareLoading", web.transform, false);

        // The content panel is built last and handed the profile panel, so the content can reach
        // it.
        BuildContent(r, profilePanel);
        return root;
    }

    /// <summary>The content panel: four tabs (bar, icon, count), and the item panels whose item prefabs are cloned per item.</summary>
    static void BuildContent(Transform r, RALTATIAProfilePanel profilePanel)
    {
        // The content panel starts hidden, like the other alpha-tweened panels that are not passed
        // true.
        RALTATIAContent content = Tween<RALTATIAContent>("Content", r, false);
        Transform c = content.transform;
        content.profilePanel = profilePanel;
        content.titleLabel = Make.Text("ContentTitle", c);
        // The tab strip is 800 by 80. Its GridLayoutGroup lays out the four tab icons created in
        // the loop below.
        content.tabs = (RectTransform)Make.UI("Tabs", c, w: 800, h: 80).transform;
        content.buttonsGrid = content.tabs.gameObject.AddComponent<GridLayoutGroup>();
        content.barsGrid = Make.UI("Bars", c).AddComponent<GridLayoutGroup>();
        content.scrollView = Make.UI("ContentScroll", c).AddComponent<ScrollRect>();

        // The tab index is fixed: 0 Links, 1 Games, 2 Badges, 3 Opportunities. All four arrays are
        // filled in this order, and the item panels below are attached by these indexes.
        string[] tabs = { "Links", "Games", "Badges", "Opportunities" };
        content.bars = new SAOAlphaTween[4];
        content.icons = new SAOHighlightIcon[4];
        content.circles = new SAONumberCircle[4];
        content.panels = new SAOAlphaTween[4];
        for (int i = 0; i < 4; i++)
        {
            content.bars[i] = Tween<SAOAlphaTween>(tabs[i] + "Bar", content.barsGrid.transform, false);
            SAOHighlightIcon icon = content.icons[i] = Make.UI(tabs[i] + "Tab", content.tabs).AddComponent<SAOHighlightIcon>();
            icon.normalSprite = Make.Sprite(tabs[i] + "Icon");
            icon.highlightSprite = Make.Sprite(tabs[i] + "IconHighlight");
            SAONumberCircle circle = content.circles[i] = Make.UI(tabs[i] + "TabCircle", icon.transform).AddComponent<SAONumberCircle>();
            // Each tab's count circle starts transparent.
            circle.GetComponent<CanvasGroup>().alpha = 0;
            circle.numberLabel = Make.Text(tabs[i] + "TabCount", circle.transform);
            content.panels[i] = Tween<SAOAlphaTween>(tabs[i] + "Panel", content.scrollView.transform, false);
            // Every panel except Badges, index 2, gets a grid layout for its items.
            if (i != 2) content.panels[i].gameObject.AddComponent<GridLayoutGroup>();
        }

        // Item prefabs sit under an inactive holder inside the overlay, so their main is the live content.
        Transform holder = Make.Obj("ItemPrefabs", c, active: false).transform;
        // An item's icon shows the lock art plain and the new art highlighted.
        SAOHighlightIcon Icon(string name, Transform item)
        {
            // Every item icon uses the same two sprites, whatever the item's kind.
            SAOHighlightIcon icon = Make.UI(name, item).AddComponent<SAOHighlightIcon>();
            icon.normalSprite = Make.Sprite("LockIcon");
            icon.highlightSprite = Make.Sprite("NewIcon");
            return icon;
        }
        RALTATIAContentLinkItem link = Make.UI("LinkItem", holder).AddComponent<RALTATIAContentLinkItem>();
        link.main = content;
        // Each item's button calls that item's own Click. Clones made from the prefab carry the
        // listener and the main reference with them.
        link.GetComponent<Button>().onClick.AddListener(link.Click);
        link.icon = Icon("LinkNewIcon", link.transform);
        link.title = Make.Text("LinkTitle", link.transform);
        link.link = Make.Text("LinkText", link.transform);
        // Links items go to panel 0.
        content.panels[0].gameObject.AddComponent<RALTATIAContentLinksPanel>().prefab = link;

        RALTATIAContentGameItem game = Make.Button("GameItem", holder).gameObject.AddComponent<RALTATIAContentGameItem>();
        game.main = content;
        game.GetComponent<Button>().onClick.AddListener(game.Click);
        game.newIcon = Icon("GameNewIcon", game.transform);
        game.mainIcon = Make.Image("GameImage", game.transform);
        game.title = Make.Text("GameItemTitle", game.transform);
        game.lockSprite = Make.Sprite("Lock");
        // Game items go to panel 1.
        content.panels[1].gameObject.AddComponent<RALTATIAContentGamesPanel>().prefab = game;

        RALTATIAContentApplicationItem app = Make.UI("ApplicationItem", holder).AddComponent<RALTATIAContentApplicationItem>();
        app.main = content;
        app.GetComponent<Button>().onClick.AddListener(app.Click);
        app.lockIcon = Icon("ApplicationLockIcon", app.transform);
        app.mainIcon = Make.Image("ApplicationImage", app.transform);
        app.title = Make.Text("ApplicationTitle", app.transform);
        app.description = Make.Text("ApplicationDescription", app.transform);
        // Application items go to panel 3, the Opportunities tab. Panel 2, Badges, is given no
        // item panel here.
        content.panels[3].gameObject.AddComponent<RALTATIAContentApplicationsPanel>().prefab = app;
    }
}
