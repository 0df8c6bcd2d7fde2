using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the engine's part for a one-layer level: builds its scene in code, as the editor's scene
/// file would, with blank placeholder pictures, and drags the pointer over it.
/// </summary>
public class LevelScene
{
    public const int PictureWidth = 128;
    public const int PictureHeight = 96;

    public Sponge Sponge;
    public Wipe Wipe;
    public ModalController Dialog;
    public SkipTriviaQuestion SkipButton;
    public TopBarItemsController TopBar;
    public UIButton StartButton;

    public static LevelScene Current { get; private set; }

    /// <summary>
    /// Starts the engine afresh on a 640x480 screen, with the scenes in the order of
    /// Enums.SceneName and this class building them.
    /// </summary>
    public static void Install()
    {
        Engine.Reset();
        Screen.width = 640;
        Screen.height = 480;
        Application.SceneNames.Clear();
        Application.SceneNames.AddRange(Enum.GetNames(typeof(Enums.SceneName)));
        Application.SceneBuilder = Build;
    }

    /// <summary>
    /// Builds the scenes Level1 to Level10; the others are empty here.
    /// </summary>
    public static void Build(string sceneName)
    {
        var scene = (Enums.SceneName)Enum.Parse(typeof(Enums.SceneName), sceneName);
        if (scene >= Enums.SceneName.Level1 && scene <= Enums.SceneName.Level10)
        {
            Current = BuildLevel(scene);
            Current.Wipe.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds the level with its Wipe object not yet active.
    /// </summary>
    public static LevelScene BuildLevel(Enums.SceneName scene)
    {
        AddCamera();
        var level = new LevelScene { Sponge = AddSponge(), TopBar = AddTopBar() };
        var wipe = Part("Wipe", null, false).AddComponent<Wipe>();
        wipe.LevelNumber = scene - Enums.SceneName.Level1 + 1;
        wipe.OriginalTexture = new Texture2D(PictureWidth, PictureHeight);
        wipe.TargetTextureToColor = AddPicture("Picture", PictureWidth, PictureHeight);
        wipe.TargetTextureToCalc = AddPicture("Coverage", PictureWidth / 2, PictureHeight / 2);
        wipe.GameModalSetter = level.Dialog = AddDialog<ModalController>(scene, out level.SkipButton);
        wipe.TopItemsModal = level.TopBar;
        wipe.PauseContainer = Part("PauseContainer", null, true);
        wipe.PauseButton = Part("PauseButton", wipe.PauseContainer.transform, true).AddComponent<UIButton>();
        wipe.PauseButton.onClick.Add(new EventDelegate(wipe.TogglePause));
        level.StartButton = Part("StartButton", null, true).AddComponent<UIButton>();
        level.StartButton.onClick.Add(new EventDelegate(wipe.StartGame));
        level.Wipe = wipe;
        return level;
    }

    /// <summary>
    /// A new object under parent, active or not, with the given components.
    /// </summary>
    public static GameObject Part(string name, Transform parent, bool active, params Type[] components)
    {
        var part = new GameObject(name);
        part.transform.parent = parent;
        part.SetActive(active);
        foreach (var type in components)
        {
            part.AddComponent(type);
        }
        return part;
    }

    public static Camera AddCamera()
    {
        var camera = Part("Main Camera", null, true, typeof(Camera)).GetComponent<Camera>();
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        return camera;
    }

    /// <summary>
    /// A picture that fills the screen the camera sees.
    /// </summary>
    public static SpriteRenderer AddPicture(string name, int width, int height)
    {
        var picture = Part(name, null, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        var pixelsPerUnit = height / (2f * Camera.main.orthographicSize);
        picture.sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
        return picture;
    }

    /// <summary>
    /// The sponge with a child object for each state.
    /// </summary>
    public static Sponge AddSponge()
    {
        var sponge = Part("Sponge", null, false);
        sponge.tag = "Player";
        foreach (Enums.ObjectState state in Enum.GetValues(typeof(Enums.ObjectState)))
        {
            var stateObject = Part(state.ToString(), sponge.transform, true, typeof(ObjectStateDefinition), typeof(UIPlayTween), typeof(CircleCollider2D));
            stateObject.tag = "Player";
            stateObject.GetComponent<ObjectStateDefinition>().State = state;
            stateObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
        }
        var result = sponge.AddComponent<Sponge>();
        sponge.SetActive(true);
        return result;
    }

    public static TopBarItemsController AddTopBar()
    {
        var topBar = Part("TopBar", null, true).AddComponent<TopBarItemsController>();
        topBar.TimeLeftLabel = Part("TimeLeft", topBar.transform, true).AddComponent<UILabel>();
        topBar.PrecentageLabel = Part("Precentage", topBar.transform, true).AddComponent<UILabel>();
        topBar.CoinsLabel = Part("Coins", topBar.transform, true).AddComponent<UILabel>();
        return topBar;
    }

    /// <summary>
    /// The end-of-level dialog, hidden: a hidden container with a fading tween for each of its
    /// object fields, a label for each label field, and the skip button in the trivia step.
    /// </summary>
    public static T AddDialog<T>(Enums.SceneName scene, out SkipTriviaQuestion skipButton) where T : MonoBehaviour
    {
        var dialog = Part("Dialog", null, false).AddComponent<T>();
        foreach (var field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                var container = Part(field.Name, dialog.transform, false, typeof(TweenAlpha));
                container.GetComponent<TweenAlpha>().enabled = false;
                field.SetValue(dialog, container);
            }
            else if (field.FieldType == typeof(UILabel))
            {
                field.SetValue(dialog, Part(field.Name, dialog.transform, true).AddComponent<UILabel>());
            }
            else if (field.FieldType == typeof(Enums.SceneName))
            {
                field.SetValue(dialog, scene);
            }
        }
        var trivia = (GameObject)typeof(T).GetField("ModalTriviaContainer").GetValue(dialog);
        skipButton = Part("SkipButton", trivia.transform, true).AddComponent<SkipTriviaQuestion>();
        skipButton.Currentscence = scene;
        return dialog;
    }

    /// <summary>
    /// Screen points row by row, to and fro, that pass the sponge over the whole picture.
    /// </summary>
    public static IEnumerable<Vector3> Stroke()
    {
        for (int row = 0; row < 8; row++)
        {
            for (int step = 0; step <= 32; step++)
            {
                var x = (row % 2 == 0 ? step : 32 - step) * Screen.width / 32f;
                yield return new Vector3(x, 30f + row * 60f, 0f);
            }
        }
    }

    /// <summary>
    /// Drags the mouse along the stroke, a point a frame, until done; then lifts it.
    /// </summary>
    public static void Drag(Func<bool> isDone, Action afterFrame = null)
    {
        foreach (var point in Stroke())
        {
            if (isDone())
            {
                break;
            }
            Input.mousePosition = point;
            Input.MouseButtonHeld = true;
            Engine.Frame(1f / 30f);
            if (afterFrame != null)
            {
                afterFrame();
            }
        }
        Input.MouseButtonHeld = false;
        Engine.Frame(1f / 30f);
    }
}
