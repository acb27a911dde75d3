/*
 * Registers factories that Resources.Load will call, then builds the shop root, the game manager
 * with its managers and three arenas, the camera rig and the UI root. Wiring goes by field name:
 * Fill and Many create a child named like a public field and store it there through reflection, so
 * child names must match the components' field names. Each root is activated only after all its
 * components and fields are set. The roots are activated in this order: game manager, shop, camera
 * rig, UI. Each root's Awake methods therefore run after the earlier roots have set their
 * singletons.
 */
using System;
using System.Linq;
using System.Reflection;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the Unity scene holds (game manager, camera rig, UI root) and registers the
/// placeholder prefabs. Each root is built inactive and wired, then activated, so Awake sees the
/// wired fields as after Unity's deserialization.
/// </summary>
public static class SceneBuilder
{
    public static void Build(bool timeMode)
    {
        // Factories are registered before any root is activated, so any resource loaded during
        // activation finds them.
        Prefabs();

        // The game manager, the shop stage and the arenas.
        GameObject shop = Go("ShopRoot", null, default, false);
        GameObject gm = Go("GameManager", null, default, false);
        AudioManager audio = gm.AddComponent<AudioManager>();
        // One AudioSource child per SoundIds value, in enum order and named after it, so
        // soundIds[i] and audioSources[i] belong together.
        audio.soundIds = (SoundIds[])Enum.GetValues(typeof(SoundIds));
        audio.audioSources = audio.soundIds.Select(s => W<AudioSource>(gm.transform, s.ToString())).ToArray();
        // Sources whose id name starts with "Bgm_" loop.
        foreach (AudioSource music in audio.audioSources.Where(a => a.name.StartsWith("Bgm_")))
        {
            music.loop = true;
        }
        gm.AddComponent<ModeStateManager>().defaultType = timeMode ? E_ModeStateType.Time : E_ModeStateType.Five;
        gm.AddComponent<StatusManager>();
        gm.AddComponent<FakeRankManager>();
        gm.AddComponent<FxManager>();
        // Builds three active arenas, Scene0 to Scene2, at the top level. Each holds BasketPlayer
        // and BasketEnemy Animator children at HelpUtil's default positions. The same array is
        // later shared with the shop scene menu.
        GameObject[] scenes = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject arena = Go("Scene" + i);
            W<Animator>(arena.transform, "BasketPlayer").transform.localPosition = HelpUtil.defPlayerPos;
            W<Animator>(arena.transform, "BasketEnemy").transform.localPosition = HelpUtil.defEnemyPos;
            return arena;
        }).ToArray();
        gm.AddComponent<BgManager>().scenes = scenes;
        gm.AddComponent<AnimationPos>();
        gm.AddComponent<TutorMananger>();
        GameManager game = gm.AddComponent<GameManager>();
        game.shopRoot = shop.transform;
        game.shadow = shop.AddComponent<CharacterShadowTest>();
        // On activation the managers' Awake sees scenes, shopRoot and shadow already set, and
        // GameManager.Awake picks up the sibling managers added above. The shop is still inactive
        // at that moment.
        gm.SetActive(true);
        shop.SetActive(true);

        // The camera rig: each view's named children (3RD offsets are added to the actor's position).
        GameObject cam = Go("GameCamera", null, default, false);
        // Each view gets a position child and a direction child at the given local points.
        // ShopCamera and ShopSceneCamera both use the names ShopPos and ShopDir, so these must be
        // looked up under their own view.
        foreach (var (view, pos, dir, p, d) in new[]
        {
            ("3RDCamera", "3RDPos", "3RDDir", new Vector3(0, 30, -40), new Vector3(0, 0, 20)),
            ("DunkCamera", "Pos0", "Dir0", Vector3.zero, Vector3.forward),
            ("ReadyCamera", "ReadyPos", "ReadyDir", new Vector3(5, 10, -332), new Vector3(5, 6, -360)),
            ("ShopCamera", "ShopPos", "ShopDir", new Vector3(0, 10, -332), new Vector3(0, 5, -360)),
            ("EndCamera", "EndPos", "EndDir", new Vector3(0, 40, -90), Vector3.zero),
            ("ShopSceneCamera", "ShopPos", "ShopDir", new Vector3(0, 13, 25), new Vector3(0, 13, 24)),
        })
        {
            Transform v = Go(view, cam.transform).transform;
            Go(pos, v, p);
            Go(dir, v, d);
        }
        // GameCamera.Awake finds this camera with GetComponentInChildren, which is why the rig
        // needs exactly this child.
        W<Camera>(cam.transform, "MainCamera").fieldOfView = 90;
        // GameCamera.Awake reads CameraBehaviour with GetComponent; both components exist before
        // the rig is activated.
        cam.AddComponent<GameCamera>();
        cam.AddComponent<CameraBehaviour>();
        cam.SetActive(true);

        // The UI root: menus (each with its Controller), the shop header, ChangeUI, settings, dialogs.
        GameObject ui = Go("UIRoot", null, default, false);
        ShellManager shell = ui.AddComponent<ShellManager>();
        // BallLight sits under the shop and BallLightScene at the top level, and both start
        // inactive.
        shell.ballLight = Go("BallLight", shop.transform, default, false);
        shell.ballLightScene = Go("BallLightScene", null, default, false);

        // Menu gives back the menu and, through c, its inactive Controller; each later Menu call
        // reuses c for the new menu.
        TopMenu top = Menu<TopMenu>(ui, out Transform c);
        // The money object sits at (-200, 600, 0) under the controller, and its "label" child
        // fills top.label.
        top.money = Go("money", c, new Vector3(-200, 600, 0)).transform;
        Fill<UILabel>(top, top.money, "label");
        // These names must equal TopMenu's public field names exactly, because Fill finds the
        // fields with GetField.
        Fill<UISprite>(top, c, "back", "settting");

        StartMenu start = Menu<StartMenu>(ui, out c);
        // Creates sprites star0 to star2.
        start.star = Many<UISprite>(c, "star", 3);
        // levelObj holds GameObjects, so the sprites' objects are stored.
        start.levelObj = Many<UISprite>(c, "levelObj", 3).Select(s => s.gameObject).ToArray();
        Fill<UILabel>(start, c, "labelInfo", "labelName", "labelAdTime");
        Fill<UISprite>(start, c, "redPoint", "rankLogo", "adWhite", "adGray", "handObj");
        Fill<Transform>(start, c, "fxObj");
        // TimerAds gets its own Button and Text children, wired into its own fields.
        TimerAds ads = W<TimerAds>(c, "TimerAds");
        Fill<Button>(ads, ads.transform, "GetCoins");
        Fill<Text>(ads, ads.transform, "timertxt");

        GameMenu play = Menu<GameMenu>(ui, out c);
        // These three must be filled first, because the next lines put children under them.
        Fill<Transform>(play, c, "fiveObj", "timeObj", "tutorObjNew");
        Fill<UILabel>(play, play.fiveObj.transform, "fiveLabelName");
        Fill<UISprite>(play, play.fiveObj.transform, "fiveSpriteIcon", "playerIcon");
        // Creates timeLabelName0 and timeLabelName1 (and likewise the scores) under timeObj.
        play.timeLabelName = Many<UILabel>(play.timeObj.transform, "timeLabelName", 2);
        play.timeLabelScore = Many<UILabel>(play.timeObj.transform, "timeLabelScore", 2);
        Fill<UILabel>(play, play.timeObj.transform, "timeLabelTime");
        Fill<UILabel>(play, play.tutorObjNew.transform, "tutorLabel");
        Fill<UISprite>(play, c, "handObj");
        ArrowItem arrow = W<ArrowItem>(c, "ArrowItem");
        Transform arrows = Go("arrows", arrow.transform).transform;
        Fill<UISprite>(arrow, arrows, "ballArrow");
        // Both tutor arrows start inactive inside the arrows container.
        arrow.tutorArrow = Go("tutorArrow", arrows, default, false);
        arrow.tutorBoundArrow = Go("tutorBoundArrow", arrows, default, false);
        Fill<UITexture>(arrow, arrow.tutorArrow.transform, "tutorTex0");
        Fill<UITexture>(arrow, arrow.tutorBoundArrow.transform, "tutorTex1");
        Fill<UILabel>(arrow, arrow.tutorBoundArrow.transform, "bundLabel0", "bundLabel1");
        // Every public Texture2D field of ArrowItem gets a 2×2 texture named after that field, so
        // none of them is null.
        foreach (FieldInfo f in typeof(ArrowItem).GetFields().Where(f => f.FieldType == typeof(Texture2D)))
        {
            f.SetValue(arrow, new Texture2D(2, 2) { name = f.Name });
        }

        Menu<ShopRoleMenu>(ui, out c).box = Go("box", c);
        Menu<ShopBallMenu>(ui, out c).box = Go("box", c);
        ShopSceneMenu sceneMenu = Menu<ShopSceneMenu>(ui, out c);
        sceneMenu.box = Go("box", c);
        // The shop scene menu gets the same three arena objects that BgManager holds.
        sceneMenu.sceneList = scenes.ToList();

        // ShopHeader is built by hand with its own Controller instead of through Menu.
        ShopHeader header = Go("ShopHeader", ui.transform).AddComponent<ShopHeader>();
        header.mainController = Controller(header.transform);
        shopManager tabs = W<shopManager>(header.mainController.transform, "shopManager");
        // The tab objects are used as GameObjects below, and Fill stores the collider's object
        // when the field is a GameObject.
        Fill<BoxCollider>(tabs, tabs.transform, "player", "boll", "SceneBg");
        GameObject[] tab = { tabs.player, tabs.boll, tabs.SceneBg };
        // Tab i gets child i: TabForeground0 goes under player, TabForeground1 under boll,
        // TabForeground2 under SceneBg; redPoint and TabInactiveState follow the same pattern.
        header.TabForegrounds = tab.Select((t, i) => W<UISprite>(t.transform, "TabForeground" + i).gameObject).ToArray();
        header.TabInactiveStates = tab.Select((t, i) => W<UISprite>(t.transform, "TabInactiveState" + i).gameObject).ToArray();
        header.redPoint = tab.Select((t, i) => W<UISprite>(t.transform, "redPoint" + i).gameObject).ToArray();

        GameObject change = Go("ChangeUI", ui.transform, default, false);
        shell.changeUI = change.AddComponent<ChangeUI>();
        // bg01Tween slides from y = 1280 to 0 and bg02Tween from -1280 to 0, both in 0.3 s in
        // group 0. Set writes ChangeUI's possibly private field of the same name.
        foreach (var (field, y) in new[] { ("bg01Tween", 1280f), ("bg02Tween", -1280f) })
        {
            TweenPosition t = Tween(Go(field, change.transform), 0, new Vector3(0, y, 0), Vector3.zero, 0.3f);
            W<UISprite>(t.transform, field + "Sprite");
            Set(shell.changeUI, field, t);
        }

        // The panel is built active and then turned off, so it stays hidden when UIRoot is
        // activated; the top menu keeps a reference to it.
        DialogSetting setting = W<DialogSetting>(ui.transform, "setPanel");
        setting.gameObject.SetActive(false);
        Fill<UISprite>(setting, setting.transform, "sound0", "sound1", "vibrate0", "vibrate1");
        top.setPanel = setting.gameObject;

        // An empty, active container is stored as the shell's dialogRoot.
        shell.dialogRoot = Go("Dialogs", ui.transform).transform;
        // The UI root is activated last, after the game manager and the camera rig, so
        // GameManager.Instance and GameCamera.Instance have already been set.
        ui.SetActive(true);
    }

    /// <summary>The prefabs that Resources.Load finds; other paths stay blank placeholders.</summary>
    static void Prefabs()
    {
        // Registers under "UI/Dialog/DialogInfo"; every load makes a new object and runs this
        // wiring on its fresh component.
        Reg<DialogInfo>("UI/Dialog/", d =>
        {
            Fill<UILabel>(d, d.transform, "labelNum", "labelLevel");
            Fill<UISprite>(d, d.transform, "rankLogo");
            Fill<Transform>(d, d.transform, "fxObj");
            // Probes ranks 1, 4, 7 and so on until GetRank returns null. If ranks 1, 4 and 7 exist
            // but 10 does not, tiers is 3 and tex0 to tex2 are made.
            int tiers = 0;
            while (CsvUtils.GetRank(tiers * 3 + 1) != null)
            {
                tiers++;
            }
            d.texArry = Many<Transform>(d.transform, "tex", tiers);
        });
        // labelInfo sits under a "fly" child that carries a 1.5 s group-0 tween from zero to zero.
        Reg<DialogGetMoney>("UI/Dialog/", d => Fill<UILabel>(d, Tween(Go("fly", d.transform), 0, Vector3.zero, Vector3.zero, 1.5f).transform, "labelInfo"));
        // Has no fields to wire; it is registered only so that loading it succeeds.
        Reg<DialogQuery>("UI/Dialog/", d => { });
        // The scroll child carries a UIPanel and a UIScrollView, and wrapContent goes under it.
        Reg<DialogRank>("UI/Dialog/", d =>
        {
            GameObject scroll = Go("scroll", d.transform);
            scroll.AddComponent<UIPanel>();
            scroll.AddComponent<UIScrollView>();
            Fill<UIWrapContent>(d, scroll.transform, "wrapContent");
        });
        Reg<DialogPurchase>("UI/Dialog/", d => Fill<Transform>(d, d.transform, "root"));
        Reg<DialogScore>("UI/Dialog/", d =>
        {
            // retryObj must be filled before spriteRematch, which is created under it.
            Fill<Transform>(d, d.transform, "retryObj");
            Fill<UISprite>(d, d.retryObj.transform, "spriteRematch");
            Fill<UISprite>(d, d.transform, "whiteObj", "grayObj");
            Fill<UILabel>(d, d.transform, "labelName0", "labelScore0", "labelName1", "labelScore1");
        });
        Reg<DialogScoreInGame>("UI/Dialog/", d => Fill<UILabel>(d, d.transform, "labelName0", "labelScore0", "labelName1", "labelScore1"));
        Reg<DialogFiveGame>("UI/Dialog/", d =>
        {
            d.point = Many<UISprite>(d.transform, "point", 5);
            Fill<UISprite>(d, d.transform, "thumb", "spriteProgress", "spriteProgressRed", "buttonContinue");
            Fill<Transform>(d, d.transform, "retryObj", "fxObj");
            Fill<UITexture>(d, d.retryObj.transform, "texRematch");
        });
        Reg<DialogResult>("UI/Dialog/", d => Fill<UILabel>(d, d.transform, "labelResult"));
        Reg<ShopItem>("UI/Item/", d => Fill<UISprite>(d, d.transform, "useObj", "usedObj"));
        Reg<RankItem>("UI/Item/", d =>
        {
            Fill<UILabel>(d, d.transform, "labelRank", "labelName", "labelScore");
            Fill<UISprite>(d, d.transform, "gapObj");
        });
        Reg<PurchaseItem>("UI/Item/", d => Fill<UILabel>(d, d.transform, "labelMoney", "labelPrice"));
        // Registers one factory per role id, under the path given by the role's resource. The
        // actor has a sphere collider of radius 3 centred at y = 3 and an Animator "Model" child.
        // Under Model are "Bip001 Head" at y = 9 and "Bip001 R Hand" at (2, 6, 1), which
        // Actor.Awake looks up by name.
        foreach (int id in CsvUtils.GetInventoryKey(E_InventoryType.Role))
        {
            Resources.Register("Actor/" + CsvUtils.GetRole(id).resource, () =>
            {
                GameObject actor = new GameObject("Actor");
                SphereCollider body = actor.AddComponent<SphereCollider>();
                body.radius = 3;
                body.center = new Vector3(0, 3, 0);
                Transform model = W<Animator>(actor.transform, "Model").transform;
                Go("Bip001 Head", model, new Vector3(0, 9, 0));
                Go("Bip001 R Hand", model, new Vector3(2, 6, 1));
                return actor;
            });
        }
        foreach (int id in CsvUtils.GetInventoryKey(E_InventoryType.Ball))
        {
            // Each ball has a Rigidbody, a sphere collider of radius 1.5 and a MeshRenderer child
            // named "Mesh".
            Resources.Register("Ball/" + CsvUtils.GetBall(id).resource, () =>
            {
                GameObject ball = new GameObject("Ball");
                ball.AddComponent<Rigidbody>();
                ball.AddComponent<SphereCollider>().radius = 1.5f;
                W<MeshRenderer>(ball.transform, "Mesh");
                return ball;
            });
        }
    }

    static GameObject Go(string name, Transform parent = null, Vector3 pos = default, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so pos is relative to the parent, or to the
        // world when parent is null.
        go.transform.parent = parent;
        go.transform.localPosition = pos;
        go.SetActive(active);
        return go;
    }

    /// <summary>A child widget (or any component) on a new child named like the field it fills.</summary>
    static T W<T>(Transform parent, string name) where T : Component
    {
        GameObject go = Go(name, parent);
        // An existing component is reused, so W<Transform> returns the object's own Transform
        // instead of adding another.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>For each named field of o, a child widget named like it (a GameObject field takes its object).</summary>
    static void Fill<T>(Component o, Transform parent, params string[] fields) where T : Component
    {
        foreach (string name in fields)
        {
            T w = W<T>(parent, name);
            // GetField with no flags finds only public fields, so each name must be a public field
            // of o's type.
            FieldInfo f = o.GetType().GetField(name);
            // A GameObject field gets the widget's object and any other field gets the component,
            // so Fill<UISprite> into a GameObject field stores the sprite's object.
            f.SetValue(o, f.FieldType == typeof(GameObject) ? w.gameObject : w);
        }
    }

    static T[] Many<T>(Transform parent, string name, int n) where T : Component
    {
        // Names the children name0 to name(n-1); when n is 0 the array is empty.
        return Enumerable.Range(0, n).Select(i => W<T>(parent, name + i)).ToArray();
    }

    /// <summary>A private serialized field, as the scene file sets it.</summary>
    static void Set(object target, string field, object value)
    {
        // Looks up public and non-public instance fields alike.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static void Reg<T>(string folder, Action<T> wire) where T : Component
    {
        // The key is the folder plus the type name, such as "UI/Item/ShopItem"; each call builds a
        // new object with a new component and wires it.
        Resources.Register(folder + typeof(T).Name, () =>
        {
            GameObject go = new GameObject(typeof(T).Name);
            wire(go.AddComponent<T>());
            return go;
        });
    }

    static TweenPosition Tween(GameObject go, int group, Vector3 from, Vector3 to, float duration)
    {
        TweenPosition t = go.AddComponent<TweenPosition>();
        t.tweenGroup = group;
        t.style = UITweener.Style.Once;
        t.duration = duration;
        t.from = from;
        t.to = to;
        return t;
    }

    /// <summary>The menu's inactive "Controller" with its bring-in (group 2) and dismiss (group 1) tweens.</summary>
    static ControlStateController Controller(Transform menu)
    {
        GameObject c = Go("Controller", menu, default, false);
        // Group 2 moves from y = -1280 up to 0 and group 1 moves from 0 down to -1280, each in
        // 0.25 s.
        Tween(c, 2, new Vector3(0, -1280, 0), Vector3.zero, 0.25f);
        Tween(c, 1, Vector3.zero, new Vector3(0, -1280, 0), 0.25f);
        return c.AddComponent<ControlStateController>();
    }

    static T Menu<T>(GameObject ui, out Transform controller) where T : ShellMenu
    {
        // The menu object is active and named after its type, while its Controller starts
        // inactive.
        T menu = Go(typeof(T).Name, ui.transform).AddComponent<T>();
        menu.mainController = Controller(menu.transform);
        controller = menu.mainController.transform;
        return menu;
    }
}
