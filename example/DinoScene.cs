// The host's part: the DinoPhysics scene ("DinoPhysics"): DpRoot with its stage and item data, the scene manager with
// the lobby and game scenes and their windows, the popup manager, the login panel, the camera and the event system.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zensator;
using Zensator.DinoPhysics;

namespace Example
{
    /// <summary>
    /// Builds the game scene from code. Setup fills the static sprites and templates, registers the
    /// level prefabs, then stores BuildScene under SceneName with SceneManager.Register, so the
    /// scene objects are only made when BuildScene is later called. Every builder below reads the
    /// static art and templates, so Setup has to run first; until it does they are null and every
    /// Image or list built would get a null sprite or prefab.
    /// </summary>
    public static class DinoScene
    {
        /// <summary>
        /// The key BuildScene is registered under in Setup; a request for this scene has to use
        /// this exact string.
        /// </summary>
        public const string SceneName = "DinoPhysics";
        /// <summary>
        /// Resources paths of the three list item templates; ItemPrefab passes each to
        /// Build.Prefab, which registers the object under it.
        /// </summary>
        public const string StageItemPath = "01. Gui/ListItems/ListItem_LobbyStage";
        public const string BlockItemPath = "01. Gui/ListItems/ListItem_PhysicsObject";
        public const string RankItemPath = "01. Gui/ListItems/ListItem_Rank";

        // Where the tutorial asks for the first block: under the egg of level 1-1, where its hint lies.
        public static readonly Vector3 TutorialTarget = new Vector3(-6.2f, 0.5f, 0);

        /// <summary>
        /// Blank sprites made once in Setup and shared by every builder: panelArt backs panels,
        /// popups and fields, buttonArt every button, markArt the tutorial marks, mouse icons and
        /// star effects.
        /// </summary>
        static Sprite panelArt, buttonArt, starArt, lockArt, iconArt, markArt, bgMainArt;
        /// <summary>
        /// screenShots[0] is stage 1's and [1] stage 2's, matched by index in BuildScene's stage
        /// data; bgSubArts gets one slot per allowed sub background.
        /// </summary>
        static Sprite[] screenShots, bgSubArts;
        /// <summary>
        /// Templates made once in Setup and handed to the lobby's stage and rank lists and to the
        /// game window's block list.
        /// </summary>
        static GameObject stageItem, blockItem, rankItem;

        /// <summary>
        /// Order matters here: the art fields are set before MakeStageItem, MakeBlockItem and
        /// ItemPrefab, which read panelArt, lockArt, starArt and iconArt, and the scene is
        /// registered last, after everything BuildScene reads exists.
        /// </summary>
        public static void Setup()
        {
            // A new run of the game: the assets cached, the scene and the blocks kept by an earlier start are gone.
            DpAssetManager.ClearGameAssets();
            DpAssetManager.Sprites.Clear();
            JScene.Current = null;
            DpStageGameLevel.UserPutObjDatas.Clear();
            DpStageGameLevel.UserBallMaterialType = ePhysicsMaterialType.None;
            // Each of the four keys becomes a blank clip registered at JSoundManager.SoundPath
            // plus the key.
            foreach (string key in new[] { DpBase.Sound_ButtonClick, DpBase.Sound_CollisionGem, DpBase.Sound_LobbyBGM, DpBase.Sound_MainGameBGM })
            {
                Build.Clip(JSoundManager.SoundPath + key);
            }
            // Array.ConvertAll keeps the input order, so art[0] is Panel and art[5] is Mark; the
            // tuple on the next line unpacks by that same order, and the two lists have to change
            // together.
            Sprite[] art = Array.ConvertAll(new[] { "Panel", "Button", "Star", "Lock", "Icon", "Mark" }, n => Build.Art("01. Gui/" + n));
            (panelArt, buttonArt, starArt, lockArt, iconArt, markArt) = (art[0], art[1], art[2], art[3], art[4], art[5]);
            screenShots = new[] { Build.Art("01. Gui/ScreenShots/Stage_1"), Build.Art("01. Gui/ScreenShots/Stage_2") };
            bgMainArt = Build.Art("02. Backgrounds/Main");
            // The array is sized by the window's MaxSubSpriteCount, and the names start at 1: with
            // i = 0 the path is "02. Backgrounds/Sub_1".
            bgSubArts = new Sprite[DpWindow_MainGame.NBackground.MaxSubSpriteCount];
            for (int i = 0; i < bgSubArts.Length; i++)
            {
                bgSubArts[i] = Build.Art("02. Backgrounds/Sub_" + (i + 1));
            }
            // These three read the art set above; called earlier they would build their images
            // with null sprites.
            stageItem = MakeStageItem();
            blockItem = MakeBlockItem();
            rankItem = ItemPrefab(RankItemPath); // nothing fills the rank list yet
            // DinoLevels.Register clears its own set of made blocks and icons first, so a second
            // Setup registers every block, icon and level prefab again.
            DinoLevels.Register();
            SceneManager.Register(SceneName, BuildScene);
        }

        /// <summary>
        /// An Image placed (x, y) from its parent's centre, with the given sprite.
        /// </summary>
        static Image Img(string name, Transform parent, Sprite sprite, float x = 0, float y = 0)
        {
            Image image = Build.Place(name, parent, x, y, typeof(Image)).GetComponent<Image>();
            image.sprite = sprite;
            return image;
        }

        static Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
        {
            Text label = Build.Place(name, parent, x, y, typeof(Text)).GetComponent<Text>();
            label.text = text;
            return label;
        }

        // A button with its label as child 0 (the result popup dims it); onClick is the scene's persistent listener.
        static GameObject Btn(string name, Transform parent, float x, float y, UnityAction onClick, params Type[] more)
        {
            // Image and Button are added in that order through Build.Place, then any extra
            // component types, such as the list item scripts in Levels and EggItem.
            GameObject go = Build.Place(name, parent, x, y, typeof(Image), typeof(Button));
            foreach (Type type in more)
            {
                go.AddComponent(type);
            }
            go.GetComponent<Image>().sprite = buttonArt;
            // The label text is the name without "Button_": "Button_GameStart" shows "GameStart",
            // while "Level_3" or "Trash" keep their whole name. Being the first child made, it is
            // child 0, which EggItem and BuildGame read back with GetChild(0).
            Label("Text", go.transform, name.Replace("Button_", ""));
            // A null onClick adds nothing: Levels adds its listener itself once the item component
            // exists, and EggItem uses a persistent one.
            if (onClick != null)
            {
                go.GetComponent<Button>().onClick.AddListener(onClick);
            }
            return go;
        }

        /// <summary>
        /// Returns the same object so a builder call can be closed inline; a closed object is still
        /// fully made and wired.
        /// </summary>
        static GameObject Off(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        // A popup panel, closed.
        static GameObject Popup(string name, Transform parent)
        {
            return Off(Img(name, parent, panelArt).gameObject);
        }

        /// <summary>
        /// An input box at x 0 and height y under parent, with the panel art as its background.
        /// </summary>
        static InputField Field(string name, Transform parent, float y)
        {
            GameObject go = Build.Place(name, parent, 0, y, typeof(Image), typeof(InputField));
            go.GetComponent<Image>().sprite = panelArt;
            return go.GetComponent<InputField>();
        }

        // Three grade stars in a row.
        static GameObject[] Stars(Transform parent, string name, float y)
        {
            // The stars sit 40 apart around the centre: i 0, 1, 2 give x -40, 0, 40, named name_1
            // to name_3.
            GameObject[] stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                stars[i] = Img(name + "_" + (i + 1), parent, starArt, (i - 1) * 40, y).gameObject;
            }
            return stars;
        }

        // A private [SerializeField] field, as the scene file holds it.
        static void SetPrivate(object target, string field, object value)
        {
            // The field has to be declared on the target's own runtime type: GetField with these
            // flags does not see a base class's private fields, and a wrong name makes it return
            // null, so SetValue throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        // A list item prefab (its listeners are persistent, so every clone calls its own item).
        static GameObject ItemPrefab(string path, params Type[] components)
        {
            // Each template gets an Image with the panel art as its background, then a
            // RectTransform and the given components in order.
            GameObject go = Build.Prefab(path, typeof(Image));
            go.AddComponent<RectTransform>();
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            go.GetComponent<Image>().sprite = panelArt;
            return go;
        }

        // A stage of the lobby's stage list: its number, screenshot, lock and grade stars; the button selects it.
        static GameObject MakeStageItem()
        {
            // The stage number label sits at y 80 and the stars at y -80; the screenshot and the
            // lock share the item's centre.
            GameObject go = ItemPrefab(StageItemPath, typeof(Button), typeof(DpListItem_LobbyStage));
            DpListItem_LobbyStage item = go.GetComponent<DpListItem_LobbyStage>();
            item.Stage = Label("Stage", go.transform, "", 0, 80);
            item.ScreenShot = Img("ScreenShot", go.transform, panelArt);
            item.Grades = Stars(go.transform, "Grade", -80);
            item.Lock = Img("Lock", go.transform, lockArt).gameObject;
            // The method is named by a string, so the compiler does not check it against
            // DpListItem_LobbyStage; renaming the method there means changing this string too.
            go.GetComponent<Button>().onClick.AddPersistentListener(item, "OnClick_Select");
            return go;
        }

        // A kind of block in the bag: its icon and count; dragging it out places a new block.
        static GameObject MakeBlockItem()
        {
            GameObject go = ItemPrefab(BlockItemPath, typeof(EventTrigger), typeof(DpListItem_PhysicsObject));
            DpListItem_PhysicsObject item = go.GetComponent<DpListItem_PhysicsObject>();
            item.Icon = Img("Icon", go.transform, iconArt);
            item.StackText = Label("Stack", go.transform, "", 40, -40);
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            // Each pair binds a drag event to the item method it calls: BeginDrag to OnDragBegin,
            // EndDrag to OnDragEnd; there is no entry for the drag in between.
            foreach ((EventTriggerType id, string method) in new[] { (EventTriggerType.BeginDrag, "OnDragBegin"), (EventTriggerType.EndDrag, "OnDragEnd") })
            {
                EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
                entry.callback.AddPersistentListener(item, method);
                trigger.triggers.Add(entry);
            }
            return go;
        }

        static void BuildScene()
        {
            // Made first, tagged MainCamera, so it is the scene's main camera.
            GameObject camera = Build.Go("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            // At z -10 the camera sits in front of the world objects and UI placed at z 0.
            camera.transform.position = new Vector3(0, 0, -10);
            camera.GetComponent<Camera>().orthographic = true;
            // A half height of 5.4 world units: at 100 pixels to a unit the view is 10.8 units,
            // 1080 pixels, high, which is also the CameraSize of the first stage's levels.
            camera.GetComponent<Camera>().orthographicSize = 5.4f;
            Build.Go("EventSystem", null, typeof(EventSystem));

            // The game's data: the two stages the lobby lists and the gems (scores 100 and 1000 are DpGameItem's own;
            // the item info has no score field).
            DpRoot root = Build.Go("DpRoot", null, typeof(DpRoot)).GetComponent<DpRoot>();
            // The level counts have to match the level prefabs DinoLevels registers, five for
            // stage 1 and three for stage 2; the lobby's level popup has a layout for each of
            // these two counts.
            root.DataInfo_Stages = new[]
            {
                new DpDataInfo_Stage { Stage = 1, LevelCount = 5, ScreenShot = screenShots[0] },
                new DpDataInfo_Stage { Stage = 2, LevelCount = 3, ScreenShot = screenShots[1] },
            };
            // The gem icons are passed as their sprites' textures, since the item info holds a
            // texture.
            root.DataInfo_Items = new[]
            {
                new DpDataInfo_Item { ItemType = DpGameItem.eItemType.BlueGem, ItemName = "Blue Gem", Icon = Build.Art("01. Gui/Icons/Gem_Blue").texture },
                new DpDataInfo_Item { ItemType = DpGameItem.eItemType.RedGem, ItemName = "Red Gem", Icon = Build.Art("01. Gui/Icons/Gem_Red").texture },
            };
            // The window manager, the popup manager and the login panel are all scene roots made
            // before the scene manager; the login panel is passed on so the lobby's login popup
            // can point at it.
            Build.Go("JWindowManager", null, typeof(JWindowManager));
            BuildPopupManager();
            LogInPanel login = BuildLogInPanel();

            // The scenes start closed (JSceneManager keeps them so); DpRoot.Start opens the lobby.
            Transform manager = Build.Go("JSceneManager", null, typeof(JSceneManager)).transform;
            // Both scenes are children of the manager and built closed; their windows are built
            // under them and closed too.
            GameObject lobby = Off(Build.Go("LobbyScene", manager, typeof(DpScene_Lobby)));
            lobby.GetComponent<DpScene_Lobby>().Window_Lobby = BuildLobby(lobby.transform, login);
            GameObject game = Off(Build.Go("GameScene", manager, typeof(DpScene_MainGame)));
            game.GetComponent<DpScene_MainGame>().Window_MainGame = BuildGame(game.transform);
        }

        // The message box: message, Confirm, Cancel (shown when the popup may be cancelled).
        static void BuildPopupManager()
        {
            // A root placed at (960, 540), the screen's centre, so its box and buttons are placed
            // from there.
            GameObject go = Build.Place("PopupManager", null, 960, 540, typeof(PopupManager));
            PopupManager popups = go.GetComponent<PopupManager>();
            GameObject box = Img("PopupBox", go.transform, panelArt).gameObject;
            // The strings must match PopupManager's private fields popupBox, message and
            // cancelButton; the Confirm button is not stored, only its click reaches
            // popups.ConfirmButton.
            SetPrivate(popups, "popupBox", box);
            SetPrivate(popups, "message", Label("Message", box.transform, "", 0, 60));
            Btn("Button_Confirm", box.transform, -120, -100, popups.ConfirmButton);
            SetPrivate(popups, "cancelButton", Btn("Button_Cancel", box.transform, 120, -100, popups.CancelButton));
        }

        // Read by NetworkManager.AndroidLogin (found while active) and hidden when that login succeeds; its buttons log in.
        static LogInPanel BuildLogInPanel()
        {
            // A root at the screen's centre, its fields 40 above and below the middle and its two
            // buttons 120 below.
            GameObject go = Build.Place("LogInPanel", null, 960, 540, typeof(Image), typeof(LogInPanel));
            go.GetComponent<Image>().sprite = panelArt;
            LogInPanel login = go.GetComponent<LogInPanel>();
            login.idInput = Field("IdInput", go.transform, 40);
            login.passwordInput = Field("PasswordInput", go.transform, -40);
            // Both lambdas capture login; the flag is false for Button_Login and true for
            // Button_Guest.
            Btn("Button_Login", go.transform, -120, -120, () => login.OnClickLogin(false));
            Btn("Button_Guest", go.transform, 120, -120, () => login.OnClickLogin(true));
            return login;
        }

        static GameObject BuildLobby(Transform scene, LogInPanel login)
        {
            // The window root sits at the screen's centre under the lobby scene and starts closed,
            // like the scene itself.
            GameObject go = Off(Build.Place("Window_Lobby", scene, 960, 540, typeof(Image), typeof(DpWindow_Lobby)));
            go.GetComponent<Image>().sprite = panelArt;
            DpWindow_Lobby w = go.GetComponent<DpWindow_Lobby>();
            Transform t = go.transform;
            // Of all the lobby's buttons only StartButton is stored on the window; the others are
            // reached only through their click listeners.
            w.BaseSetting.StartButton = Btn("Button_GameStart", t, 0, -300, w.OnClickMain_GameStart);
            Btn("Button_Quit", t, 880, 480, w.OnClickLobby_Quit);

            // Login: the scene's one login panel and its fields.
            w.LoginPopup.Root = Popup("LoginPopup", t);
            // The login popup has its own empty root, but its panel and fields are the scene-root
            // LogInPanel's, so the popup and the panel read the same two InputFields.
            w.LoginPopup.LoginPanel = login.gameObject;
            w.LoginPopup.UserID = login.idInput;
            w.LoginPopup.UserPassword = login.passwordInput;

            w.SignUpPopup.Root = Popup("SignUpPopup", t);
            // The panel lies inside the popup root, and its five fields go down from y 160 to y
            // -160, 80 apart.
            w.SignUpPopup.SingupPanel = Img("SignUpPanel", w.SignUpPopup.Root.transform, panelArt).gameObject;
            Transform signUp = w.SignUpPopup.SingupPanel.transform;
            w.SignUpPopup.UserID = Field("UserID", signUp, 160);
            w.SignUpPopup.NickName = Field("NickName", signUp, 80);
            w.SignUpPopup.Password = Field("Password", signUp, 0);
            w.SignUpPopup.CheckPassword = Field("CheckPassword", signUp, -80);
            w.SignUpPopup.EMail = Field("EMail", signUp, -160);

            w.MainPopup.Root = Popup("MainPopup", t);
            Transform main = w.MainPopup.Root.transform;
            Btn("Button_Stage", main, 0, 150, w.OnClickMain_StageSelection);
            Btn("Button_Rank", main, 0, 50, w.OnClickMain_Rank);
            Btn("Button_UserInfo", main, 0, -50, w.OnClickMain_UserInfo);
            Btn("Button_Close", main, 0, -150, w.OnClickMain_Close);

            w.StagePopup.Root = Popup("StagePopup", t);
            // The stage list's items come from stageItem under this root at the popup's centre.
            w.StagePopup.ListViewRoot = Build.Place("List", w.StagePopup.Root.transform, 0, 0).transform;
            w.StagePopup.ListViewPrefab = stageItem;
            Btn("Button_Close", w.StagePopup.Root.transform, 400, 300, w.OnClickStage_Close);

            // Two layouts: five levels, or three (the lobby picks by the stage's level count).
            w.LevelPopup.Root = Popup("LevelPopup", t);
            Transform level = w.LevelPopup.Root.transform;
            // Both layouts are built open inside the closed popup, each a row of level buttons
            // from Levels.
            w.LevelPopup.Level5Root = Build.Place("Level5", level, 0, 0);
            w.LevelPopup.Level5 = Levels(w.LevelPopup.Level5Root.transform, 5);
            w.LevelPopup.Level3Root = Build.Place("Level3", level, 0, 0);
            w.LevelPopup.Level3 = Levels(w.LevelPopup.Level3Root.transform, 3);
            Btn("Button_Close", level, 400, 300, w.OnClickLevel_Close);

            w.UserInfoPopup.Root = Popup("UserInfoPopup", t);
            Btn("Button_Close", w.UserInfoPopup.Root.transform, 400, 300, w.OnClickUserInfo_Close);

            w.RankPopup.Root = Popup("RankPopup", t);
            // The rank list gets the bare rankItem template, with no list item component.
            w.RankPopup.ListViewRoot = Build.Place("List", w.RankPopup.Root.transform, 0, 0).transform;
            w.RankPopup.ListViewPrefab = rankItem;
            Btn("Button_Close", w.RankPopup.Root.transform, 400, 300, w.OnClickRank_Close);

            w.TutorialPopup.Root = Popup("TutorialPopup", t);
            Transform tutorial = w.TutorialPopup.Root.transform;
            Label("Question", tutorial, "Tutorial?", 0, 100);
            Btn("Button_Yes", tutorial, -150, -100, w.OnClick_EnterTutorial);
            Btn("Button_No", tutorial, 150, -100, w.OnClick_RejectTutorial);
            return go;
        }

        // The level buttons Level_1..n: lock and grade stars; a click starts that level.
        static DpListItem_LobbyLevel[] Levels(Transform parent, int count)
        {
            DpListItem_LobbyLevel[] items = new DpListItem_LobbyLevel[count];
            for (int i = 0; i < count; i++)
            {
                // x = (i - (count - 1) / 2) * 220 centres the row: five levels give -440, -220, 0,
                // 220, 440, three give -220, 0, 220. With no "Button_" prefix each label reads
                // "Level_1" and on.
                GameObject go = Btn("Level_" + (i + 1), parent, (i - (count - 1) / 2f) * 220, 0, null, typeof(DpListItem_LobbyLevel));
                DpListItem_LobbyLevel item = items[i] = go.GetComponent<DpListItem_LobbyLevel>();
                // Level numbers are 1-based: index 0 is level 1.
                item.Level = i + 1;
                item.Grades = Stars(go.transform, "Grade", -60);
                item.Lock = Img("Lock", go.transform, lockArt).gameObject;
                // Unlike the stage items, this is a runtime listener added straight to this item's
                // OnClick_Select.
                go.GetComponent<Button>().onClick.AddListener(item.OnClick_Select);
            }
            return items;
        }

        static GameObject BuildGame(Transform scene)
        {
            // Unlike the lobby window, this root has no Image, so no panel covers the game view
            // behind it.
            GameObject go = Off(Build.Place("Window_MainGame", scene, 960, 540, typeof(DpWindow_MainGame)));
            DpWindow_MainGame w = go.GetComponent<DpWindow_MainGame>();
            Transform t = go.transform;

            // The world behind the level: the backgrounds the window scales to the level's camera size.
            w.Background.MainRoot = Build.Go("Background_Main", scene, typeof(SpriteRenderer)).transform;
            w.Background.MainRoot.GetComponent<SpriteRenderer>().sprite = bgMainArt;
            w.Background.SubRoot = Build.Go("Background_Sub", scene, typeof(SpriteRenderer)).transform;
            w.Background.SubSprites = bgSubArts;

            // Top: level, time, score and gems; the play/pause, setting, help and hint buttons. Bottom right: trash.
            Transform info = Build.Place("Information", t, 0, 480).transform;
            w.Information.Level = Label("Level", info, "", -800, 0);
            w.Information.Timer = Label("Timer", info, "", -500, 0);
            w.Information.Score = Label("Score", info, "", -200, 0);
            w.Information.Diamond_Blue = Label("Diamond_Blue", info, "", 50, 0);
            w.Information.Diamond_Red = Label("Diamond_Red", info, "", 200, 0);
            // Play and Pause share the spot (860, 460); Pause starts closed, so only Play shows at
            // first.
            w.Information.ButtonPlay = Btn("Button_Play", t, 860, 460, w.OnClick_Play);
            w.Information.ButtonPause = Off(Btn("Button_Pause", t, 860, 460, w.OnClick_Pause));
            Btn("Button_Setting", t, 740, 460, w.OnClick_OpenSetting);
            Btn("Button_Help", t, 620, 460, () => w.OnClick_Help(true));
            Btn("Button_Hint", t, 500, 460, w.OnClick_Hint);
            Btn("Trash", t, 860, -440, w.OnClick_ClearUserPutObjects);

            // Bottom: the bag of blocks (a block dropped back on "Inventory" returns to it) and the egg box.
            Transform area = Build.Place("Inventory_Area", t, 0, -440).transform;
            GameObject inventory = Img("Inventory", area, panelArt, 100, 0).gameObject;
            inventory.tag = "Inventory";
            Transform viewport = Build.Place("Viewport", inventory.transform, 0, 0).transform;
            // Block list items go under Content, inside Viewport, inside the tagged Inventory
            // panel.
            w.PhysicsObjectList.ListRoot = Build.Place("Content", viewport, 0, 0).transform;
            w.PhysicsObjectList.ListPrefab = blockItem;
            Transform eggs = Build.Place("EggGroup", area, -800, 0).transform;
            // The egg button's child 0 is its label "EggGroup", read below as the current name;
            // the icon is added after it, so the label stays child 0.
            GameObject eggButton = Btn("Button_EggGroup", eggs, 0, 0, () => w.OnClick_StageEggMaterial(true));
            Image currentIcon = Img("Icon", eggButton.transform, iconArt);
            w.EggMaterialList.ListGroupRoot = Img("EggList", eggs, panelArt, 0, 220).gameObject;
            w.EggMaterialList.ListRoot = Build.Place("Content", w.EggMaterialList.ListGroupRoot.transform, 0, 0).transform;
            // The template is made under the egg group, not under the list's Content root.
            w.EggMaterialList.ListPrefab = EggItem(eggs, currentIcon, eggButton.transform.GetChild(0).GetComponent<Text>());

            // The icons that follow a block being dragged or turned (world objects).
            Transform icons = Build.Place("MouseIcons", t, 0, 0).transform;
            w.Mouse_Icons.Icon_Dragging = MouseIcon("Icon_Dragging", icons);
            w.Mouse_Icons.Icon_Rotating = MouseIcon("Icon_Rotating", icons);

            BuildHelp(w, t);
            BuildSetting(w, t);
            BuildResult(w, t);
            BuildTutorial(w, t);
            return go;
        }

        // The egg list's item, a closed template in the scene (its "current" icon and name are the egg button's):
        // AddListItem clones and opens it.
        static GameObject EggItem(Transform parent, Image currentIcon, Text currentName)
        {
            // The template sits at y 120 above the egg button, and its own label, child 0, becomes
            // the item's name text.
            GameObject go = Btn("EggItem", parent, 0, 120, null, typeof(DpListItem_StageEggMaterial));
            DpListItem_StageEggMaterial item = go.GetComponent<DpListItem_StageEggMaterial>();
            item.TypeName = go.transform.GetChild(0).GetComponent<Text>();
            item.Icon = Img("Icon", go.transform, iconArt);
            item.Icon_Current = currentIcon;
            item.TypeName_Current = currentName;
            // The extra true argument is stored with the persistent listener for OnClick_Item.
            go.GetComponent<Button>().onClick.AddPersistentListener(item, "OnClick_Item", true);
            return Off(go);
        }

        static GameObject MouseIcon(string name, Transform parent)
        {
            GameObject go = Build.Go(name, parent, typeof(SpriteRenderer), typeof(Animator));
            go.GetComponent<SpriteRenderer>().sprite = markArt;
            return Off(go);
        }

        // Help: a select page, the buttons' page and the objects' pages (previous/next).
        static void BuildHelp(DpWindow_MainGame w, Transform t)
        {
            GameObject root = Popup("Popup_Help", t);
            // The help root goes into a private field by name; the pages are public fields set
            // directly.
            SetPrivate(w.Popup_Help, "_root", root);
            Btn("Button_Close", root.transform, 400, 300, () => w.OnClick_Help(false));
            w.Popup_Help._page_Select = Build.Place("Page_Select", root.transform, 0, 0);
            Btn("Button_ButtonExplain", w.Popup_Help._page_Select.transform, 0, 60, w.OnClick_Help_ButtonExplain);
            Btn("Button_ObjectExplain", w.Popup_Help._page_Select.transform, 0, -60, w.OnClick_Help_ObjectExplain);
            w.Popup_Help._page_ButtonExplain = Off(Build.Place("Page_ButtonExplain", root.transform, 0, 0));
            Img("Explain", w.Popup_Help._page_ButtonExplain.transform, panelArt);
            Btn("Button_Back", w.Popup_Help._page_ButtonExplain.transform, -400, 300, w.ClearHelpPage);
            w.Popup_Help._page_ObjectExplain = Off(Build.Place("Page_ObjectExplain", root.transform, 0, 0));
            Transform objects = w.Popup_Help._page_ObjectExplain.transform;
            // Three object pages, all closed; Prev and Next step the page by -1 and +1, and
            // CurrentPage labels it.
            w.Popup_Help._ObjectExplainPages = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                w.Popup_Help._ObjectExplainPages[i] = Off(Img("Page_" + (i + 1), objects, panelArt).gameObject);
            }
            w.Popup_Help._currentPage = Label("CurrentPage", objects, "", 0, -250);
            // Both Back buttons call ClearHelpPage, one on the button page and one on the object
            // pages.
            Btn("Button_Prev", objects, -300, -250, () => w.OnClick_ChangePage(-1));
            Btn("Button_Next", objects, 300, -250, () => w.OnClick_ChangePage(1));
            Btn("Button_Back", objects, -400, 300, w.ClearHelpPage);
        }

        static void BuildSetting(DpWindow_MainGame w, Transform t)
        {
            GameObject root = Popup("Popup_Setting", t);
            SetPrivate(w.Popup_Setting, "_root", root);
            Btn("Button_Close", root.transform, 0, 120, w.OnClick_CloseSetting);
            // Retry passes true here, while the result popup's Retry passes false.
            Btn("Button_Retry", root.transform, 0, 0, () => w.OnClick_Retry(true));
            Btn("Button_Lobby", root.transform, 0, -120, w.OnClick_ToLobby);
        }

        // Result: clear or fail title, stars with their effects, score, time left; next level, retry, lobby.
        static void BuildResult(DpWindow_MainGame w, Transform t)
        {
            GameObject root = Popup("Popup_Result", t);
            SetPrivate(w.Popup_Result, "_root", root);
            Transform r = root.transform;
            w.Popup_Result.SuccessGroup = new[] { Label("Title_Clear", r, "Clear!", 0, 300).gameObject };
            w.Popup_Result.FailGroup = new[] { Label("Title_Fail", r, "Fail", 0, 300).gameObject };
            for (int i = 0; i < 3; i++)
            {
                // GradeImages and StarEffects are written by index 0 to 2, not created here, so
                // each has to hold at least three slots already. The stars sit 120 apart: x -120,
                // 0, 120 at y 180, each effect on its star.
                w.Popup_Result.GradeImages[i] = Img("Star_" + (i + 1), r, starArt, (i - 1) * 120, 180);
                w.Popup_Result.StarEffects[i] = Off(Img("StarEffect_" + (i + 1), r, markArt, (i - 1) * 120, 180).gameObject);
            }
            w.Popup_Result.ScoreText = Label("Score", r, "", 0, 60);
            w.Popup_Result.RemainTimeText = Label("RemainTime", r, "", 0, 0);
            w.Popup_Result.NextLevelButton = Btn("Button_Next", r, 250, -200, w.OnClickResult_NextLevel).GetComponent<Button>();
            Btn("Button_Retry", r, 0, -200, () => w.OnClick_Retry(false));
            Btn("Button_Lobby", r, -250, -200, w.OnClick_ToLobby);
        }

        // The tutorial: a blocker over the game (a click on it moves the dialog on), the marks of where to put the
        // first block (world points: its canvas follows the camera), the dialog box, portrait, text and arrow.
        static void BuildTutorial(DpWindow_MainGame w, Transform t)
        {
            // The tutorial root is placed at the window's centre and starts closed; the block
            // marks group, the blocker and the dialog arrow inside it start closed as well.
            GameObject root = Off(Build.Place("Popup_Tutorial", t, 0, 0));
            w.Popup_Tutorial.Root = root;
            Off(Img("BlockRaycast", root.transform, panelArt).gameObject);
            GameObject marks = Off(Build.Place("Tutorial_Block", root.transform, 0, 0));
            w.Popup_Tutorial.Tutorials = new[] { marks };
            // Each mark is set with its world position after Place set its local one: TargetPos at
            // TutorialTarget (-6.2, 0.5), Arrow 1.5 above at (-6.2, 2), Finger at (-5.7, -0.5).
            foreach ((string name, Vector3 offset) in new[] { ("TargetPos", Vector3.zero), ("Arrow", Vector3.up * 1.5f), ("Finger", new Vector3(0.5f, -1, 0)) })
            {
                Off(Img(name, marks.transform, markArt).gameObject).transform.position = TutorialTarget + offset;
            }
            w.Popup_Tutorial.Background = Img("DialogBox", root.transform, panelArt, 0, -360);
            w.Popup_Tutorial.Portrait = Img("Portrait", root.transform, markArt, -760, -360).gameObject;
            w.Popup_Tutorial.Dialog = Label("Dialog", root.transform, "", 0, -360);
            w.Popup_Tutorial.Arrow = Off(Img("DialogArrow", root.transform, markArt, 700, -430).gameObject);
            Btn("Button_Skip", root.transform, 860, 340, w.OnClick_QuitTutorial);
        }
    }
}
