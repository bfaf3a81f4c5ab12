// The Main scene built in code, as the scene file would hold it: the GameManager object with the game's
// managers, a GameGlobal copy, the prefabs (MainScenePrefabs.cs), the player, the camera and the canvas
// with every screen, popup, HUD, wheel, cheats and settings panel. Objects are named after the fields that
// hold them, so `tap NAME` finds them. Inspector-wired events are added as listeners here.
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Example.B;

namespace Example
{
    public static partial class MainScene
    {
        /// <summary>
        /// Builds the whole Main scene in a fixed order. The managers come first, then the prefabs,
        /// then the player. After that come the camera and the canvas screens, which reference the
        /// player. The wheel and the cheats are built last. Later steps read locals made earlier
        /// (player, input, cam, canvasRt, pagePrefab), so moving a block above the one that creates
        /// what it uses leaves a null reference.
        /// </summary>
        public static void Build()
        {
            var gmGo = Go("GameManager");
            // The managers share the GameManager object and are wired through its fields
            // (SaveManager, Map, Shop, Coins, Vibration, Score), so other code reaches them
            // through gm.
            var gm = gmGo.Add<GameManager>();
            gm.SaveManager = gmGo.Add<SaveManager>();
            var map = gm.Map = gmGo.Add<MapManager>();
            var ad = gmGo.Add<AdaptiveDifficulty>();
            ad.PlacesNumber = 3;
            ad.IncreaseAveragePlace = 1.5f;
            ad.DecreaseAveragePlace = 3.5f;
            var shop = gm.Shop = gmGo.Add<ShopManager>();
            gm.Coins = gmGo.Add<CoinsManager>();
            gm.Coins.LevelUpReward = 100;
            gm.Vibration = gmGo.Add<VibrationManager>();
            var score = gm.Score = gmGo.Add<ScoreManager>();
            // Five place scores, falling from 100 to 10, plus a fixed 20 per knockout.
            score.PlacesScoreValue = new[] { 100, 60, 40, 20, 10 };
            score.KnockOutScoreValue = 20;
            // Three level-up steps built by Lvl, pairing IncludeRank 5, 10 and 100 with
            // LevelUpScore 100, 200 and 400.
            score.LevelUps = new[] { Lvl(5, 100), Lvl(10, 200), Lvl(100, 400) };
            gmGo.Add<NicknamesGenerator>();
            gmGo.Add<UIHelper>().ButtonDisabledAlphaContent = 0.5f;
            Go("GameGlobal").Add<GameGlobal>();

            // Runs before the bot and map lists, and before the first Fly call, which reads
            // flyCoinPrefab at call time.
            BuildPrefabs();
            // Three bot pools, normal, easy and hard, each entry taking two numbers after its
            // name.
            map.BotPrefabs = new[] { Bot("Bot", 1, 1), Bot("BotFast", 1.1f, 1) };
            map.BotPrefabsEasy = new[] { Bot("BotEasy", 0.8f, 0.7f) };
            map.BotPrefabsHard = new[] { Bot("BotHard", 1.2f, 1.3f) };
            // Five map entries with RankRequired 1, 1, 5, 30 and 1. The last one has a null
            // MapPrefab but still carries a bot count and a preview sprite.
            map.Maps = new[]
            {
                MapCfg(Map("SquareArena", 4, 11), 3, 1), MapCfg(Map("OctagonArena", 8, 10), 4, 1),
                MapCfg(Map("HexArena", 6, 11), 4, 5), MapCfg(Map("BigArena", 8, 13), 4, 30), MapCfg(null, 4, 1),
            };
            // Twelve character items and twelve club items. The first of each list is also the
            // default skin, so it is both sold and equipped from the start.
            var chars = new ShopItem[12];
            for (int i = 0; i < 12; i++) chars[i] = CharItem(i);
            var clubs = new ShopItem[12];
            for (int i = 0; i < 12; i++) clubs[i] = ClubItem(i);
            shop.CharacterSkins = chars;
            shop.CharacterSkinPrice = 100;
            shop.DefaultCharacterSkin = chars[0];
            shop.DefaultClubSkin = clubs[0];
            // Splits the twelve clubs into two collections of six: classic takes items 0 to 5 at
            // 150 each, and epic takes items 6 to 11 at 300 each.
            shop.ClubSkinsCollections = new[] { Clubs("classic", "Classic", 150, clubs, 0), Clubs("epic", "Epic", 300, clubs, 6) };
            // Built once here and handed to CustomizationScreen below as its page and paginator
            // prefabs.
            var pagePrefab = Page();
            var togglePrefab = PageToggle();

            // The player is also gm.CurrentPlayer. Host's Me() and its smash command use it only
            // while its Club is set.
            var player = gm.CurrentPlayer = Fighter("Player", null, 1, 1);
            // Kept in a local because its InputJoystick is assigned only once the HUD joystick
            // exists, further down.
            var input = player.Add<GameInput>();
            player.Input = input;

            // The follow camera sits at (0, 12, -10) pitched 50 degrees. Its zoomed transform sits
            // closer and lower, at (0, 5, -14) pitched 20 degrees.
            var camGo = Go("GameCamera", null, 0, 12, -10);
            camGo.transform.rotation = Quaternion.Euler(50, 0, 0);
            var cam = camGo.Add<Camera>();
            var gcam = gm.GameCamera = camGo.Add<GameCamera>();
            var zoomed = Go("CameraZoomed", null, 0, 5, -14).transform;
            zoomed.rotation = Quaternion.Euler(20, 0, 0);
            gcam.ZoomedTransform = zoomed;
            gcam.PlayerToFollow = player;
            gcam.ZoomOutDuration = 1;
            gcam.ZoomOutCurve = Ease();
            gcam.curve = Ease();
            gcam.GrowTime = 0.5f;

            var ct = MakeCanvas("Canvas");
            var gc = gm.UI = ct.Add<GameCanvas>();
            // Kept for PlayerDirections.ParentCanvas in the HUD block.
            var canvasRt = ct.Rt();

            // Title
            var ss = Scr("StartScreen", ct, true);
            var st = gc.StartScreen = ss.Add<StartScreen>();
            st.Levels = Rank("Levels", ss, 900);
            st.NameInput = Field("NameInput", ss, "", 0, 650);
            st.StartButton = Btn("StartButton", ss, "Start", 0, -600, 600, 180);
            st.MapsButton = Btn("MapsButton", ss, "Maps", -300, -850);
            st.CustomizationButton = Btn("CustomizationButton", ss, "Customization", 300, -850);
            // NewCustomsMark is placed at the origin because a UIFollow keeps it on the
            // CustomizationButton.
            st.NewMapsMark = Txt("NewMapsMark", ss, "NEW", -150, -790, 100, 50).gameObject;
            st.NewCustomsMark = Txt("NewCustomsMark", ss, "NEW", 0, 0, 100, 50).gameObject;
            st.NewCustomsMark.Add<UIFollow>().FollowTo = st.CustomizationButton.Rt();
            var nmu = st.NextMapUnlock = Ui("NextMapUnlock", ss, 200, 100, -300, -1000).Add<NextMapUnlock>();
            nmu.ShakeDuration = 2;
            nmu.ShakeStrength = 10;
            nmu.ShakeElasticity = 0.5f;
            nmu.ShakeVibrato = 10;
            nmu.ShakeScale = 1.1f;
            nmu.ShakeDelay = 1;
            // These two labels match the rank requirements 5 and 30 of the third and fourth maps.
            nmu.Level5 = Txt("Level5", nmu, "Rank 5").gameObject;
            nmu.Level30 = Txt("Level30", nmu, "Rank 30").gameObject;
            Coins("Coins", ss, 350, 1100);
            var sm = Ui("SettingsMenu", ss, 200, 200, -450, 1100).Add<SettingsComponent>();
            sm.SettingsButton = Btn("SettingsButton", sm, "Settings", 0, 0, 200, 100);
            // The settings panel starts hidden. Host.Find sees only objects active in hierarchy,
            // so `tap VibrationToggle` reports "no active" until SettingsButton opens the panel.
            sm.Settings = Img("Settings", sm, 700, 500, 350, -400).gameObject;
            sm.Settings.SetActive(false);
            Tog("VibrationToggle", sm.Settings, "No vibration", 0, 150).Add<SettingVibration>();
            // A Restore-type purchase button for the same product id that RemoveAdsButton sells.
            var restore = Btn("RestoreButton", sm.Settings, "Restore purchases").Add<IAPButton>();
            restore.productId = "remove_ads";
            restore.buttonType = IAPButton.ButtonType.Restore;
            restore.Add<RestorePurchasesButton>();
            var removeAds = Btn("RemoveAdsButton", ss, "Remove ads", -450, 950, 200, 100); // where every platform reaches it
            removeAds.Add<IAPButton>().productId = "remove_ads";
            removeAds.Add<DisableAdsButton>();
            var share = Btn("ShareButton", ss, "Share", 450, -1100, 200, 100).Add<ShareButton>();
            share.IosLink = "https://apps.apple.com/app/id1234567890";
            share.AndroidLink = "https://play.google.com/store/apps/details?id=com.example.arena";
            var store = Btn("StoreButton", ss, "More games", -450, -1100, 200, 100);
            // The listener is the method of a StoreProduct added to this same button.
            store.onClick.AddListener(store.Add<StoreProduct>().ShowBangIO);
            // GameGlobal.Instance is looked up at click time, after the GameGlobal object created
            // above exists.
            Btn("RateButton", ss, "Rate", -150, -1100, 200, 100).onClick.AddListener(() => GameGlobal.Instance.ShowRateApp());
            var link = Btn("PromoLinkButton", ss, "Offer", 150, -1100, 200, 100).Add<OnShowAndClick>();
            link.OnShowURL = "https://app.adjust.com/ios_show";
            link.OnClickURL = "https://app.adjust.com/ios_click";
            link.ANDROIDOnShowURL = "https://app.adjust.com/android_show";
            link.ANDROIDOnClickURL = "https://app.adjust.com/android_click";
            var promo = Ui("CrossPromo", ss, 300, 300, 400, 300).Add<CrossPromoComponent>();
            var gif = Img("PromoGif", promo, 300, 300);
            // The promo image starts disabled; the GifTexture added to it is stored as promo.gif.
            gif.enabled = false;
            promo.gif = gif.Add<GifTexture>();
            promo.button = Btn("PromoButton", promo, "Play", 0, -200, 300, 100);
            Tracked(promo.button);
            promo.AndroidMark = Txt("AndroidMark", promo, "Ad", 120, 120, 80, 50).gameObject;
            promo.targetAppleId = "1234567890";
            promo.targetGoogleId = "com.example.promo";

            // Maps
            var ms = Scr("MapsScreen", ct);
            var m = gc.MapsScreen = ms.Add<MapsScreen>();
            m.Levels = Rank("Levels", ms, 900);
            m.Preview = Img("Preview", ms, 800, 800, 0, 200);
            m.LockedGraphics = Txt("LockedGraphics", ms, "Locked", 0, 200).gameObject;
            m.SelectedGraphics = Txt("SelectedGraphics", ms, "Selected", 0, -300).gameObject;
            m.ComingSoonGraphics = Txt("ComingSoonGraphics", ms, "Coming soon", 0, 300).gameObject;
            var restriction = Ui("Restriction", ms, 600, 60, 0, -400);
            restriction.Add<ProgressBar>().Bar = Img("Bar", restriction, 600, 60).rectTransform;
            m.Restriction = restriction.Add<RestrictionComponent>();
            m.Restriction.LockedText = "Rank {0}";
            m.Restriction.LockedField = Txt("LockedField", restriction, "", 0, 80);
            m.PrevButton = Btn("PrevButton", ms, "<", -450, 200, 150, 150);
            m.NextButton = Btn("NextButton", ms, ">", 450, 200, 150, 150);
            m.SelectButton = Btn("SelectButton", ms, "Select", 0, -650);
            m.CloseButton = Btn("CloseButton", ms, "Close", 0, -900);
            m.RandomPreviewSprite = Spr();

            // Shop
            var cs = Scr("CustomizationScreen", ct);
            var c = gc.CustomizationScreen = cs.Add<CustomizationScreen>();
            c.AddCoinsValue = 100;
            c.AnimatedCoins = Coins("AnimatedCoins", cs, 350, 1100);
            c.BackButton = Btn("BackButton", cs, "Back", -400, 1100, 250, 120);
            c.CharactersButton = Btn("CharactersButton", cs, "Characters", -250, 850);
            c.ClubsButton = Btn("ClubsButton", cs, "Clubs", 250, 850);
            // This scroll snap is what Host's swipe command drives. Show prints it as "page X of
            // Y", and each child of its ContentTransform as "(page i)".
            c.Scroll = Ui("Scroll", cs, 1125, 1300, 0, 50).Add<HorizontalScrollSnap>();
            c.PagePrefab = pagePrefab;
            c.OverlapWidth = 50;
            c.PaginatorParent = Ui("Paginator", cs, 600, 50, 0, -650).Add<HorizontalLayoutGroup>();
            // The paginator object is both the scroll snap's Pagination and the parent that
            // pagination toggles are made under.
            c.Scroll.Pagination = c.PaginatorParent.gameObject;
            c.PaginationPrefab = togglePrefab;
            c.BuyButton = Btn("BuyButton", cs, "Unlock random", -250, -850, 450, 160);
            c.PriceText = Txt("PriceText", c.BuyButton, "", 0, -50, 200, 50);
            c.AddCoinsButton = Btn("AddCoinsButton", cs, "Free coins", 250, -850, 450, 160);
            c.AddCoinsButton.interactable = false; // turning on shows the tracked button
            Tracked(c.AddCoinsButton);
            c.AddCoinsText = Txt("AddCoinsText", c.AddCoinsButton, "", 0, -50, 200, 50);
            // Coins fly from the free-coins button to the AnimatedCoins counter.
            c.FlyFreeCoins = Fly("FlyFreeCoins", cs, 250, -850, c.AnimatedCoins.Rt());
            var rotator = Ui("PreviewRotator", cs, 500, 300, 0, -1050).Add<CustomizationRotator>();
            rotator.Target = player.RotationParent; // the model that wears the equipped skins

            // Countdown
            var ts = Scr("TutorialScreen", ct);
            var countdown = Ui("Countdown", ts, 400, 400).Add<StartCountdown>();
            countdown.Delay = 0.7f;
            countdown.FromScaleAnim = 1.5f;
            // The clips are appended in order, so the list runs 3, 2, 1, Go. Each clip starts
            // inactive.
            foreach (var s in new[] { "3", "2", "1", "Go" })
            {
                var clip = Txt(s, countdown, s).gameObject;
                clip.SetActive(false);
                countdown.clips.Add(clip);
            }
            (gc.TutorialScreen = ts.Add<TutorialScreen>()).Countdown = countdown;

            // HUD
            var hud = gc.GameHUD = Scr("GameHUD", ct);
            // The joystick area covers the lower screen, 1125 by 1200. Its clear Image still takes
            // pointer raycasts. Host's stick command presses at the center of the 300-wide
            // background and drags by half its width, so `stick Joystick 1 0` moves 150 pixels
            // right.
            var jsGo = Ui("Joystick", hud, 1125, 1200, 0, -600);
            jsGo.Add<Image>().color = Color.clear;
            var js = jsGo.Add<FloatingJoystick>();
            js.background = Img("Background", jsGo, 300, 300).rectTransform;
            js.handle = Img("Handle", js.background, 120, 120).rectTransform;
            input.InputJoystick = js;
            var pc = gc.PlayersCounter = Ui("PlayersCounter", hud, 400, 100, 0, 880).Add<PlayersCounter>();
            pc.AliveText = Txt("AliveText", pc, "", -100, 0, 150);
            pc.DeadText = Txt("DeadText", pc, "", 100, 0, 150);
            // The direction prefab is built under PlayerDirections itself and projects through the
            // game camera made above.
            var pd = gc.PlayerDirections = Ui("PlayerDirections", hud, 1125, 2436).Add<PlayerDirections>();
            pd.OpaqueDistance = 10;
            pd.TransparentDistance = 10;
            pd.CurrentPlayer = player;
            pd.ParentCanvas = canvasRt;
            pd.DirectionPrefab = Ui("Direction", pd, 80, 80).Add<PlayerOneDirection>();
            pd.DirectionPrefab.TargetCamera = cam;
            pd.DirectionPrefab.ArrowImage = Img("Arrow", pd.DirectionPrefab, 80, 80);

            // Beside the HUD, not in it: orbs still arriving after the match would start its coroutine on an inactive object.
            var ob = Ui("OrbsBar", ct, 800, 50, 0, 1000).Add<OrbsBar>();
            // Show prints the ScaleBar's x scale as "bar".
            ob.Target = player.OrbsCollector;
            ob.PositionBar = Img("PositionBar", ob, 800, 50);
            ob.ScaleBar = Img("ScaleBar", ob, 800, 50);

            // Revive
            var rs = Scr("ReviveScreen", ct);
            var rv = gc.ReviveScreen = rs.Add<ReviveScreen>();
            // The revive screen has a 5-second revive time and a 2-second skip time.
            rv.ReviveTime = 5;
            rv.SkipTime = 2;
            rv.ReviveTimer = Img("ReviveTimer", rs, 400, 400, 0, 300);
            rv.ReviveButton = Btn("ReviveButton", rs, "Revive", 0, -300);
            rv.SkipButton = Btn("SkipButton", rs, "No thanks", 0, -600);

            // Results
            var ws = Scr("WinScreen", ct);
            var win = gc.WinScreen = ws.Add<GameOverScreen>();
            win.PlaceText = Txt("PlaceText", ws, "", 0, 800);
            win.PlaceLine = Line("PlaceLine", ws, "Place {0}", 400);
            win.KnockOutsLine = Line("KnockOutsLine", ws, "Knockouts x{0}", 250);
            win.Rank = Rank("Rank", ws, -100);
            // Reaching a new rank on the results bar opens the level-up popup through GameCanvas.
            win.Rank.onLevelUp.AddListener(gc.ShowLevelUp);
            win.RankFly = Fly("RankFly", ws, 0, 300, win.Rank.Rt());
            win.ContinueButton = Btn("ContinueButton", ws, "Continue", 0, -800);

            // The popup starts inactive. It has its own ContinueButton, so while both are active
            // `tap ContinueButton` finds the results one first. `LevelUpPopup/ContinueButton`
            // selects the popup's button.
            var lu = Img("LevelUpPopup", ct, 900, 1000);
            var lp = gc.LevelUp = lu.Add<LevelUpPopup>();
            lp.RankText = Txt("RankText", lu, "", 0, 200);
            lp.RewardCoinsText = Txt("RewardCoinsText", lu, "", 0, 0);
            lp.ContinueButton = Btn("ContinueButton", lu, "Continue", 0, -300);
            lu.gameObject.SetActive(false);

            BuildWheel(gc, ct);

            var se = gc.ScreenEffects = Ui("ScreenEffects", ct, 1125, 600, 0, 500).Add<ScreenEffects>();
            se.KnockedOut = Effect("KnockedOut", se, "Knocked out!");
            se.Hit = Effect("Hit", se, "Hit!");
            se.Broken = Effect("Broken", se, "Smashed!");
            var grow = gc.GrowEffect = Ui("GrowEffect", ct, 400, 200, 0, 300).Add<SizeUpEffect>();
            grow.Duration = 1;
            grow.AlphaChange = 0.3f;
            grow.FloatingText = Img("FloatingText", grow, 400, 150);

            // Show prints this object's anchors because it carries PinToSafeArea. The cheats are
            // placed inside it.
            var safe = Ui("SafeArea", ct, 1125, 2436);
            safe.Add<PinToSafeArea>();
            BuildCheats(safe.transform);

            Go("Screenshot").Add<LordaDex.Screenshot.RotateScreenshot>();
        }

        /// <summary>
        /// Builds the prize wheel, which starts inactive. Its eight segments sit 300 units from the
        /// center at 45-degree steps, offset by half a segment. Segment 0 is at 22.5 degrees,
        /// giving x = 300·sin(22.5°) ≈ 114.8 and y = 300·cos(22.5°) ≈ 277.2, so angles run
        /// clockwise from the top.
        /// </summary>
        static void BuildWheel(GameCanvas gc, Transform ct)
        {
            var wh = Img("Wheel", ct, 1125, 2436);
            var w = gc.Wheel = wh.Add<WheelManager>();
            w.spins = 3;
            w.spinTime = 3;
            w.spinCurve = Ease();
            w.spinAgainNumber = 1;
            w.Rotating = Img("Rotating", wh, 900, 900).transform;
            // Prize i pays coins[i] and is bound to segment i. Reordering this array changes which
            // segment pays what.
            int[] coins = { 50, 100, 25, 200, 30, 500, 40, 150 };
            w.Prizes = new WheelManager.WheelPrize[coins.Length];
            for (int i = 0; i < coins.Length; i++)
            {
                float a = (i * 45 + 22.5f) * Mathf.Deg2Rad;
                var seg = Ui("Segment" + i, w.Rotating, 200, 100, 300 * Mathf.Sin(a), 300 * Mathf.Cos(a)).Add<WheelSegment>();
                seg.Coins = Txt("Coins", seg, "", 0, 0, 200);
                w.Prizes[i] = new WheelManager.WheelPrize { Coins = coins[i], Segment = seg };
            }
            w.CapIfPlayerHasCoinsValue = 1000;
            w.CapPrizeCoinsValue = 50;
            // These values match the layout above: 45 degrees per segment and 22.5 degrees to its
            // center.
            w.SegmentAngle = 45;
            w.SegmentFragmentAngle = 22.5f;
            w.SegmentFragmentUnsafeAngle = 2;
            w.ArrowMaxAngle = 30;
            w.ArrowGravityAngle = 2;
            w.Arrow = Img("Arrow", wh, 60, 120, 0, 500).transform;
            // SpinButton and SpinAgainButton share one position.
            w.SpinButton = Btn("SpinButton", wh, "Spin", 0, -700);
            w.SpinAgainButton = Btn("SpinAgainButton", wh, "Spin again", 0, -700);
            Tracked(w.SpinAgainButton);
            w.CancelSpinButton = Btn("CancelSpinButton", wh, "No thanks", 0, -950);
            // The wheel's own coin counter is created here only to serve as the fly target.
            w.PrizeFlyCoins = Fly("PrizeFlyCoins", wh, 0, 0, Coins("WheelCoins", wh, 350, 1100).Rt());
            wh.gameObject.SetActive(false);
        }

        /// <summary>
        /// Builds the cheats button and its panel, which starts hidden. The two input fields start
        /// with the text "1000" and "0.5"; Host's type command replaces that text with whatever
        /// follows the name.
        /// </summary>
        static void BuildCheats(Transform parent)
        {
            var ch = Ui("Cheats", parent, 300, 300, 450, -300).Add<Cheats>();
            ch.SwitchPanelButton = Btn("CheatsButton", ch, "Cheats", 0, 0, 200, 100);
            var p = ch.Panel = Img("CheatsPanel", ch, 700, 900, -300, -550).gameObject;
            var t = p.transform;
            ch.AddCoinsValue = Field("AddCoinsValue", t, "1000", 0, 350);
            ch.AddCoinsButton = Btn("AddCoinsButton", t, "Add coins", 0, 220);
            ch.ModGrowValue = Field("ModGrowValue", t, "0.5", 0, 80);
            ch.ModGrowButton = Btn("ModGrowButton", t, "Mod grow", 0, -50);
            ch.RepeatModToggle = Tog("RepeatModToggle", t, "Repeat mod", 0, -180);
            ch.AddLevelButton = Btn("AddLevelButton", t, "Add rank", 0, -300);
            ch.ShowWheelButton = Btn("ShowWheelButton", t, "Wheel", 0, -420);
            p.SetActive(false);
        }

        // ---- helpers ----

        static ScoreManager.LevelUpParams Lvl(int rank, int score)
        {
            return new ScoreManager.LevelUpParams { IncludeRank = rank, LevelUpScore = score };
        }

        static MapManager.MapConfig MapCfg(GameObject prefab, int bots, int rank)
        {
            // Each map config gets its own preview sprite from Spr().
            return new MapManager.MapConfig { MapPrefab = prefab, BotsNumber = bots, RankRequired = rank, PreviewSprite = Spr() };
        }

        static ShopManager.ClubSkinsCollection Clubs(string id, string title, int price, ShopItem[] all, int from)
        {
            // Copies six consecutive items starting at from. If from is more than all.Length - 6,
            // Array.Copy throws an ArgumentException, so with twelve items from can be at most 6.
            var items = new ShopItem[6];
            System.Array.Copy(all, from, items, 0, 6);
            return new ShopManager.ClubSkinsCollection { ID = id, Title = title, ItemPrice = price, ClubSkins = items };
        }

        /// <summary>A full-canvas screen, inactive unless asked (GameCanvas.SetState shows it).</summary>
        static GameObject Scr(string name, Transform ct, bool active = false)
        {
            // The screen has the canvas size, 1125 by 2436.
            var g = Ui(name, ct, 1125, 2436);
            g.SetActive(active);
            return g;
        }

        static void Tracked(Button b)
        {
            // ManualShow is turned on. The four show and click addresses are derived from the
            // button's name, so renaming a tracked button changes them.
            var t = b.Add<TrackedButton>();
            t.ManualShow = true;
            t.OnShowUrlIos = "https://app.adjust.com/show_ios_" + b.name;
            t.OnClickUrlIos = "https://app.adjust.com/click_ios_" + b.name;
            t.OnShowUrlAndroid = "https://app.adjust.com/show_android_" + b.name;
            t.OnClickUrlAndroid = "https://app.adjust.com/click_android_" + b.name;
        }

        /// <summary>A rank bar: RankComponent + ProgressBar (Bar over DiffBar) and the two level texts.</summary>
        static RankComponent Rank(string name, Object parent, float y)
        {
            var g = Ui(name, parent, 800, 60, 0, y);
            var bar = g.Add<ProgressBar>();
            // DiffBar is created before Bar, so Bar is the later sibling and draws on top.
            bar.DiffBar = Img("DiffBar", g, 800, 60).rectTransform;
            bar.Bar = Img("Bar", g, 800, 60).rectTransform;
            var r = g.Add<RankComponent>();
            // The level texts sit at x = ±480, outside the bar's ±400 edges.
            r.CurrentLevelText = Txt("CurrentLevelText", g, "", -480, 0, 120);
            r.NextLevelText = Txt("NextLevelText", g, "", 480, 0, 120);
            return r;
        }

        static CoinsComponent Coins(string name, Object parent, float x, float y)
        {
            var c = Img(name, parent, 300, 100, x, y).Add<CoinsComponent>();
            // The coin value text spans the full 300-unit width of the counter image.
            c.ValueText = Txt("ValueText", c, "", 0, 0, 300);
            return c;
        }

        static FlyAnimation Fly(string name, Object parent, float x, float y, RectTransform target)
        {
            // The items are whatever flyCoinPrefab holds when this runs. They fly toward target,
            // starting at speed 20 with acceleration 2 and 0.05 seconds between items.
            var f = Ui(name, parent, 10, 10, x, y).Add<FlyAnimation>();
            f.ItemPrefab = flyCoinPrefab;
            f.TargetTransform = target;
            f.StartSpeed = 20;
            f.Acceleration = 2;
            f.ItemsDelay = 0.05f;
            return f;
        }

        static StatsLineUI Line(string name, Object parent, string title, float y)
        {
            // The title text is a format string such as "Place {0}", as passed in by the WinScreen
            // calls.
            var l = Ui(name, parent, 900, 100, 0, y).Add<StatsLineUI>();
            l.TitleText = Txt("TitleText", l, title, -200, 0, 500);
            l.ValueText = Txt("ValueText", l, "", 300, 0, 300);
            return l;
        }

        static ScreenTextEffect Effect(string name, Object parent, string text)
        {
            // The effect text is shown for 1 second with a 0.2-second animation.
            var e = Txt(name, parent, text).Add<ScreenTextEffect>();
            e.ShowTime = 1;
            e.AnimTime = 0.2f;
            return e;
        }
    }
}
