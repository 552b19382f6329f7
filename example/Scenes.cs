/*
 * Builds every object of the game's two scenes in code: Register declares the Minimap layer,
 * builds the shared blood, spell and resurrection prefabs and the transition resource, then hands
 * each scene builder to Host.RegisterScene under its GameManager name. A builder creates objects
 * with Make and attaches components with Add, which sets each serialized field by name through
 * Host.Set. MainScene calls Managers first, which returns the camera, fade image and game canvas
 * that Play and the cinematics wire into their own fields. The cinematics and tasks are chained
 * only by references: each task names the cinematic it leads to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes, prefabs and resources from its own components, setting their
/// serialized fields as the Unity inspector would. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Built once in Register and read by Unit, Play and Spell, so a scene builder run before
    /// Register would wire null prefabs into its units and popups.
    /// </summary>
    private static GameObject blood, spell, resurrection;

    /// <summary>
    /// The layer is declared first so that NameToLayer("Minimap") in Play finds it, and the prefabs
    /// are built before the scenes are registered because the scene builders read the static fields
    /// above.
    /// </summary>
    public static void Register()
    {
        Host.DeclareLayer("Minimap", 8);
        blood = Blood();
        spell = Spell();
        resurrection = Resurrection();
        Host.RegisterResource("UIPopupTransition", Transition());
        // These are the same GameManager constants that Program.Start passes to
        // SceneManager.LoadSceneAsync.
        Host.RegisterScene(GameManager.SCENE_MENU, MenuScene);
        Host.RegisterScene(GameManager.SCENE_MAIN, MainScene);
    }

    #region Menu----------------------------------------------------

    /// <summary>
    /// The camera sits at (0, 6, -14) and looks at the Center object, which CFX_Demo_RotateCamera
    /// also takes as its rotation centre; the EventSystem lets the canvas buttons take pointer
    /// input.
    /// </summary>
    private static void MenuScene()
    {
        GameObject center = Make("Center", null, Vector3.zero);
        GameObject camera = Make("Main Camera", null, new Vector3(0, 6, -14));
        // The MainCamera tag is what Camera.main looks for.
        camera.tag = "MainCamera";
        camera.transform.LookAt(center.transform);
        camera.AddComponent<Camera>();
        camera.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = center.transform;
        Make("EventSystem", null, Vector3.zero).AddComponent<EventSystem>();

        Transform canvas = Make("Canvas", null, Vector3.zero).transform;
        // The Flag image is made with no parent and is moved under the Language button by Button's
        // children argument, before that button's label; the sprite list keeps the order Russian,
        // English.
        Add<UIMenu>(Make("Menu", canvas, Vector3.zero),
            ("pointerButtonPlay", Button("Play", canvas, 960, 600)),
            ("pointerButtonQuit", Button("Quit", canvas, 960, 480)),
            ("pointerButtonLanguage", Button("Language", canvas, 1800, 1000, Image("Flag", null))),
            ("pointerSprites", new List<Sprite> { Sprite("FlagRussian"), Sprite("FlagEnglish") }));
    }

    /// <summary>
    /// The loading overlay that Resources.Load("UIPopupTransition") returns.
    /// </summary>
    private static GameObject Transition()
    {
        GameObject root = Host.Prefab("UIPopupTransition");
        // The overlay starts fully transparent.
        root.AddComponent<CanvasGroup>().alpha = 0f;
        Add<UIPopupTransition>(root, ("pointerTextLoading", Label("LoadingText", root.transform)));
        return root;
    }

    #endregion-----------------------------------------------------

    #region Main----------------------------------------------------

    /// <summary>
    /// The story runs north (+z): the hero's camp, the key keeper, the obelisk, the cemetery behind
    /// its gate, the ogre, the village.
    /// </summary>
    private static void MainScene()
    {
        // Managers must run before Play and before the cinematics, because they take the fade
        // image, the game canvas and the camera from the returned Scene.
        Scene scene = Managers();
        Play(scene);

        // The campfire and cart are not used again here; only the opening cinematic holds them, as
        // pointerSwitcherObjects.
        GameObject camp1 = Make("Campfire", null, new Vector3(-2, 0, 1)), camp2 = Make("Cart", null, new Vector3(2, 0, -1));
        Unit hero = Unit(Make("Peasant", null, Vector3.zero), UnitBelong.Hero, TypeStats.PeasantObscure);
        // The opening shot stands at (5, 3, -4) aiming at the hero at the origin, and its clip is
        // 60 seconds long.
        Add<CinematicBegining>(Make("Opening", null, Vector3.zero),
            ("pointerCamera", Shot("OpeningShot", new Vector3(5, 3, -4), Vector3.zero)),
            ("pointerStartFade", scene.fade),
            ("pointerAudioPart1", Clip("Part1", 60)),
            ("pointerSwitcherObjects", new List<GameObject> { camp1, camp2 }));
        // One shadow object serves all three later cinematics as pointerObscure; each gets its own
        // shadow and hero points beside its scene.
        GameObject shadow = Make("Shadow", null, new Vector3(2, 0, 2));
        shadow.SetActive(false);

        // The keeper is the only enemy built active at the start; the guards and the ogre begin
        // inactive.
        Unit keeper = Unit(Make("Keeper", null, new Vector3(0, 0, 12)), UnitBelong.Enemy, TypeStats.Keeper);
        GameObject obelisk = Make("Obelisk", null, new Vector3(-8, 0, 14));
        // Ignore Raycast keeps the 6 by 6 trigger box out of the InputManager's mask,
        // Physics.DefaultRaycastLayers, which leaves that layer out.
        obelisk.layer = LayerMask.NameToLayer("Ignore Raycast");
        Add<BoxCollider>(obelisk, ("size", new Vector3(6, 4, 6)), ("isTrigger", true));
        // The effect is a child of the obelisk at the same point and starts hidden; Obelus
        // receives it as effectObelusActive.
        GameObject obeliskEffect = Make("ObeliskEffect", obelisk.transform, obelisk.transform.position);
        obeliskEffect.SetActive(false);
        // Both guards stand near the obelisk, at z 25 and 27, and are handed to the keeper
        // cinematic as pointerCemetryUnits.
        var guards = new List<Unit>
        {
            Unit(Make("Guard1", null, new Vector3(-9, 0, 25)), UnitBelong.Enemy, TypeStats.Warrior, false),
            Unit(Make("Guard2", null, new Vector3(-11, 0, 27)), UnitBelong.Enemy, TypeStats.Warrior, false),
        };

        // The cemetery zone is an 8 by 8 trigger at z 30, also kept out of raycasts.
        GameObject cemetery = Make("CemeteryZone", null, new Vector3(0, 0, 30));
        cemetery.layer = LayerMask.NameToLayer("Ignore Raycast");
        Add<BoxCollider>(cemetery, ("size", new Vector3(8, 4, 8)), ("isTrigger", true));
        GameObject keeperCinematic = Make("KeeperCinematic", null, Vector3.zero);
        // Obelus is added to the obelisk inside this call, so the component exists only as this
        // cinematic's pointerObelus.
        Add<CinematicKeeperKeyDead>(keeperCinematic,
            ("pointerCamera", Shot("KeeperShot", new Vector3(6, 4, 8), new Vector3(0, 1, 11))),
            ("pointerSwitchCinematicNext", cemetery),
            ("pointerObscure", shadow),
            ("pointerObelus", Add<Obelus>(obelisk, ("effectObelusActive", obeliskEffect))),
            ("pointObscure", Make("KeeperShadowPoint", null, new Vector3(2, 0, 12)).transform),
            ("pointHero", Make("KeeperHeroPoint", null, new Vector3(0, 0, 10)).transform),
            ("pointerCemetryUnits", guards));
        // Only the keeper's transform is watched here, and the keeper cinematic is the one this
        // task names.
        Add<TaskRemoveUnits>(Make("KeeperTask", null, Vector3.zero),
            ("pointerUnits", new List<Transform> { keeper.transform }), ("pointerCinematic", keeperCinematic));

        // Gate is the parent of both the closed and open models, both placed at its own position;
        // only the open one starts hidden.
        GameObject gate = Make("Gate", null, new Vector3(0, 0, 36));
        GameObject gateOpen = Make("GateOpen", gate.transform, gate.transform.position);
        gateOpen.SetActive(false);
        // The skeleton is the hero's second body, made inactive at z 38; the ogre waits inactive
        // at z 54.
        GameObject skeleton = Unit(Make("Skeleton", null, new Vector3(0, 0, 38)), UnitBelong.Hero, TypeStats.SkeletonObscure, false).gameObject;
        GameObject ogre = Unit(Make("Ogre", null, new Vector3(0, 0, 54)), UnitBelong.Enemy, TypeStats.Ogr, false).gameObject;
        GameObject cemeteryCinematic = Make("CemeteryCinematic", null, Vector3.zero);
        // The transformation effect is placed where the skeleton stands and lasts 2 seconds; the
        // gate's NavMeshObstacle is added inside this call as pointerObtacle.
        Add<CinematicCemetry>(cemeteryCinematic,
            ("pointerCamera", Shot("CemeteryShot", new Vector3(6, 4, 36), new Vector3(0, 1, 39))),
            ("pointerHeroSkeleton", skeleton),
            ("effectTransformation", Effect(Make("Transformation", null, skeleton.transform.position), 2f)),
            ("pointerAudioPart2", Clip("Part2", 60)),
            ("pointerGateCemetry", Add<CemetryGate>(gate,
                ("pointerObtacle", gate.AddComponent<NavMeshObstacle>()),
                ("pointerGateClose", Make("GateClosed", gate.transform, gate.transform.position)),
                ("pointerGateOpen", gateOpen))),
            ("pointerOgr", ogre),
            ("pointerRocks", Make("Rocks", null, new Vector3(0, 0, 44))),
            ("pointerObscure", shadow),
            ("pointObscure", Make("CemeteryShadowPoint", null, new Vector3(2, 0, 40)).transform),
            ("pointHero", Make("CemeteryHeroPoint", null, new Vector3(0, 0, 38)).transform));
        // TaskEnterTrigger and the TriggerZone it watches sit on the same cemetery object.
        Add<TaskEnterTrigger>(cemetery, ("pointerTriggerZone", cemetery.AddComponent<TriggerZone>()), ("pointerCinematic", cemeteryCinematic));
        // Deactivated only after its components are added and set, so the zone is complete but
        // inactive; the keeper cinematic holds it as pointerSwitchCinematicNext.
        cemetery.SetActive(false);

        // Two fires at z 66, beyond the ogre, start hidden and go to the village cinematic as one
        // list.
        var fires = new List<GameObject> { Make("Fire1", null, new Vector3(-5, 0, 66)), Make("Fire2", null, new Vector3(5, 0, 66)) };
        fires.ForEach(fire => fire.SetActive(false));
        GameObject villageCinematic = Make("VillageCinematic", null, Vector3.zero);
        Add<CinematicVillage>(villageCinematic,
            ("pointerCamera", Shot("VillageShot", new Vector3(6, 4, 58), new Vector3(0, 1, 61))),
            ("pointerStartFade", scene.fade),
            ("pointerObscure", shadow),
            ("pointerFire", fires),
            ("pointObscure", Make("VillageShadowPoint", null, new Vector3(2, 0, 62)).transform),
            ("pointHero", Make("VillageHeroPoint", null, new Vector3(0, 0, 60)).transform));
        // The ogre is the only unit watched here, and it leads to the village cinematic; the ogre
        // task and the keeper task are the two TaskRemoveUnits in the scene.
        Add<TaskRemoveUnits>(Make("OgreTask", null, Vector3.zero),
            ("pointerUnits", new List<Transform> { ogre.transform }), ("pointerCinematic", villageCinematic));
    }

    /// <summary>
    /// What the Main scene's managers hand to the rest of the scene.
    /// </summary>
    private struct Scene
    {
        /// <summary>
        /// The camera goes to InputManager and the minimap, the fade image to the cinematics and to
        /// both managers, and the game canvas is the parent of everything Play builds.
        /// </summary>
        public Camera camera;
        public Image fade;
        public Transform game;
    }

    /// <summary>
    /// The camera, the managers, the ground, and the interface they drive.
    /// </summary>
    private static Scene Managers()
    {
        // The camera stands 14.5 units up and 3 along x and looks at the origin.
        GameObject camera = Make("Main Camera", null, new Vector3(3, 14.5f, 0));
        camera.tag = "MainCamera";
        camera.transform.LookAt(Vector3.zero, Vector3.up);
        var scene = new Scene { camera = camera.AddComponent<Camera>() };
        camera.AddComponent<CameraManager>();
        Make("UnitManager", null, Vector3.zero).AddComponent<UnitManager>();
        Make("EventSystem", null, Vector3.zero).AddComponent<EventSystem>();
        GameObject ground = Make("Ground", null, Vector3.zero);
        // A box 1 unit tall centred at y -0.5 spans y -1 to 0, so its top face is the ground plane
        // at y 0; it is 200 by 200 units wide.
        Add<BoxCollider>(ground, ("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(200, 1, 200)));

        GameObject audio = Make("AudioManager", null, Vector3.zero);
        // The three audio parts are children of the AudioManager object.
        Add<AudioManager>(audio,
            ("pointerTrackManager", Make("Track", audio.transform, Vector3.zero)),
            ("pointerAtmosphereManager", Make("Atmosphere", audio.transform, Vector3.zero)),
            ("pointerSoundsManager", Make("Sounds", audio.transform, Vector3.zero)));

        // Two canvas groups split the interface: the game canvas starts visible and the cinematic
        // canvas at alpha 0; DialogManager and UIManager both receive both groups and the same
        // fade image.
        var game = Make("GameCanvas", null, Vector3.zero).AddComponent<CanvasGroup>();
        scene.game = game.transform;
        var cinematic = Make("CinematicCanvas", null, Vector3.zero).AddComponent<CanvasGroup>();
        cinematic.alpha = 0f;
        // The fade image sits on its own ScreenCanvas, apart from both groups.
        scene.fade = Image("Fade", Make("ScreenCanvas", null, Vector3.zero).transform);
        // The task label sits on the game canvas, and its show sound is 1 second long.
        Add<TaskManager>(Make("TaskManager", null, Vector3.zero),
            ("pointerTaskLabel", Label("Task", game.transform)), ("pointerTaskShow", Clip("TaskShow", 1)));
        // The avatar sprites keep the order None, Skeleton, Peasant, Obscure.
        Add<DialogManager>(Make("DialogManager", null, Vector3.zero),
            ("pointerTextLabel", Label("Dialog", cinematic.transform)),
            ("pointerAvatar", Image("Avatar", cinematic.transform)),
            ("pointerAvatars", new List<Sprite> { Sprite("AvatarNone"), Sprite("AvatarSkeleton"), Sprite("AvatarPeasant"), Sprite("AvatarObscure") }),
            ("pointerFullscreenFade", scene.fade), ("pointerGameCanvasGroup", game), ("pointerCinematicCanvasGroup", cinematic));
        Add<UIManager>(Make("UIManager", null, Vector3.zero),
            ("pointerFullscreenFade", scene.fade), ("pointerGameCanvasGroup", game), ("pointerCinematicCanvasGroup", cinematic));

        GameObject input = Make("InputManager", null, Vector3.zero);
        // The cursors and the input manager share one object.
        Add<UICursor>(input, ("pointerCursorIdle", new Texture2D(32, 32)), ("pointerCursorAttack", new Texture2D(32, 32)));
        Add<InputManager>(input, ("pointerViewerCamera", scene.camera), ("layerMask", (LayerMask)Physics.DefaultRaycastLayers));
        return scene;
    }

    /// <summary>
    /// The game canvas: hero panel, spell, inventory, minimap, pause and defeat popups, and the hero
    /// preview.
    /// </summary>
    private static void Play(Scene scene)
    {
        // The spell switcher is built before UIViewerHero so that the panel can hold it as
        // pointerSpellSwitcher.
        GameObject panel = Make("HeroPanel", scene.game, Vector3.zero);
        GameObject switcher = Make("SpellSwitcher", scene.game, Vector3.zero);
        Add<UIViewerHero>(panel,
            ("pointerHitpoints", Make("HitPointsBar", panel.transform, Vector3.zero).AddComponent<Slider>()),
            ("pointerMana", Make("ManaBar", panel.transform, Vector3.zero).AddComponent<Slider>()),
            ("pointerImageHitpointBar", Image("HitPointsFill", panel.transform)),
            ("pointerSpellSwitcher", switcher),
            ("pointerLabelHitpoints", Label("HitPoints", panel.transform)),
            ("pointerLabelMana", Label("Mana", panel.transform)),
            ("pointerLabelLevel", Label("Level", panel.transform)));
        // The spell button sits at (1700, 100), and the shared spell prefab is the effect it is
        // wired to.
        Add<UISpell>(switcher, ("pointerButtonSpell", Button("Spell", switcher.transform, 1700, 100)), ("effectSpell", spell));

        GameObject hint = Make("HintPanel", scene.game, Vector3.zero);
        var slots = new List<RectTransform>();
        // Slot i is centred at x = 700 + i * 90 and y 60, so the six 80-pixel slots run from 700
        // to 1150 with a 10-pixel gap.
        for (int i = 0; i < 6; i++)
        {
            slots.Add((RectTransform)Panel("Slot" + (i + 1), scene.game, 700 + i * 90, 60, 80, 80).transform);
        }
        // Each potion is a child of its slot and uses the slot's own centre: 700 for slot 1, 790
        // for slot 2.
        Item(Panel("HealthPotion", slots[0], 700, 60, 80, 80), ItemType.HitPoints, "Health potion: restores all hit points");
        Item(Panel("ManaPotion", slots[1], 790, 60, 80, 80), ItemType.Mana, "Mana potion");
        // The inventory's item prefab is an 80 by 80 item of type None with an empty hint.
        GameObject item = Host.Prefab("Item");
        item.AddComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
        Add<UIHeroInventory>(Make("Inventory", scene.game, Vector3.zero),
            ("prefabItem", Item(item, ItemType.None, string.Empty)), ("pointerHint", Label("Hint", hint.transform)), ("pointerItemContainer", slots));

        // The minimap is a 260 by 260 rectangle centred at (1780, 940).
        GameObject minimap = Panel("Minimap", scene.game, 1780, 940, 260, 260);
        minimap.layer = LayerMask.NameToLayer("Minimap");
        minimap.AddComponent<Image>();
        UIMiniMap map = minimap.AddComponent<UIMiniMap>();
        // These three fields are assigned directly instead of through Host.Set.
        map.pointerMinimap = (RectTransform)minimap.transform;
        map.pointerTerrain = Make("Terrain", null, Vector3.zero).AddComponent<Terrain>();
        map.cam = scene.camera;

        // The pause panel is centred at (960, 540) and is 600 by 400; its Home, Resume and Close
        // buttons are plain Buttons, while the Pause button that opens it is an animated button on
        // the game canvas at (60, 1040).
        GameObject pause = Panel("PauseMenu", scene.game, 960, 540, 600, 400);
        Add<UIPopupMenu>(Make("PopupMenu", scene.game, Vector3.zero),
            ("pointerSwitcher", pause.transform),
            ("pointerButtonHome", Button<Button>("Home", pause.transform, 960, 600)),
            ("pointerButtonResume", Button<Button>("Resume", pause.transform, 960, 480)),
            ("pointerButtonOpen", Button("Pause", scene.game, 60, 1040)),
            ("pointerButtonClose", Button<Button>("Close", pause.transform, 1220, 700)));

        // The two hero prefabs come out of Unit active, like any unit built without the last
        // argument, and carry the same stats as the scene's peasant and skeleton.
        GameObject defeat = Panel("DefeatMenu", scene.game, 960, 540, 600, 400);
        Add<UIPopupDefeat>(Make("PopupDefeat", scene.game, Vector3.zero),
            ("pointerSwitcher", defeat.transform),
            ("pointerButtonResurection", Button("Resurrection", defeat.transform, 960, 600)),
            ("pointerButtonQuit", Button("Quit", defeat.transform, 960, 480)),
            ("prefabHeroPeasant", Unit(Host.Prefab("Peasant"), UnitBelong.Hero, TypeStats.PeasantObscure).gameObject),
            ("prefabHeroSkeleton", Unit(Host.Prefab("Skeleton"), UnitBelong.Hero, TypeStats.SkeletonObscure).gameObject),
            ("effectRessurection", resurrection));

        // The preview models stand at (100, 0, 100), away from the story line that runs along x 0;
        // only the peasant starts visible.
        GameObject peasant = Make("PreviewPeasant", null, new Vector3(100, 0, 100)), skeleton = Make("PreviewSkeleton", null, new Vector3(100, 0, 100));
        skeleton.SetActive(false);
        Add<UICameraRender>(Make("CameraRender", null, Vector3.zero), ("pointerPeasant", peasant), ("pointerSkeleton", skeleton));
    }

    /// <summary>
    /// An inventory item: tagged "Item", on layer "UI", with the hint it shows.
    /// </summary>
    private static GameObject Item(GameObject item, ItemType type, string description)
    {
        // Both the tag and the layer are set on each item, including the inventory's item prefab.
        item.tag = "Item";
        item.layer = LayerMask.NameToLayer("UI");
        item.AddComponent<Image>();
        Item component = item.AddComponent<Item>();
        component.itemType = type;
        component.itemDiscription = description;
        return item;
    }

    /// <summary>
    /// A unit with its body box, world health bar, visible zone (on "Ignore Raycast"), sounds and
    /// blood, regenerating out of combat.
    /// </summary>
    private static Unit Unit(GameObject body, UnitBelong belong, TypeStats type, bool active = true)
    {
        // Each unit is tagged Unit and gets a NavMeshAgent for pathing.
        body.tag = "Unit";
        // The position is read before the children are made because Make takes world positions:
        // the bar goes 2.5 units above it.
        Vector3 position = body.transform.position;
        body.AddComponent<NavMeshAgent>();
        // The body box is 1 by 2 by 1 with its centre at y 1, so it spans y 0 to 2.
        Add<BoxCollider>(body, ("center", new Vector3(0, 1, 0)), ("size", new Vector3(1, 2, 1)));
        var bar = Make(body.name + "Bar", body.transform, position + new Vector3(0, 2.5f, 0)).AddComponent<Slider>();
        GameObject zone = Make(body.name + "Zone", body.transform, position);
        zone.layer = LayerMask.NameToLayer("Ignore Raycast");
        // The 10 by 10 visible zone is a trigger on Ignore Raycast, so it is kept out of the
        // InputManager's mask and does not stand in front of the body box.
        Add<BoxCollider>(zone, ("center", new Vector3(0, 1, 0)), ("size", new Vector3(10, 2, 10)), ("isTrigger", true));
        // The attack sound is 0.5 seconds long and the death sound 1 second; each unit gets its
        // own clips, but all units share the one blood prefab.
        Unit unit = Add<Unit>(body, ("currentBelong", belong), ("currentType", type), ("currentHitpointsManaRessurection", true),
            ("pointerHitpointsBar", bar), ("pointerVisibleZone", zone.AddComponent<TriggerEvent>()),
            ("clipAttack", Clip("Attack", 0.5f)), ("clipDeath", Clip("Death", 1)), ("effectBlood", blood));
        Add<UIHealthbar>(body, ("pointerUnit", unit), ("pointerBar", bar), ("pointerImageBar", Image(body.name + "BarFill", bar.transform)));
        // The active flag is applied last, after every component and field is in place.
        body.SetActive(active);
        return unit;
    }

    /// <summary>
    /// A cinematic shot: its pose looks at the target; its camera object is hidden when it starts.
    /// </summary>
    private static CameraCinematic Shot(string name, Vector3 position, Vector3 target)
    {
        GameObject shot = Make(name, null, position);
        // The shot object is aimed at the target before the camera child is made under it.
        shot.transform.LookAt(target, Vector3.up);
        GameObject camera = Make(name + "Camera", shot.transform, position);
        camera.AddComponent<Camera>();
        return Add<CameraCinematic>(shot, ("pointerCamera", camera));
    }

    /// <summary>
    /// A particle effect that starts inactive, plays for its duration once shown, then hides itself.
    /// </summary>
    private static GameObject Effect(GameObject effect, float seconds)
    {
        // OnlyDeactivate set to true makes CFX_AutoDestructShuriken deactivate the object instead
        // of destroying it, so the cemetery cinematic can show the same effect again.
        Host.SetDuration(effect.AddComponent<ParticleSystem>(), seconds);
        effect.AddComponent<CFX_ShurikenThreadFix>();
        effect.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        effect.SetActive(false);
        return effect;
    }

    /// <summary>
    /// The blood that a dying unit leaves: it removes itself once its particles are done.
    /// </summary>
    private static GameObject Blood()
    {
        GameObject root = Host.Prefab("Blood");
        // The blood's particles last 1 second.
        Host.SetDuration(root.AddComponent<ParticleSystem>(), 1f);
        Add<ParticleEffect>(root, ("removeAfterPlaying", true));
        root.AddComponent<CFX_Demo_RandomDir>();
        return root;
    }

    /// <summary>
    /// The skeleton's spell: it hurts the units it touches, sends a spark off and removes itself.
    /// </summary>
    private static GameObject Spell()
    {
        GameObject root = Host.Prefab("Spell");
        root.layer = LayerMask.NameToLayer("Ignore Raycast");
        // The spell's trigger covers 8 by 8 units around the point where it appears and stays out
        // of the InputManager's raycasts.
        Add<BoxCollider>(root, ("center", new Vector3(0, 1, 0)), ("size", new Vector3(8, 2, 8)), ("isTrigger", true));
        root.AddComponent<UnitSpell>();
        // No ParticleSystem is added to the root by hand; the 1.5-second duration goes to
        // whichever one GetComponent finds once CFX_AutoDestructShuriken is in place.
        Host.SetDuration(root.AddComponent<CFX_AutoDestructShuriken>().GetComponent<ParticleSystem>(), 1.5f);
        GameObject spark = Make("SpellSpark", root.transform, Vector3.zero);
        // The spark lasts as long as the root, 1.5 seconds, and CFX_Demo_RandomDirectionTranslate
        // moves it at speed 2.
        Host.SetDuration(spark.AddComponent<ParticleSystem>(), 1.5f);
        Add<CFX_Demo_RandomDirectionTranslate>(spark, ("speed", 2f));
        return root;
    }

    /// <summary>
    /// The resurrection: its parts remove themselves, then the empty root goes.
    /// </summary>
    private static GameObject Resurrection()
    {
        GameObject root = Host.Prefab("Resurrection");
        // CFX_AutodestructWhenNoChildren is on the root, so the root goes only after both parts
        // below it have gone.
        root.AddComponent<CFX_AutodestructWhenNoChildren>();
        foreach (string name in new[] { "ResurrectionBurst", "ResurrectionSparks" })
        {
            Host.SetDuration(Make(name, root.transform, Vector3.zero).AddComponent<CFX_AutoDestructShuriken>().GetComponent<ParticleSystem>(), 1.5f);
        }
        // Child 1 is ResurrectionSparks, the second name in the loop, so reordering the names
        // would move the upward drift to the burst instead.
        Add<CFX_Demo_Translate>(root.transform.GetChild(1).gameObject, ("speed", 1f), ("axis", Vector3.up));
        return root;
    }

    #endregion-----------------------------------------------------

    #region Helpers-------------------------------------------------

    /// <summary>
    /// An object under the parent (a root without one), at a world position.
    /// </summary>
    private static GameObject Make(string name, Transform parent, Vector3 position)
    {
        var item = new GameObject(name);
        // The parent is set before the position, so the position given is a world position, not
        // one relative to the parent.
        item.transform.parent = parent;
        item.transform.position = position;
        return item;
    }

    /// <summary>
    /// Adds the component with its serialized fields set.
    /// </summary>
    private static T Add<T>(GameObject target, params (string field, object value)[] fields) where T : Component
    {
        var component = target.AddComponent<T>();
        // Fields are set in the order given, each by name through Host.Set, after the component
        // already exists on the object.
        foreach (var (field, value) in fields)
        {
            Host.Set(component, field, value);
        }
        return component;
    }

    /// <summary>
    /// A UI object on layer "UI" whose screen rectangle is centred on x, y.
    /// </summary>
    private static GameObject Panel(string name, Transform parent, float x, float y, float width, float height)
    {
        GameObject item = Make(name, parent, Vector3.zero);
        item.layer = LayerMask.NameToLayer("UI");
        // Adding a RectTransform replaces the object's Transform, and the position is set after
        // that on the new rectangle.
        item.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        item.transform.position = new Vector3(x, y, 0);
        return item;
    }

    private static Text Label(string name, Transform parent) => Make(name, parent, Vector3.zero).AddComponent<Text>();

    private static Image Image(string name, Transform parent) => Make(name, parent, Vector3.zero).AddComponent<Image>();

    /// <summary>
    /// A button of type T on its rectangle, with an Image and a label; extra children go first.
    /// </summary>
    private static T Button<T>(string name, Transform parent, float x, float y, params Component[] children) where T : Component
    {
        // Every button is 240 by 80; extra children are moved under it first, so its label is made
        // last.
        GameObject button = Panel(name, parent, x, y, 240, 80);
        button.AddComponent<Image>();
        foreach (Component child in children)
        {
            child.transform.parent = button.transform;
        }
        Label(name + " Text", button.transform);
        return button.AddComponent<T>();
    }

    /// <summary>
    /// A pressable button with its Animator and blank press clip.
    /// </summary>
    private static UIAnimationButton Button(string name, Transform parent, float x, float y, params Component[] children)
    {
        var button = Button<UIAnimationButton>(name, parent, x, y, children);
        button.gameObject.AddComponent<Animator>();
        // The press clip is a new empty AnimationClip named Pressed, set through Host.Set like the
        // other serialized fields.
        Host.Set(button, "pointerAnimationPressed", new AnimationClip { name = "Pressed" });
        return button;
    }

    /// <summary>
    /// The clip is mono at 44100 samples per second, so 0.5 seconds gives 22050 samples; the cast
    /// truncates any fraction of a sample.
    /// </summary>
    private static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    private static Sprite Sprite(string name)
    {
        // Each sprite covers a new 1 by 1 texture with its pivot at the lower-left corner.
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    #endregion-----------------------------------------------------
}
