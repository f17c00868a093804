// Does the engine's part for the game: its two scenes and its Resources, built as the editor
// would have saved them, with each script's public fields wired as in the inspector. Art is blank.
using System;
using System.Linq;
using AndroidInvoke;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Register pairs each scene name with a method that builds that scene's objects, and each
    /// Resources path with an asset or with a prefab made by a builder method. Program calls
    /// Register before it loads the boot scene.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Program loads this scene first with SceneManager.LoadScene, under the same string that
        /// Register gives Engine.AddScene.
        /// </summary>
        public const string BootScene = "YLZJLoadScence";
        public const string GameScene = "YLZJGameScence";
        /// <summary>
        /// Number of level prefabs, registered as Lv/Lv_1 to Lv/Lv_3. Const.maxLV counts what
        /// Resources.LoadAll finds under Lv, so changing this changes the level count the game
        /// sees.
        /// </summary>
        public const int Levels = 3;
        /// <summary>
        /// Score text prefab made in Register and handed to the UIPool spawn pool in Play, so
        /// Register has to run before the game scene is built.
        /// </summary>
        static GameObject txtScore;

        /// <summary>Registers the scenes and the Resources assets.</summary>
        public static void Register()
        {
            Engine.AddScene(BootScene, Boot);
            Engine.AddScene(GameScene, Play);
            // Player reads this controller back with Resources.Load under the same path.
            Engine.AddAsset("Animator/Player", new RuntimeAnimatorController { name = "Player" });
            // Paths start at Lv_1, matching the names Level gives its roots. The level number sets
            // the item count and how many guard routes there are.
            for (int i = 1; i <= Levels; i++) Asset("Lv/Lv_" + i, () => Level(i));
            // Six of each skin kind, indices 0 to 5, for the car, player and pack tabs; the pack
            // tab looks sprites and models up by index.
            for (int i = 0; i < 6; i++)
            {
                Asset("Player/Player_" + i, () => Player(i));
                // Cars are bare solids tagged Car with a 2 by 1 by 1 box collider.
                Asset("Car/Car_" + i, () => Solid("Car_" + i, "Car", new Vector3(2, 1, 1)));
                Asset("Pack/Pack_" + i, () => new GameObject("Pack_" + i));
                Asset("PlayerSkin/PlayerSkin_" + i, () => new GameObject("PlayerSkin_" + i));
                Engine.AddAsset("UI/YLZJ_Cars/car_" + i, new Sprite { name = "car_" + i });
                Engine.AddAsset("UI/YLZJ_Players/player_" + i, new Sprite { name = "player_" + i });
                Engine.AddAsset("UI/YLZJ_Packs/pack_" + i, new Sprite { name = "pack_" + i });
            }
            Asset("Enemy/Enemy", Enemy);
            Asset("TX/yan", () => new GameObject("yan"));
            Asset("TX/tuowei", () => new GameObject("tuowei"));
            // Only car items are framed. The frame moves Icon from child 0 to child 1, which
            // matters to code that finds the icon by child position, as the pack tab does with
            // GetChild(0).
            Asset("UI/CarItem", () => SkinItem<CarItemCol>("CarItem", true));
            Asset("UI/PlayerSkinItem", () => SkinItem<PlayerItemCol>("PlayerSkinItem", false));
            Asset("UI/PackItem", () => SkinItem<PackItemCol>("PackItem", false));
            Engine.AddAsset("UI/skin_Choose", new Sprite { name = "skin_Choose" });
            Engine.AddAsset("UI/skin_NoChoose", new Sprite { name = "skin_NoChoose" });
            // Material with the built-in Unlit/Color shader, found by name with Shader.Find.
            Engine.AddAsset("LXMat", new Material(Shader.Find("Unlit/Color")) { name = "LXMat" });
            txtScore = Engine.Prefab(() =>
            {
                var go = UI("txtScore", null);
                go.AddComponent<Text>();
                go.AddComponent<YLZJ_TxtScoreCol>();
                return go;
            });
        }

        /// <summary>
        /// Wraps a builder with Engine.Prefab and files the result under the Resources path, so
        /// code that loads that path gets this prefab.
        /// </summary>
        static void Asset(string path, Func<GameObject> build) => Engine.AddAsset(path, Engine.Prefab(build));

        #region parts
        /// <summary>
        /// Makes an object under parent, or at the scene root when parent is null. With
        /// worldPositionStays false, position is local to the parent. Activation is set last, so an
        /// object asked for as inactive starts hidden, as the preview stages do.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, Vector3 position = default, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Like Obj, but created with a RectTransform, so the transform can be cast to
        /// RectTransform, as FailPanel's adBox is. The position is left at its default.
        /// </summary>
        public static GameObject UI(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Makes a UI child of parent and returns the component added to it, so callers can pass
        /// that component on as the parent of the next child.
        /// </summary>
        static T UI<T>(string name, Component parent, bool active = true) where T : Component => UI(name, parent.transform, active).AddComponent<T>();
        static Text Label(string name, Component parent) => UI<Text>(name, parent);

        /// <summary>
        /// A button object with an Image beside the Button. This overload adds no children.
        /// </summary>
        static Button Btn(string name, Component parent, bool active = true)
        {
            var b = UI<Button>(name, parent, active);
            b.gameObject.AddComponent<Image>();
            return b;
        }

        /// <summary>A button with children: an icon and a price text, or the on and off icons.</summary>
        static Button Btn(string name, Component parent, string child0, string child1)
        {
            var b = Btn(name, parent);
            UI<Image>(child0, b);
            if (child1 == "price") Label(child1, b);
            else UI<Image>(child1, b);
            return b;
        }

        /// <summary>
        /// A tagged object with a box collider of the given size and an empty mesh filter and
        /// renderer.
        /// </summary>
        public static GameObject Solid(string name, string tag, Vector3 size)
        {
            var go = new GameObject(name) { tag = tag };
            go.AddComponent<BoxCollider>().size = size;
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        /// <summary>
        /// The tag is set after creation. Tagging one camera MainCamera is what Camera.main looks
        /// for, and FingerTouch uses Camera.main.
        /// </summary>
        public static Camera Cam(string name, Vector3 position, string tag = "Untagged")
        {
            var cam = Obj(name, null, position).AddComponent<Camera>();
            cam.tag = tag;
            return cam;
        }
        #endregion

        #region resources
        /// <summary>Absorbables of each type ahead of the cart, a red packet, guard routes and two walls.</summary>
        static GameObject Level(int n)
        {
            var lv = new GameObject("Lv_" + n);
            lv.AddComponent<YLZJ_LVCol>();
            var items = Obj("Absorbables", lv.transform);
            // Level n gets 6 + 2n absorbables: 8 for level 1 and 12 for level 3. They alternate
            // between x -0.5 and x 0.5 and step one unit further on z, starting at 4.
            for (int i = 0; i < 6 + 2 * n; i++)
            {
                var item = Obj("Item_" + i, items.transform, new Vector3(i % 2 == 0 ? -0.5f : 0.5f, 0.5f, 4 + i));
                item.tag = "Absorbable";
                item.AddComponent<MeshFilter>();
                item.AddComponent<MeshRenderer>();
                var a = item.AddComponent<YLZJ_AbsorbableCol>();
                // Type and score cycle with i % 3: YiBan scores 1, TeShu_1 scores 2 and TeShu_2
                // scores 5. For example, item 4 is TeShu_1, worth 2.
                a.ab_Type = (Ab_Type)(i % 3);
                a.Score = new[] { 1, 2, 5 }[i % 3];
            }
            // The one red packet, a solid tagged HB, sits under the HB holder.
            var hb = Obj("HB", lv.transform);
            var packet = Solid("HB_0", "HB", Vector3.one);
            packet.transform.SetParent(hb.transform, false);
            packet.transform.localPosition = new Vector3(-3, 0.5f, 3);
            var routes = Obj("LuXians", lv.transform);
            // Levels 1 and 2 get one route and level 3 gets two. Route 0 runs at x 8 and route 1
            // at x -8, each with three points at z 4, 8 and 12.
            for (int r = 0; r < (n < 3 ? 1 : 2); r++)
            {
                var route = Obj("LuXian_" + r, routes.transform);
                for (int i = 0; i < 3; i++) Obj("Point_" + i, route.transform, new Vector3(r == 0 ? 8 : -8, 0, 4 + 4 * i));
                // The end points face out of the route: a guard there takes their heading, then half-turns.
                route.transform.GetChild(0).localRotation = Quaternion.Euler(0, 180, 0);
            }
            // Empty marker at the level origin.
            Obj("CarPos", lv.transform);
            // One wall of each WallType: one ahead at z 20, the other off to the side at x -6.
            Obj("WallX", lv.transform, new Vector3(0, 2, 20)).AddComponent<YLZJ_WallCol>().wallType = WallType.X;
            Obj("WallZ", lv.transform, new Vector3(-6, 2, 10)).AddComponent<YLZJ_WallCol>().wallType = WallType.Z;
            return lv;
        }

        /// <summary>The player, with its joystick wired to OnMonveStart and OnMonveEnd.</summary>
        static GameObject Player(int n)
        {
            // The box is 1.6 tall with its center raised 0.8, so it spans y 0 to 1.6 from the
            // player's feet. As a trigger it reports overlaps without blocking.
            var p = Solid("Player_" + n, "Player", new Vector3(0.8f, 1.6f, 0.8f));
            p.GetComponent<BoxCollider>().center = new Vector3(0, 0.8f, 0);
            p.GetComponent<BoxCollider>().isTrigger = true;
            var pc = p.AddComponent<YLZJ_PlayerCol>();
            pc.playerAnimator = p.AddComponent<Animator>();
            // Loaded inside the builder from the asset Register adds under Animator/Player.
            pc.playerAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animator/Player");
            // A second animator sits on a child just behind the player, at z -0.6. PackPos is
            // placed above it at y 1.
            pc.xiangZiAnimator = Obj("XiangZi", p.transform, new Vector3(0, 0, -0.6f)).AddComponent<Animator>();
            pc.packPos = Obj("PackPos", p.transform, new Vector3(0, 1, -0.4f)).transform;
            // The joystick moves the player's own transform.
            var joy = p.AddComponent<ETCJoystick>();
            joy.directTransform = p.transform;
            // Listeners are bound by method name, as an inspector saves them, so these strings
            // must keep naming YLZJ_PlayerCol's methods exactly as spelled here.
            joy.onMoveStart.AddPersistentListener(pc, "OnMonveStart");
            joy.onMoveEnd.AddPersistentListener(pc, "OnMonveEnd");
            pc._etcJoystick = joy;
            return p;
        }

        /// <summary>A guard: alert icon, model and the spot light as child 2.</summary>
        static GameObject Enemy()
        {
            // Same box size and trigger setting as the player, but untagged.
            var e = Solid("Enemy", "Untagged", new Vector3(0.8f, 1.6f, 0.8f));
            e.GetComponent<BoxCollider>().isTrigger = true;
            e.AddComponent<Animator>();
            var ec = e.AddComponent<YLZJ_EnemyCol>();
            // The alert icon starts hidden, 2.5 above the guard.
            ec.ImgTanHao = Obj("ImgTanHao", e.transform, new Vector3(0, 2.5f, 0), false);
            Obj("Model", e.transform);
            ec.light = Obj("Light", e.transform, new Vector3(0, 1, 0)).AddComponent<Light>();
            return e;
        }

        /// <summary>A skin shop item: icon, lock and timer (icon, text); car items have a frame first.</summary>
        static GameObject SkinItem<T>(string name, bool framed) where T : Component
        {
            // Children in order: the optional Frame, Icon, Lock, then the hidden JiShi timer
            // holding Clock and txtJiShi. The item script T is added last, after all children
            // exist.
            var item = UI(name, null);
            item.AddComponent<Image>();
            item.AddComponent<Button>();
            if (framed) UI<Image>("Frame", item.transform);
            UI<Image>("Icon", item.transform);
            UI<Image>("Lock", item.transform);
            var timer = UI<Image>("JiShi", item.transform, false);
            UI<Image>("Clock", timer);
            Label("txtJiShi", timer);
            item.AddComponent<T>();
            return item;
        }
        #endregion

        #region scenes
        /// <summary>The loader with its slider and text, and the Android bridge.</summary>
        static void Boot()
        {
            // The canvas and the loader are separate root objects. The slider and text go under
            // the canvas and are wired to the loader, and AndroidManager gets its own root object.
            var canvas = UI("Canvas", null);
            var loader = Obj("GameLoder").AddComponent<YLZJ_GameLoder>();
            loader._proSlider = UI<Slider>("Slider", canvas.transform);
            loader.txtLoad = Label("txtLoad", canvas.transform);
            Obj("AndroidManager").AddComponent<AndroidManager>();
        }

        /// <summary>A 3D preview stage: camera, light and the model's place as child 2.</summary>
        static GameObject Show(string name, float x)
        {
            // Stages sit at y -50 and x 100, 110 or 120, away from the level and from each other,
            // and start hidden; the skin tabs show one at a time. Pos is child 2, which the tabs
            // read with GetChild(2) as the place for the model.
            var show = Obj(name, null, new Vector3(x, -50, 0), false);
            Obj("Camera", show.transform, new Vector3(0, 1, -3)).AddComponent<Camera>();
            Obj("Light", show.transform).AddComponent<Light>();
            Obj("Pos", show.transform);
            return show;
        }

        /// <summary>
        /// Builds the game scene: cameras, the audio and game managers, the three preview stages,
        /// then one canvas holding every panel. Of the canvas's direct children, only MainPanel and
        /// UIPool start active. Panels are linked to each other only after both ends exist.
        /// </summary>
        static void Play()
        {
            Cam("Main Camera", new Vector3(0, 10, -8), "MainCamera");
            var uiCamera = Cam("UICamera", new Vector3(0, 0, -100));
            var audio = Obj("AudioManager").AddComponent<AudioManager>();
            // 21 clips, indices 0 to 20, so YLZJ_EasySound.clickSound (20) is the last valid index
            // and passpanel (11) falls inside the range.
            audio.clips = Enumerable.Range(0, 21).Select(i => new AudioClip { name = "Sound_" + i }).ToArray();
            // GameCol gets the UI camera made just above.
            Obj("GameCol").AddComponent<YLZJ_GameCol>().UICamera = uiCamera;
            GameObject carShow = Show("CarShow", 100), packShow = Show("PackShow", 110), playerShow = Show("PlayerShow", 120);
            var canvas = UI("Canvas", null).transform;

            var main = UI<YLZJ_MainPanelCol>("MainPanel", canvas);
            main.txtCoin = Label("txtCoin", main);
            main.btnStart = Btn("btnStart", main);
            main.btnSkin = Btn("btnSkin", main);
            main.btnSet = Btn("btnSet", main);

            // Hidden at first; the main panel's start button shows it.
            var game = UI<YLZJ_GamePanelCol>("GamePanel", canvas, false);
            game.btnPause = Btn("btnPause", game);
            game.txtCoin = Label("txtCoin", game);
            game.txtLv = Label("txtLv", game);
            game.imgSld = UI<Image>("imgSld", game);
            game.ImgStars = UI("ImgStars", game.transform);
            // Three StarBg images under ImgStars, each holding a Star that starts hidden.
            for (int i = 0; i < 3; i++) UI<Image>("Star", UI<Image>("StarBg", game.ImgStars.transform), false);
            game.ImgTip = UI("ImgTip", game.transform);
            game.btnPlay = Btn("btnPlay", game.ImgTip.transform);
            game.imgJiaSu = UI("imgJiaSu", game.transform, false);
            game.btnJiaSuVideo = Btn("btnJiaSuVideo", game.imgJiaSu.transform);
            game.btnJiaSuClose = Btn("btnJiaSuClose", game.imgJiaSu.transform);
            // Stored as the GameObject, not as the CarDirectTipCol it carries.
            game.imgZhiShi = UI<CarDirectTipCol>("imgZhiShi", game, false).gameObject;

            var pause = UI<YLZJ_PausePanel>("PausePanel", canvas, false);
            pause.btnContinue = Btn("btnContinue", pause);
            pause.btnBack = Btn("btnBack", pause);
            pause.btnRePlay = Btn("btnRePlay", pause);
            // Each result panel is built first and then handed to the game panel as a GameObject.
            game.PausePanel = pause.gameObject;

            var pass = UI<YLZJ_PassPanel>("PassPanel", canvas, false);
            pass.txtCoin = Label("txtCoin", pass);
            pass.txtAddCoin = Label("txtAddCoin", pass);
            pass.txtSld = Label("txtSld", pass);
            pass.imgSld = UI<Image>("imgSld", pass);
            pass.star2 = UI("star2", pass.transform, false);
            pass.star3 = UI("star3", pass.transform, false);
            pass.btnBack = Btn("btnBack", pass);
            pass.btnSanBei = Btn("btnSanBei", pass);
            pass.btnNextLv = Btn("btnNextLv", pass);
            game.PassPanel = pass.gameObject;

            var unlock = UI<YLZJ_PassUnlcokPanelCol>("PassUnlockPanel", canvas, false);
            unlock.ImgPack = UI("ImgPack", unlock.transform);
            unlock.ImgCoin = UI("ImgCoin", unlock.transform);
            unlock.btnVideoGet = Btn("btnVideoGet", unlock);
            unlock.btnClose = Btn("btnClose", unlock);
            // The unlock and pass panels reference each other: the unlock panel gets the pass
            // script, and the pass panel gets the unlock object.
            unlock.m_passPanel = pass;
            pass.PassUnlockPanel = unlock.gameObject;

            var trial = UI<YLZJ_ShiYongSkinPanelCol>("ShiYongPanel", canvas, false);
            trial.txtCoin = Label("txtCoin", trial);
            trial.RawImgCar = UI("RawImgCar", trial.transform, false);
            trial.RawImgPack = UI("RawImgPack", trial.transform, false);
            trial.RawImgPlayer = UI("RawImgPlayer", trial.transform, false);
            trial.btnShiYong = Btn("btnShiYong", trial);
            trial.btnBack = Btn("btnBack", trial);
            trial.btnContinue = Btn("btnContinue", trial);
            (trial.CarShow, trial.PackShow, trial.PlayerShow, trial.m_passPanel) = (carShow, packShow, playerShow, pass);
            pass.ShiYongPanel = trial.gameObject;

            var fail = UI<YLZJ_FailPanel>("FailPanel", canvas, false);
            fail.txtCoin = Label("txtCoin", fail);
            fail.adBox = UI("adBox", fail.transform).transform;
            ((RectTransform)fail.adBox).sizeDelta = new Vector2(900, 600);
            fail.adBox.localPosition = new Vector3(0, -400, 0);
            fail.btnBack = Btn("btnBack", fail);
            fail.btnNext = Btn("btnNext", fail);
            fail.btnAgain = Btn("btnAgain", fail);
            game.FailPanel = fail.gameObject;

            var revive = UI<YLZJ_RevivePanel>("RevivePanel", canvas, false);
            revive.txtCoin = Label("txtCoin", revive);
            revive.txtJiShi = Label("txtJiShi", revive);
            revive.imgQuan = UI("imgQuan", revive.transform).transform;
            revive.btnRevive = Btn("btnRevive", revive);
            revive.btnNoRevive = Btn("btnNoRevive", revive);
            revive.btnClose = Btn("btnClose", revive);
            game.RevivePanel = revive.gameObject;

            var shop = UI<YLZJ_AllSkinPanelCol>("AllSkinPanel", canvas, false);
            shop.txtCoin = Label("txtCoin", shop);
            shop.btnClose = Btn("btnClose", shop);
            shop.btnCar = Btn("btnCar", shop);
            shop.btnPlayer = Btn("btnPlayer", shop);
            shop.btnPack = Btn("btnPack", shop);
            // The car tab starts active inside the hidden shop, while the player and pack tabs
            // start hidden, so the car tab is the one showing when the shop opens.
            var cars = UI<YLZJ_CarPanelCol>("CarPanel", shop);
            cars.CarGrids = UI("CarGrids", cars.transform).transform;
            // Child 2 of the stage is Pos, where the tab places the previewed model.
            cars.CarPos = carShow.transform.GetChild(2);
            // Icon and price children; the price Text is child 1.
            cars.btnBuyCar = Btn("btnBuyCar", cars, "icon", "price");
            cars.btnBuyCarVideo = Btn("btnBuyCarVideo", cars);
            (cars.CarShow, cars.PackShow, cars.PlayerShow) = (carShow, packShow, playerShow);
            var players = UI<YLZJ_PlayerPanelCol>("PlayerPanel", shop, false);
            players.PlayerSkinGrids = UI("PlayerSkinGrids", players.transform).transform;
            players.PlayerSkinPos = playerShow.transform.GetChild(2);
            players.btnBuyPlayerSkin = Btn("btnBuyPlayerSkin", players, "icon", "price");
            players.btnBuyPlayerSkinVideo = Btn("btnBuyPlayerSkinVideo", players);
            (players.CarShow, players.PackShow, players.PlayerShow) = (carShow, packShow, playerShow);
            var packs = UI<YLZJ_PackPanelCol>("PackPanel", shop, false);
            packs.PackGrids = UI("PackGrids", packs.transform).transform;
            packs.PackPos = packShow.transform.GetChild(2);
            packs.btnBuyPack = Btn("btnBuyPack", packs, "icon", "price");
            packs.btnBuyPackVideo = Btn("btnBuyPackVideo", packs);
            (packs.CarShow, packs.PackShow, packs.PlayerShow) = (carShow, packShow, playerShow);
            (shop.CarPanel, shop.PlayerPanel, shop.PackPanel) = (cars.gameObject, players.gameObject, packs.gameObject);
            main.AllSkinPanel = shop.gameObject;

            var set = UI<YLZJ_SetPanelCol>("SetPanel", canvas, false);
            set.btnClose = Btn("btnClose", set);
            set.btnYinLiang = Btn("btnYinLiang", set, "On", "Off");
            set.btnYinYue = Btn("btnYinYue", set, "On", "Off");
            set.btnShake = Btn("btnShake", set, "On", "Off");
            main.SetPanel = set.gameObject;

            var red = UI<RedPacketPanelCol>("RedPacketPanel", canvas, false);
            red.btnClose = Btn("btnClose", red);

            // The pool sits under the canvas, named UIPool, with the score text as its only listed
            // prefab.
            var pool = UI<SpawnPool>("UIPool", canvas);
            pool.poolName = "UIPool";
            pool.prefabs.Add(txtScore.transform);
        }
        #endregion
    }
}
