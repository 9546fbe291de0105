using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of SampleScene (build index 0) as the scene file would, and registers the assets that the scripts load.
/// </summary>
public static class SampleScene
{
    /// <summary>
    /// Objects of the scene built last, which the screen line reads even while their canvas is hidden.
    /// </summary>
    public static GameObject selectCanvas;
    /// <summary>
    /// In clip order 1, 2, 3-1, 4, 5.
    /// </summary>
    public static Image[] clipImages;
    public static Image fill;
    public static RawImage dimd;

    public static void Register()
    {
        // The three controllers are shared. Both prefabs start on A, and the same array goes to
        // AnimationControllerChange, where index 0, 1 and 2 mean A, B and C.
        RuntimeAnimatorController[] controllers = { Controller("A"), Controller("B"), Controller("C") };
        for (int n = 0; n < 2; ++n)
        {
            GameObject character = new GameObject(n.ToString());
            GameObject model = Child(character, "Model" + n, typeof(Animator));
            model.GetComponent<Animator>().runtimeAnimatorController = controllers[0];
            // RegisterAsset takes the character out of the scene roots, so it exists only as an
            // asset. Its model goes with it, because Child already moved the model under the
            // character.
            Engine.RegisterAsset("Characters", character);
            Engine.RegisterAsset("Characters/thumbImage", new Sprite { name = n.ToString() });
        }
        Engine.RegisterAsset("myUI/buttons", new GameObject("CharacterAddButton", typeof(RectTransform), typeof(Image), typeof(Button)));
        Engine.RegisterScene(0, () => Build(controllers));
    }

    /// <summary>
    /// Step takes one transition per frame, in the order added, so a trigger from the current state
    /// beats an st trigger. For example, in state 1 with tr0 and st5 both set, the first frame goes
    /// to 2 and the next frame goes to 5.
    /// </summary>
    static RuntimeAnimatorController Controller(string name)
    {
        RuntimeAnimatorController controller = new RuntimeAnimatorController(name, "1");
        controller.AddTransition("1", "tr0", "2");
        controller.AddTransition("2", "tr1", "3-1");
        controller.AddTransition("3-1", "tr3-1", "3-1");
        controller.AddTransition("3-1", "tr2", "4");
        controller.AddTransition("3-2", "tr2", "4");
        controller.AddTransition("4", "tr3", "5");
        controller.AddTransition("5", "tr4", "1");
        foreach (string state in new[] { "1", "2", "3-1", "4", "5" })
        {
            // A null source lets these triggers fire from any state.
            controller.AddTransition(null, "st" + state, state);
        }
        return controller;
    }

    static void Build(RuntimeAnimatorController[] controllers)
    {
        new GameObject("Sounds", typeof(AudioSource), typeof(AudioSource));
        GameObject control = new GameObject("Control");
        GameObject dimdObject = new GameObject("Dimd", typeof(RawImage));
        // Deactivated at once, so GameObject.Find misses it and the screen reads dim=off until it
        // is activated. The dimd field keeps the RawImage reachable meanwhile.
        dimdObject.SetActive(false);
        dimd = dimdObject.GetComponent<RawImage>();
        NextClipButton next = control.AddComponent<NextClipButton>();
        next.dimdimage = dimdObject;
        next.Aspeed = 0.025f;
        next.Bspeed = 0.05f;
        next.Cspeed = 0.1f;
        CharacterDeleteButton delete = control.AddComponent<CharacterDeleteButton>();
        AnimationControllerChange change = new GameObject("Animators").AddComponent<AnimationControllerChange>();
        change.animatorControllers = controllers;
        new GameObject("PanelChange").AddComponent<PanelChange>();

        selectCanvas = new GameObject("CharacterSelectCanvas");
        GameContorl game = selectCanvas.AddComponent<GameContorl>();
        Child(Child(Child(selectCanvas, "CharacterSelectSV"), "Viewport"), "Content");

        GameObject background = new GameObject("PlaySceneBgCanvas");
        PanelClickSC panel = Child(background, "PlaySceneBgPanel", typeof(PanelClickSC)).GetComponent<PanelClickSC>();
        panel.bar = Child(background, "LoveSlider");
        fill = Child(panel.bar, "Fill", typeof(Image), typeof(lvSliderSC)).GetComponent<Image>();
        fill.fillAmount = 0;

        GameObject buttons = new GameObject("PlayScenesButtonsCanvas");
        AddButton(buttons, "Next", next.NextClipButtonClick);
        // ToArray gives the array type and makes the lazy Select run once, so the five buttons are
        // created here and not again on each read.
        clipImages = new[] { "1", "2", "3-1", "4", "5" }.Select(clip => AddButton(buttons, "Clip" + clip, () => next.SelectClipButtonClick(clip))).ToArray();
        panel.buttonimages = clipImages;
        for (int n = 0; n < 3; ++n)
        {
            // Each pass needs its own copy: the lambdas would otherwise share n and all call
            // controllerChange(3) once the loop ends.
            int index = n;
            AddButton(buttons, "Controller" + "ABC"[n], () => change.controllerChange(index));
        }
        AddButton(buttons, "Delete", delete.CharacterRemoveButtonClick);
        // Reads the static field at click time, because Find cannot reach the canvas once it is
        // hidden.
        AddButton(buttons, "Characters", () => selectCanvas.SetActive(true));
        AddButton(buttons, "Reset", panel.CountReset);
        AddButton(buttons, "Exit", game.ClickExitButton);
        AddButton(buttons, "Reload", () => game.ClickSelectSecenesButton(0));
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        // The constructor adds the object to the scene roots. SetParent takes it out again and
        // appends it to the parent's children, so siblings keep creation order.
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// A button with an Image, wired as the scene's onClick would be; gives its Image.
    /// </summary>
    static Image AddButton(GameObject canvas, string name, UnityAction onClick)
    {
        GameObject button = Child(canvas, name, typeof(Image), typeof(Button));
        button.GetComponent<Button>().onClick.AddListener(onClick);
        return button.GetComponent<Image>();
    }
}
