// Stand-in for the Unity player (the host program): Main asks the project for its scene (Scene.Load in src; with
// --example the example scene, Widgets.Load in examples/), then runs frames; between frames it reads typed commands
// from standard input in place of mouse and keyboard.
// It ends on Application.Quit or at the end of input. The commands are listed in README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Brabefen.UI.MenuStripUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    // The thumbnails' parent, the gallery's timeline (select and show timeline work on its children).
    public static Transform Timeline => UnityEngine.Object.FindObjectOfType<LocalGallery>(true).timelineContent.transform;
    const int FramesAfterCommand = 3;
    const int MaxWaitFrames = 6000;

    [DllImport("user32.dll", EntryPoint = "GetWindowText")]
    static extern int GetWindowText(nint window, System.Text.StringBuilder text, int maxCount);

    public static int Main(string[] args)
    {
        if (args.Contains("--example")) Widgets.Load();
        else Scene.Load();
        Run(Console.In);
        return 0;
    }

    public static void Run(TextReader input)
    {
        Commands(input);
        if (!Engine.QuitRequested) { Application.Quit(); Frames(1); }
        Console.WriteLine("Player: end");
    }

    // Runs the typed commands until the end of input or Application.Quit.
    public static void Commands(TextReader input)
    {
        Engine.In = input;
        Frames(FramesAfterCommand);
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            try { Execute(line.Trim()); }
            catch (Exception e) { Console.WriteLine("Command failed: " + (e.InnerException ?? e).Message); }
            if (!Engine.QuitRequested) Frames(FramesAfterCommand);
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.RunFrame();
    }

    // Runs frames until no coroutine (timers aside), invoke or image load is pending, or a long simulated time
    // has passed.
    public static void Wait()
    {
        for (int i = 0; i < MaxWaitFrames && !Engine.QuitRequested; i++)
        {
            Engine.RunFrame();
            if (!Engine.Busy && LocalGallery.numLoadingImages <= 0) break;
        }
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        Input.TypedCommand();
        // Input is handled within a frame, after its FixedUpdate and before its Update, so what it destroys is gone at
        // that frame's end; wait, frames and show run between frames.
        bool input = words[0] != "wait" && words[0] != "frames" && words[0] != "show";
        if (input) Engine.BeginFrame();
        try
        {
            switch (words[0])
            {
                case "menu": Menu(rest); break;
                case "click": Click(rest); break;
                case "type": { var (o, text) = Target(rest); if (!((TMP_InputField)o).TypeText(text.Replace("\\n", "\n"))) Console.WriteLine("Cannot type into " + rest.Split(' ')[0]); break; }
                case "toggle": { var (o, v) = Target(rest); ((Toggle)o).isOn = v == "on"; break; }
                case "pick": { var (o, v) = Target(rest); Pick((TMP_Dropdown)o, v); break; }
                case "slide": { var (o, v) = Target(rest); ((Slider)o).value = float.Parse(v, CultureInfo.InvariantCulture); break; }
                case "select": Select(rest); break;
                case "key": Key(rest); break;
                case "drop": DropEventHub.Drop(Paths(rest)); break;
                case "mouse": Mouse(rest); break;
                case "show": Show(rest); break;
                case "wait": Wait(); break;
                case "frames": Frames(int.Parse(rest)); break;
                default: Console.WriteLine("Unknown command: " + words[0]); break;
            }
        }
        finally { if (input) Engine.EndFrame(); }
    }

    // An input that spans frames (a menu opened, then its item; a key down, then up) goes on in a later frame, after
    // the given number of whole frames.
    static void NextFrame(int between = 0)
    {
        Engine.EndFrame();
        Frames(between);
        Engine.BeginFrame();
    }

    // Paths separated by spaces; a path with spaces is written in double quotes.
    static List<string> Paths(string text)
    {
        var paths = new List<string>();
        foreach (string part in System.Text.RegularExpressions.Regex.Split(text, "(\"[^\"]*\"| )"))
            if (part.Trim().Length > 0) paths.Add(part.Trim('"'));
        return paths;
    }

    static void Menu(string label)
    {
        MenuStripItemUI item = FindMenuItem(label);
        if (item == null)
            foreach (MenuBarItemUI bar in UnityEngine.Object.FindObjectsOfType<MenuBarItemUI>())
            {
                Pointer(bar.gameObject, ExecuteEvents.pointerDownHandler);
                // The opened menu starts and draws its items (greyed or not) before one is clicked.
                NextFrame(1);
                if ((item = FindMenuItem(label)) != null) break;
            }
        if (item == null) { Console.WriteLine("No menu item: " + label); return; }
        Pointer(item.gameObject, ExecuteEvents.pointerDownHandler);
    }

    static MenuStripItemUI FindMenuItem(string label)
    {
        return UnityEngine.Object.FindObjectsOfType<MenuStripItemUI>().FirstOrDefault(i => i.gameObject.activeInHierarchy && i.itemData != null && i.itemData.name.StartsWith(label));
    }

    static void Pointer<T>(GameObject target, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition, pointerPress = target };
        ExecuteEvents.Execute(target, data, handler);
    }

    static void Click(string rest)
    {
        string[] parts = rest.Split(' ', 2);
        string[] name = parts[0].Split('.', 2);
        MonoBehaviour component = Component(name[0]);
        string[] path = name[1].Split('/', 2);
        object value = component.GetType().GetField(path[0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(component);
        // "field/child" names a child of that widget or object by its path: a button that no field holds.
        if (path.Length > 1) value = (value is GameObject parent ? parent.transform : ((Component)value).transform).Find(path[1]);
        GameObject clicked = value is Component widget ? widget.gameObject : value as GameObject;
        if (clicked != null)
        {
            // A click as the input module sends it: pointer down (which selects, and focuses an input field), up, click.
            Pointer(clicked, ExecuteEvents.pointerDownHandler);
            Pointer(clicked, ExecuteEvents.pointerUpHandler);
            Pointer(clicked, ExecuteEvents.pointerClickHandler);
            return;
        }
        string[] args = parts.Length > 1 ? parts[1].Split(' ') : new string[0];
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .First(m => m.Name == name[1] && m.GetParameters().Length == args.Length + (m.GetParameters().LastOrDefault()?.ParameterType == typeof(PointerEventData) ? 1 : 0));
        // A pointer handler (OnPointerEnter, ...) gets the event data of the pointer where the mouse is.
        object[] values = method.GetParameters().Select((p, i) => i == args.Length ? new PointerEventData(EventSystem.current) { position = Input.mousePosition }
            : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object result = method.Invoke(component, values);
        if (result is System.Collections.IEnumerator routine) component.StartCoroutine(routine);
    }

    static MonoBehaviour Component(string typeName)
    {
        var all = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true).Where(c => c.GetType().Name == typeName).ToList();
        if (all.Count == 0) throw new ArgumentException("no component " + typeName);
        return all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all[0];
    }

    // "Component.field value" -> the widget in that field and the value text.
    static (object, string) Target(string rest)
    {
        string[] parts = rest.Split(' ', 2);
        string[] name = parts[0].Split('.', 2);
        MonoBehaviour component = Component(name[0]);
        var field = component.GetType().GetField(name[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (field == null) throw new ArgumentException("no field " + parts[0]);
        return (field.GetValue(component), parts.Length > 1 ? parts[1] : "");
    }

    static void Pick(TMP_Dropdown dropdown, string text)
    {
        int index = dropdown.options.FindIndex(o => o.text == text);
        if (index < 0) index = dropdown.options.FindIndex(o => o.text.StartsWith(text));
        if (index < 0) { Console.WriteLine("No option: " + text); return; }
        dropdown.value = index;
    }

    static void Select(string rest)
    {
        string[] parts = rest.Split(' ');
        KeyCode modifier = Modifier(parts);
        if (modifier != KeyCode.None) Input.SetKey(modifier, true);
        Pointer(Timeline.GetChild(int.Parse(parts[0])).gameObject, ExecuteEvents.pointerClickHandler);
        NextFrame();
        if (modifier != KeyCode.None) Input.SetKey(modifier, false);
    }

    static KeyCode Modifier(string[] parts)
    {
        if (parts.Contains("ctrl")) return KeyCode.LeftControl;
        if (parts.Contains("shift")) return KeyCode.LeftShift;
        return KeyCode.None;
    }

    static void Key(string rest)
    {
        string[] parts = rest.Split(' ');
        KeyCode modifier = Modifier(parts);
        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), parts[0], true);
        if (modifier != KeyCode.None) Input.SetKey(modifier, true);
        Input.SetKey(key, true);
        NextFrame();
        Input.SetKey(key, false);
        NextFrame();
        if (modifier != KeyCode.None) Input.SetKey(modifier, false);
    }

    // mouse move|down|drag|up x y [right], mouse scroll x y delta: sets Input's mouse position, button and wheel (what
    // PhobiaRect, the eyedropper, RightPopMenu and ScrollbarController poll) and, as Unity's input module does, raycasts
    // the UI and sends the pointer events to the topmost Graphic under the point: exit/enter as the hovered object
    // changes, down, drag, up and click, and the wheel to the first handler from there up.
    static GameObject hovered;
    static PointerEventData press;

    static void Mouse(string rest)
    {
        string[] parts = rest.Split(' ');
        var position = new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
        var button = parts.Contains("right") ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left;
        Vector2 delta = position - (Vector2)Input.mousePosition;
        Input.mousePosition = new Vector3(position.x, position.y, 0);
        if (parts[0] == "down") Input.SetMouseButton((int)button, true);
        if (parts[0] == "up") Input.SetMouseButton((int)button, false);
        GameObject over = RaycastUI(position);
        var data = parts[0] == "down" ? new PointerEventData(EventSystem.current) { button = button, pressPosition = position, eligibleForClick = true } : press ?? new PointerEventData(EventSystem.current);
        (data.position, data.delta) = (position, delta);
        Hover(over, data);
        if (parts[0] == "scroll")
        {
            Input.mouseScrollDelta = data.scrollDelta = new Vector2(0f, float.Parse(parts[3], CultureInfo.InvariantCulture));
            ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.scrollHandler);
        }
        if (parts[0] == "down")
        {
            press = data;
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            (data.rawPointerPress, data.pointerDrag) = (over, ExecuteEvents.GetEventHandler<IDragHandler>(over));
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
        }
        if (parts[0] == "drag" && press != null && press.pointerDrag != null)
        {
            if (!press.dragging) ExecuteEvents.Execute(press.pointerDrag, press, ExecuteEvents.beginDragHandler);
            press.dragging = true;
            ExecuteEvents.Execute(press.pointerDrag, press, ExecuteEvents.dragHandler);
        }
        if (parts[0] == "up" && press != null)
        {
            ExecuteEvents.Execute(press.pointerPress, press, ExecuteEvents.pointerUpHandler);
            if (!press.dragging && press.pointerPress != null && press.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
                ExecuteEvents.Execute(press.pointerPress, press, ExecuteEvents.pointerClickHandler);
            if (press.dragging) ExecuteEvents.Execute(press.pointerDrag, press, ExecuteEvents.endDragHandler);
            press = null;
        }
    }

    // The topmost raycast target under the point: the last in depth-first order under the root canvases, leaving out
    // what lies under a CanvasGroup that does not block raycasts.
    static GameObject RaycastUI(Vector2 point)
    {
        GameObject top = null;
        void Walk(Transform t)
        {
            if (!t.gameObject.activeInHierarchy || t.GetComponent<CanvasGroup>() is CanvasGroup group && !group.blocksRaycasts) return;
            Graphic g = t.GetComponent<Graphic>();
            if (g != null && g.enabled && g.raycastTarget && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, point)) top = t.gameObject;
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i));
        }
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            if (canvas.transform.parent == null || canvas.transform.parent.GetComponentInParent<Canvas>() == null) Walk(canvas.transform);
        return top;
    }

    // Exit to the old hovered object and its parents that do not hold the new one, enter to the new one's likewise.
    static void Hover(GameObject over, PointerEventData data)
    {
        if (over == hovered) return;
        for (Transform t = hovered != null ? hovered.transform : null; t != null && !(over != null && over.transform.IsChildOf(t)); t = t.parent)
            ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
        data.pointerEnter = over;
        for (Transform t = over != null ? over.transform : null; t != null && !(hovered != null && hovered.transform.IsChildOf(t)); t = t.parent)
            ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
        hovered = over;
    }

    static void Show(string what)
    {
        if (what == "title")
        {
            var text = new System.Text.StringBuilder(1024);
            GetWindowText(0, text, text.Capacity);
            Console.WriteLine("title: " + text);
            return;
        }
        if (what == "timeline")
        {
            Transform timeline = Timeline;
            for (int i = 0; i < timeline.childCount; i++)
            {
                GameObject thumb = timeline.GetChild(i).gameObject;
                ImageBlueCat cat = thumb.GetComponent<ImageBlueCat>();
                ImageSelector selector = thumb.GetComponent<ImageSelector>();
                Console.WriteLine("timeline " + i + ": " + (cat ? cat.imageURL : thumb.name) + (selector && selector.selected ? " [selected]" : "")
                    + (thumb.GetComponent<Button>().interactable ? "" : " [inactive]"));
            }
            Console.WriteLine("timeline: " + timeline.childCount + " thumbnails");
            return;
        }
        var (o, _) = Target(what);
        Console.WriteLine(what + ": " + Describe(o));
    }

    static string Describe(object o)
    {
        switch (o)
        {
            case null: return "(none)";
            case TMP_InputField input: return (input.textComponent != null ? input.textComponent.text : input.text) + (input.interactable ? "" : " [disabled]");
            case TMP_Text text: return text.text + (text.enabled ? "" : " [hidden]");
            case Text text: return text.text + (text.enabled ? "" : " [hidden]");
            case Toggle toggle: return (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : " [disabled]");
            case Scrollbar bar: return bar.value.ToString("0.###", CultureInfo.InvariantCulture);
            case Slider slider: return slider.value.ToString(CultureInfo.InvariantCulture) + (slider.interactable ? "" : " [disabled]");
            case TMP_Dropdown dropdown: return (dropdown.value >= 0 && dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "") + (dropdown.interactable ? "" : " [disabled]");
            case Button button: return button.interactable ? "enabled" : "disabled";
            case GameObject go: return go.activeInHierarchy ? "shown" : "hidden";
            case Graphic graphic: return "color " + graphic.color;
            case Animator animator: return animator.name + ": " + animator.GetCurrentAnimatorStateInfo(0).stateName;
            case Transform transform: return "at " + transform.position;
            // A list shows each element; an element object with a graphic shows the graphic.
            case System.Collections.IList list: return string.Join(", ", list.Cast<object>().Select(e => Describe(e is GameObject g && g.GetComponent<Graphic>() != null ? g.GetComponent<Graphic>() : e)));
            default: return o.ToString();
        }
    }
}
