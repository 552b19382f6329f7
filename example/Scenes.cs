using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes, prefabs and resources from its own components, setting their
/// serialized fields as the Unity inspector would. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterResource("UIPopupTransition", Transition());
        Host.RegisterScene(GameManager.SCENE_MENU, MenuScene);
        Host.RegisterScene(GameManager.SCENE_MAIN, MainScene);
    }

    #region Menu----------------------------------------------------

    private static void MenuScene()
    {
        GameObject center = Make("Center", null, Vector3.zero);
        GameObject camera = Make("Main Camera", null, new Vector3(0, 6, -14));
        camera.tag = "MainCamera";
        camera.transform.LookAt(center.transform);
        camera.AddComponent<Camera>();
        camera.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = center.transform;
        Make("EventSystem", null, Vector3.zero).AddComponent<EventSystem>();

        Transform canvas = Make("Canvas", null, Vector3.zero).transform;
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
        root.AddComponent<CanvasGroup>().alpha = 0f;
        Add<UIPopupTransition>(root, ("pointerTextLoading", Label("LoadingText", root.transform)));
        return root;
    }

    #endregion-----------------------------------------------------

    #region Main----------------------------------------------------

    private static void MainScene()
    {
        GameObject camera = Make("Main Camera", null, new Vector3(3, 14.5f, 0));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Make("EventSystem", null, Vector3.zero).AddComponent<EventSystem>();
    }

    #endregion-----------------------------------------------------

    #region Helpers-------------------------------------------------

    /// <summary>
    /// An object under the parent (a root without one), at a world position.
    /// </summary>
    public static GameObject Make(string name, Transform parent, Vector3 position)
    {
        var item = new GameObject(name);
        item.transform.parent = parent;
        item.transform.position = position;
        return item;
    }

    /// <summary>
    /// Adds the component with its serialized fields set.
    /// </summary>
    public static T Add<T>(GameObject target, params (string field, object value)[] fields) where T : Component
    {
        var component = target.AddComponent<T>();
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
        item.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        item.transform.position = new Vector3(x, y, 0);
        return item;
    }

    private static Text Label(string name, Transform parent) => Make(name, parent, Vector3.zero).AddComponent<Text>();

    private static Image Image(string name, Transform parent) => Make(name, parent, Vector3.zero).AddComponent<Image>();

    /// <summary>
    /// A pressable button with its Animator, blank press clip and label; extra children go first.
    /// </summary>
    private static UIAnimationButton Button(string name, Transform parent, float x, float y, params Component[] children)
    {
        GameObject button = Panel(name, parent, x, y, 240, 80);
        button.AddComponent<Image>();
        button.AddComponent<Animator>();
        foreach (Component child in children)
        {
            child.transform.parent = button.transform;
        }
        Label(name + " Text", button.transform);
        return Add<UIAnimationButton>(button, ("pointerAnimationPressed", new AnimationClip { name = "Pressed" }));
    }

    public static Sprite Sprite(string name)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    #endregion-----------------------------------------------------
}
