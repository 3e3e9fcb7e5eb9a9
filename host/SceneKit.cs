// Builds scene objects in code as a saved scene would hold them: named UI objects with their
// widgets, blank placeholder art, and the parts every scene has (popup, toast, loading indicator,
// audio player). Register() hands the scene's IInit components to InitComps, as the scene's list
// would.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Button Button(string name, Transform parent, string label, UnityAction onClick = null)
    {
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>().sprite = Sprite("button");
        Label("Label", button.transform, label);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static InputField Input(string name, Transform parent)
    {
        InputField input = Add<InputField>(name, parent);
        return input;
    }

    public static Toggle Toggle(string name, Transform parent, bool isOn = false)
    {
        Toggle toggle = Add<Toggle>(name, parent);
        toggle.isOn = isOn;
        return toggle;
    }

    public static Image Image(string name, Transform parent, string sprite = null)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = sprite == null ? null : Sprite(sprite);
        return image;
    }

    /// <summary>
    /// Missing art: a blank placeholder named after the asset.
    /// </summary>
    public static Sprite Sprite(string name)
    {
        return Resources.Load<Sprite>(name);
    }

    public static T Asset<T>(System.Action<T> fill = null) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        fill?.Invoke(asset);
        return asset;
    }

    /// <summary>
    /// The parts both scenes hold: popup, toast, loading indicator and audio player.
    /// </summary>
    public static void Common(Transform canvas, out PopUp popup, out LoadingIndicator loading)
    {
        popup = Add<PopUp>("PopUp", canvas);
        popup.titleText = Label("Title", popup.transform);
        popup.messageText = Label("Message", popup.transform);
        popup.button = Button("Button", popup.transform, "");
        popup.buttonText = popup.button.GetComponentInChildren<Text>();
        popup.gameObject.SetActive(false);

        Toast toast = Add<Toast>("Toast", canvas);
        toast.view = Obj("View", toast.transform);
        toast.text = Label("Text", toast.view.transform);

        loading = Add<LoadingIndicator>("LoadingIndicator", canvas);
        loading.indicator = Obj("Spinner", loading.transform);
        loading.messageText = Label("Message", loading.indicator.transform);

        AudioPlayer audio = Add<AudioPlayer>("AudioPlayer", canvas);
        audio.source = audio.gameObject.AddComponent<AudioSource>();
        string[] clips = { "Winner", "Packed", "CardsDistribution", "BootCollection", "See", "Blind", "Chaal", "Show", "SideShow", "Pack" };
        audio.clips = System.Array.ConvertAll(clips, c => Resources.Load<AudioClip>(c));
    }

    /// <summary>
    /// Registers every IInit component under the roots with InitComps, inactive ones included.
    /// </summary>
    public static void Register(params GameObject[] roots)
    {
        foreach (GameObject root in roots)
        {
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
            {
                if (c is IInit)
                {
                    InitComps.AddInitComponentStatic(c);
                }
            }
        }
    }
}
