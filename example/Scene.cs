// The host's part that Unity's editor and player play: builds the game's scene in code (the
// objects, child layouts and inspector data that the scripts use), starts it, and runs typed
// commands. Art and sound are blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CompleteProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Scene
{
    public readonly GameManager manager;
    readonly TextWriter output;
    readonly Transform canvas;
    readonly List<GameObject> screens = new List<GameObject>();

    // Builds the scene, loads the prefs from the file (none: a first launch) and wakes it.
    public static Scene Build(string prefsFile, TextWriter output = null)
    {
        // Static fields go back first, so nothing an earlier Build in the same process left in
        // them reaches the new scene.
        ResetStatics();
        Host.Reset();
        Host.Out = output ?? Console.Out;
        PlayerPrefs.Load(prefsFile);
        var scene = new Scene(output ?? Console.Out);
        // Waking comes last, so the scripts see the loaded prefs and a scene whose fields are all
        // filled.
        Host.Load();
        return scene;
    }

    static Dictionary<FieldInfo, object> declared;

    // A new launch starts with the scripts' static fields as they are declared.
    static void ResetStatics()
    {
        // This runs only on the first call, so the values are the ones the fields held before any
        // scene ran. Constants cannot be set and readonly fields are not reassigned, so both are
        // left out. Open generic types are skipped because their static fields have no value to
        // read.
        declared ??= typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        foreach (var field in declared) field.Key.SetValue(null, field.Value);
        // Each launch starts with ads that finish and a fixed price for each of the four
        // purchases.
        UnityEngine.Advertisements.Advertisement.nextResult = UnityEngine.Advertisements.ShowResult.Finished;
        UnityPurchasing.catalogue.Clear();
        UnityPurchasing.catalogue[Purchases.doubleCoinsPurchaseString] = 1.99m;
        UnityPurchasing.catalogue[Purchases.unlimitedShieldsPurchaseString] = 0.99m;
        UnityPurchasing.catalogue[Purchases.unlimitedVisionsPurchaseString] = 0.99m;
        UnityPurchasing.catalogue[Purchases.unlimitedWealthPurchaseString] = 0.99m;
    }

    Scene(TextWriter output)
    {
        this.output = output;
        canvas = new GameObject("Canvas").transform;
        GameManager gm = manager = new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("DataManager").AddComponent<DataManager>();
        new GameObject("Purchases").AddComponent<Purchases>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // The EventSystem object made just above is the newest root.
        EventSystem.current = Host.Roots.Last().GetComponent<EventSystem>();

        Translator translator = new GameObject("Translator").AddComponent<Translator>();
        translator.layerNamesEnglish = new List<string> { "SURFACE", "THIN ICE", "BLUE ICE", "DEEP ICE", "BLACK ICE", "THE ABYSS" };
        translator.layerNamesFinnish = new List<string> { "PINTA", "OHUT JÄÄ", "SININEN JÄÄ", "SYVÄ JÄÄ", "MUSTA JÄÄ", "SYVYYS" };

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.potionSounds = new List<AudioClip> { new AudioClip("potionSound1"), new AudioClip("potionSound2"), new AudioClip("potionSound3") };
        // Fill runs after the potion sounds are set because it only fills fields that are still
        // null.
        Fill(sound, sound.transform);

        // Every screen starts closed but the menu.
        foreach (FieldInfo field in typeof(GameManager).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name.EndsWith("Screen")))
        {
            // Screens are made before any Fill, because Fill parents GameManager's remaining
            // fields under them by name.
            var screen = new GameObject(field.Name, canvas);
            screen.SetActive(field.Name == "menuScreen");
            field.SetValue(gm, screen);
            screens.Add(screen);
        }

        // The bar: a full collider for each steel bar, the bottom collider and the burners.
        gm.hotObjectHolder = new GameObject("hotObjectHolder");
        Transform bar = gm.hotObjectHolder.transform;
        // Index i is steel bar i in these three lists and in the eight full colliders, so each
        // list needs eight entries. For example, bar 7 needs 5000 and gives 3 shields.
        gm.bottomColliderWidths = new List<float> { 0.5f, 0.55f, 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.9f };
        gm.steelbarRequirements = new List<int> { 0, 250, 500, 1000, 1500, 2000, 3000, 5000 };
        gm.steelbarBombShieldAmounts = new List<int> { 0, 0, 1, 1, 1, 2, 2, 3 };
        gm.steelbarSprites = Sprites("steelbar", 8);
        gm.steelbarFullCollidersHolder = new GameObject("steelbarFullCollidersHolder", bar);
        for (int i = 0; i < 8; i++)
        {
            var full = new GameObject(i + "", gm.steelbarFullCollidersHolder.transform) { tag = "HotObject" };
            full.AddComponent<BoxCollider2D>().size = new Vector2(gm.bottomColliderWidths[i], 1);
            full.AddComponent<HotObjectScript>().fullCollider = true;
        }
        gm.steelbarBottomCollider = new GameObject("steelbarBottomCollider", bar).AddComponent<BoxCollider2D>();
        gm.steelbarBottomCollider.transform.localPosition = new Vector3(0, -0.5f);
        gm.steelbarBottomCollider.size = new Vector2(0.5f, 0.2f);
        HotObjectScript bottom = gm.steelbarBottomCollider.gameObject.AddComponent<HotObjectScript>();
        Fill(bottom, bottom.transform);
        // Burner i uses entry i of both lists, so each list holds five entries, matching the five
        // animator children below.
        gm.burnerPricesList = new List<int> { 0, 150, 400, 900, 2000 };
        gm.burnerPowerList = new List<int> { 3, 4, 5, 6, 7 };
        gm.burnerSpritesList = Sprites("burner", 5);
        gm.burnerHolder = new GameObject("burnerHolder", bar);
        for (int i = 0; i < 5; i++) new GameObject(i + "", gm.burnerHolder.transform).AddComponent<Animator>();

        // Two holes; GameManager.Start copies them up to 39.
        gm.collectiblesHolder = new GameObject("collectiblesHolder");
        for (int i = 0; i < 2; i++) Hole(gm.collectiblesHolder.transform);
        gm.tutorialWaterPocketPositions = new List<Vector2>();
        gm.tutorialWaterPocketIdentifiers = new List<string>();
        for (int i = 0; i < 39; i++)
        {
            // Coins to 20, hot pockets to 65, cold ones to 108, mines to 150, then hot again.
            // With no steering the bar meets those at x 0 and passes the others.
            string kind = i < 3 ? "Coins" : i < 14 ? "Hot" : i < 24 ? "Cold" : i < 34 ? "Mine" : "Hot";
            // Hot pockets sit at x 0 except number 8. Cold pockets and mines alternate by parity
            // between 2.4 and -2.4, except numbers 18 and 28, which sit at 0.
            float x = kind == "Hot" ? (i == 8 ? 2.4f : 0) : kind == "Coins" ? 0 : (i == 18 || i == 28 ? 0 : (i % 2 == 0 ? 2.4f : -2.4f));
            // The coins are at y -8, -13 and -18. Pockets 3 to 33 are 4 apart, from -28 to -148.
            // The last five run from -155 to -171.
            float y = i < 3 ? -8 - 5 * i : i < 34 ? -28 - 4 * (i - 3) : -155 - 4 * (i - 34);
            gm.tutorialWaterPocketPositions.Add(new Vector2(x, y));
            gm.tutorialWaterPocketIdentifiers.Add(kind);
        }

        gm.backgroundHolder = new GameObject("backgroundHolder");
        gm.background1 = Background(gm.backgroundHolder.transform, "background1");
        gm.background2 = Background(gm.backgroundHolder.transform, "background2");
        gm.background3 = Background(gm.backgroundHolder.transform, "background3");
        // Sixty colours that darken with depth: entry 0 is (0.6, 0.8, 1) and entry 59 is about
        // (0.11, 0.21, 0.26).
        gm.backgroundColors = Enumerable.Range(0, 60).Select(i => new Color(0.6f - i / 120f, 0.8f - i / 100f, 1 - i / 80f)).ToList();
        gm.speedIncreases = new List<float> { 0.5f, 0.5f, 0.5f, 0.4f, 0.4f, 0.4f, 0.3f, 0.3f, 0.3f, 0.3f };

        // The burner and steel-bar lists: rows 400 apart, scrolled so that the chosen row sits
        // in the middle of the screen at the position UpdateBurnerAndSteelbarScrollRects sets.
        gm.burnerUiMasterHolder = new GameObject("burnerUiMasterHolder", gm.menuScreen.transform);
        gm.steelbarUiMasterHolder = new GameObject("steelbarUiMasterHolder", gm.menuScreen.transform);
        // Only the burner list shows at first.
        gm.steelbarUiMasterHolder.SetActive(false);
        gm.burnerScrollRect = List(gm.burnerUiMasterHolder, "burnerScrollRect", 5, 0.22f, true);
        gm.steelbarScrollRect = List(gm.steelbarUiMasterHolder, "steelbarScrollRect", 8, 0.13285714f, false);
        gm.burnerUiHolder = gm.burnerScrollRect.content.gameObject;
        gm.steelbarUiHolder = gm.steelbarScrollRect.content.gameObject;

        // The map: a card for each section and a layer sign every 11th.
        gm.mapListHolder = Map(gm.gameOverScreen.transform, "mapListHolder");
        gm.storeTab4content = new GameObject("storeTab4content", gm.storeScreen.transform);
        gm.upgradeMapListHolder = Map(gm.storeTab4content.transform, "upgradeMapListHolder");

        gm.temperatureFlamesHolder = new GameObject("temperatureFlamesHolder", canvas);
        // Ten flames and three shields; three is the most shields any steel bar gives.
        gm.temperatureFlames = Icons(gm.temperatureFlamesHolder.transform, "flame", 10);
        gm.bombShields = Icons(gm.temperatureFlamesHolder.transform, "shield", 3);

        gm.rewardHolders = new List<GameObject>();
        // Six holders, one per curtain, because a chest draws at most six rewards.
        for (int i = 0; i < 6; i++)
        {
            var holder = new GameObject("reward" + i, gm.rewardScreen.transform);
            holder.AddComponent<Animator>();
            Add<Image>(holder, "1/1");
            Add<Text>(holder, "1/3");
            // Making 1/4 also makes the plain child 1/2, which BuildRewardCurtains switches on and
            // off.
            Add<Text>(holder, "1/4");
            gm.rewardHolders.Add(holder);
        }
        gm.addMoneyItems = Items("addMoneyItem");
        gm.addDiamondsItems = Items("addDiamondsItem");

        // This runs last so every field set above is kept; the rest get placeholders under their
        // screens.
        Fill(gm, canvas);
        // cameraHolder is one of the objects Fill has just made.
        gm.cameraHolder.AddComponent<Camera>();
        Camera.main = gm.cameraHolder.GetComponent<Camera>();
    }

    static List<Sprite> Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToList();

    static GameObject Background(Transform holder, string name)
    {
        var tile = new GameObject(name, holder);
        for (int i = 0; i < 4; i++) new GameObject(i + "", tile.transform).AddComponent<SpriteRenderer>();
        return tile;
    }

    // A hole: child 0 is the tagged water collider, child 1 holds the 15 abilities, child 2 the
    // trigger across the lake; the rest of its parts are filled in below them.
    void Hole(Transform holder)
    {
        var hole = new GameObject("hole", holder);
        hole.SetActive(false);
        HoleScript script = hole.AddComponent<HoleScript>();
        script.circleCol = new GameObject("water", hole.transform) { tag = "Water" }.AddComponent<CircleCollider2D>();
        script.circleCol.radius = 1;
        script.holeAbilityHolder = new GameObject("holeAbilityHolder", hole.transform);
        // Fifteen ability slots, one child each.
        for (int i = 0; i < 15; i++) new GameObject(i + "", script.holeAbilityHolder.transform);
        script.enterTriggerHolder = new GameObject("enterTriggerHolder", hole.transform);
        script.triggerBox = script.enterTriggerHolder.AddComponent<BoxCollider2D>();
        script.triggerBox.size = new Vector2(20, 2);
        script.enterTriggerHolder.AddComponent<HoleTriggerScript>().errorFlashAnimator = script.enterTriggerHolder.AddComponent<Animator>();
        Fill(script, hole.transform);
    }

    ScrollRect List(GameObject master, string name, int rows, float step, bool burners)
    {
        ScrollRect scroll = new GameObject(name, master.transform).AddComponent<ScrollRect>();
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(Screen.width, 400);
        scroll.content = (RectTransform)new GameObject(burners ? "burnerUiHolder" : "steelbarUiHolder", scroll.transform).transform;
        // The scroll range is the content width less the viewport width, which is 400 / step. Each
        // 400-wide row therefore moves the normalized position by exactly step. With 0.22, row 4
        // sits at 0.88; with 0.13285714, row 7 sits at 0.93.
        scroll.content.sizeDelta = new Vector2(Screen.width + 400 / step, 400);
        for (int i = 0; i < rows; i++)
        {
            var row = new GameObject(i + "", scroll.content);
            row.transform.localPosition = new Vector3(Screen.width / 2 + 400 * i, 0);
            row.AddComponent<Animator>();
            ListElement element = row.AddComponent<ListElement>();
            element.thisElementHasBurner = burners;
            element.thisElementHasSteelbar = !burners;
            Add<Image>(row, "1/0/0");
            if (burners) Add<Text>(row, "1/1/0");
            Add<Text>(row, "2/0/1/0");
            Add<Transform>(row, "2/0/2");
        }
        return scroll;
    }

    static GameObject Map(Transform parent, string name)
    {
        var list = new GameObject(name, parent);
        for (int i = 0; i < 60; i++)
        {
            var card = new GameObject(i + "", list.transform);
            card.SetActive(false);
            foreach (string path in new[] { "0", "0/0" }) Add<Image>(card, path);
            foreach (string path in new[] { "0/1/4", "0/4/8", "0/5/3/0", "0/5/6/0", "0/6/3/0", "0/6/6/0", "0/9" }) Add<Text>(card, path);
            // 0/5/5/2, 0/5/2/6, 0/6/5/2 and 0/6/2/2 are the "new" markers that UpdateMapNews
            // toggles on every card but the first.
            foreach (string path in new[] { "0/5/2/6", "0/5/5/2", "0/5/7", "0/6/2/2", "0/6/5/2", "0/6/7", "0/10" }) Add<Transform>(card, path);
            Add<Animator>(card, "0/7");
        }
        return list;
    }

    static List<GameObject> Icons(Transform holder, string name, int count)
    {
        var icons = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // Icons are laid out 40 units apart, going left from the first.
            var icon = new GameObject(name + i, holder);
            ((RectTransform)icon.transform).anchoredPosition = new Vector2(-40 * i, 0);
            icon.AddComponent<Animator>();
            icon.AddComponent<FlameBombElement>();
            icons.Add(icon);
        }
        return icons;
    }

    List<GameObject> Items(string name)
    {
        var items = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            var item = new GameObject(name + i, canvas);
            item.AddComponent<Animation>();
            item.SetActive(false);
            items.Add(item);
        }
        return items;
    }

    // Makes the children along PATH (child indices, named by them) and adds T to the last.
    static T Add<T>(GameObject root, string path) where T : Component
    {
        Transform t = root.transform;
        // Missing children are made in order and named by their index, so the index always exists.
        // Children made by an earlier path are reused, so paths with a common prefix share
        // objects.
        foreach (int index in path.Split('/').Select(int.Parse))
        {
            while (t.childCount <= index) new GameObject(t.childCount + "", t);
            t = t.GetChild(index);
        }
        // Every object already has a Transform, so that one is returned rather than added.
        return typeof(T) == typeof(Transform) ? (T)(Component)t : (T)t.gameObject.AddComponent(typeof(T));
    }

    // Gives every public object field that the build left empty an object of its own, under
    // the screen whose name it starts with (or under ROOT), as the scene's inspector would.
    void Fill(object script, Transform root)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields the build has already set are kept, so a script's values must be set before
            // its Fill.
            if (field.GetValue(script) != null) continue;
            // The prefix is each screen's name with "Screen" removed. When several prefixes match,
            // the longest one wins.
            GameObject screen = screens.Where(s => field.Name.StartsWith(s.name.Replace("Screen", ""))).OrderBy(s => -s.name.Length).FirstOrDefault();
            Transform parent = script is GameManager && screen != null ? screen.transform : root;
            Type type = field.FieldType;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                Type item = type.GetGenericArguments()[0];
                // A list gets one element, named after the field plus "0". Lists of other item
                // types stay empty.
                if (item == typeof(GameObject) || typeof(Component).IsAssignableFrom(item)) list.Add(Make(item, field.Name + "0", parent));
                field.SetValue(script, list);
            }
            else if (type == typeof(Sprite)) field.SetValue(script, new Sprite(field.Name));
            else if (type == typeof(AudioClip)) field.SetValue(script, new AudioClip(field.Name));
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) field.SetValue(script, Make(type, field.Name, parent));
        }
    }

    static object Make(Type type, string name, Transform parent)
    {
        var g = new GameObject(name, parent);
        return type == typeof(GameObject) ? g : g.AddComponent(type);
    }

    // Runs one typed command and writes what it prints to the output.
    public void Run(string line)
    {
        // Runs of spaces are ignored, and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "": break;
                case "wait": Host.Run(Number(words, 1)); break;
                case "hold":
                    // "left" presses at a quarter of the width and "right" at three quarters, both
                    // at mid height. On a 1080-wide screen that is 270 or 810.
                    Input.mousePosition = new Vector3(Screen.width * (Side(words[1], "left", "right") ? 0.25f : 0.75f), Screen.height / 2);
                    Input.touching = true;
                    Host.Run(Number(words, 2));
                    Input.Release();
                    break;
                case "key":
                    Input.keys.Add(Side(words[1], "a", "d") ? KeyCode.A : KeyCode.D);
                    Host.Run(Number(words, 2));
                    Input.Release();
                    break;
                case "click": Click(words); break;
                case "select": EventSystem.current.currentSelectedGameObject = Find(words[1]); break;
                case "scroll": Scroll(words[1], Number(words, 2)); break;
                case "show": Show(words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1) : ""); break;
                case "seed": UnityEngine.Random.InitState(int.Parse(words[1])); break;
                default: output.WriteLine("unknown command: " + words[0] + " (wait, hold, key, click, select, scroll, show, seed)"); break;
            }
        }
        catch (Exception e)
        {
            // A missing word or a bad number ends only this command, not the session.
            output.WriteLine("cannot run '" + line + "': " + e.Message);
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" read the same under any locale.
    /// </summary>
    static float Number(string[] words, int at) => float.Parse(words[at], System.Globalization.CultureInfo.InvariantCulture);

    static bool Side(string word, string first, string second)
    {
        if (word != first && word != second) throw new ArgumentException("say " + first + " or " + second);
        return word == first;
    }

    // Calls a scene component's button handler, as a Button's onClick does.
    void Click(string[] words)
    {
        string[] name = words[1].Split('.');
        // This takes the first component whose type name matches, searching each root depth first,
        // in root order.
        Component target = Host.Roots.SelectMany(r => All(r.transform)).SelectMany(g => g.Components).FirstOrDefault(c => c.GetType().Name == name[0]);
        // A name without a dot throws here, and Run reports it. Only public methods are found.
        MethodInfo method = target?.GetType().GetMethod(name[1]);
        if (method == null) throw new ArgumentException("no handler " + words[1]);
        try
        {
            // Handlers take either no argument or one int, read from the third word.
            method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { int.Parse(words[2]) });
        }
        catch (TargetInvocationException e)
        {
            // An exception inside the handler is logged, as Unity logs one thrown from onClick,
            // and the command still counts as run.
            Debug.LogError(e.InnerException);
        }
    }

    // Drags a list; the map's scroll rect tells the sliders, as its onValueChanged does.
    void Scroll(string list, float position)
    {
        if (list == "burner") manager.burnerScrollRect.horizontalNormalizedPosition = position;
        else if (list == "steelbar") manager.steelbarScrollRect.horizontalNormalizedPosition = position;
        else if (list == "map")
        {
            (manager.storeScreen.activeInHierarchy ? manager.storeMapScrollRect : manager.mapScrollRect).verticalNormalizedPosition = position;
            manager.UpdateSliders();
        }
        else throw new ArgumentException("say burner, steelbar or map");
        // One 0.02 s step lets the scene react to the new position.
        Host.Step(0.02f);
    }

    void Show(string filter)
    {
        // An empty filter matches every path.
        foreach (GameObject screen in screens.Where(s => s.activeInHierarchy)) output.WriteLine("screen: " + screen.name);
        foreach (GameObject g in Host.Roots.SelectMany(r => All(r.transform)).Where(g => g.activeInHierarchy && g.GetComponent<Text>() != null))
        {
            string path = Path(g.transform);
            if (path.Contains(filter)) output.WriteLine(path + ": " + g.GetComponent<Text>().text);
        }
    }

    /// <summary>
    /// Each object comes before its children, and children come in sibling order.
    /// </summary>
    static IEnumerable<GameObject> All(Transform t) => new[] { t.gameObject }.Concat(t.Cast<Transform>().SelectMany(All));

    static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;

    // A path starts at a root object or at one of GameManager's fields, then names children by
    // name or index.
    public GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        // A root with this name wins over a GameManager field of the same name. The field must be
        // public.
        object start = (object)Host.Roots.FirstOrDefault(r => r.name == parts[0]) ?? typeof(GameManager).GetField(parts[0])?.GetValue(manager);
        Transform t = (start as GameObject)?.transform ?? (start as Component)?.transform ?? throw new ArgumentException("no object " + parts[0]);
        foreach (string part in parts.Skip(1))
        {
            // A child's name is tried before its index, so a child whose name is another child's
            // index is found by name.
            t = t.Cast<Transform>().FirstOrDefault(c => c.gameObject.name == part) ?? (int.TryParse(part, out int i) && i < t.childCount ? t.GetChild(i) : null);
            if (t == null) throw new ArgumentException("no object " + part + " in " + path);
        }
        return t.gameObject;
    }
}
