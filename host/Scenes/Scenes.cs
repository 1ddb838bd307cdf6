// The scenes: Title (press-start and the language choice), Loader (splash steps, save slots, loading screen), Credits and Cinematic; the shared managers and the prefabs the code loads.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    // Kept across scenes (their scripts call DontDestroyOnLoad): saves, Steam, the audio controller.
    static void Keepers()
    {
        // Keepers runs only from Title, before that scene's event system and camera, so these
        // managers exist before any later scene is built.
        var m = Builder.Go("Managers");
        m.Add<SaveLoadManager>();
        m.Add<SteamArida>();
        // The effects array below is built in this list's order, so each clip's position in
        // effects is its position here; inserting a name in the middle moves every clip after it.
        var fx = new[] { "catingueira", "canastra", "respawn", "portao_madeira", "cicera_coco_7", "objetivo_completo", "oratorio",
            "estandarte_1", "estandarte_2", "estandarte_3", "estandarte_4", "cruzar_fumaca_sem_veu", "tela_morte" };
        // Each random group takes its name from the list and loads its clips from Audio/Sfx/<name>
        // with the count 2, e.g. "galinhas" reads from Audio/Sfx/galinhas.
        var groups = new[] { "cacua", "pisando_coco", "cicera_enxada", "cicera_facao", "fadiga", "espinhos", "galinhas" }
            .Select(n => new AudioController.RandomAudioGroup { name = n, clips = Builder.Clips("Audio/Sfx/" + n, 2) }).ToArray();
        // The two music clips go in as dialogo first and banquinho second, and the two sources are
        // children of the Managers object.
        m.Add<AudioController>("globalAudioSource", Source(m.transform, "GlobalAudio"), "dialogueAudioSource", Source(m.transform, "DialogueAudio"),
            "musics", new[] { Builder.Clip("Audio/Music/dialogo"), Builder.Clip("Audio/Music/banquinho") }, "effects", fx.Select(n => Builder.Clip("Audio/Sfx/" + n)).ToArray(), "randomAudioGroups", groups);
    }

    // Loader and the game scene each have one: the first (Title's, in Keepers) is kept across scenes, a later one only reloads the slots' summaries (its Awake) and goes.
    public static void Saves() => Builder.Go("SaveLoadManager").AddComponent<SaveLoadManager>();

    /// <summary>
    /// The source is put on a new child named as given; it stays silent until a script plays it
    /// unless playOnAwake is passed as true, which only the Theme source below does.
    /// </summary>
    public static AudioSource Source(Transform parent, string name, bool playOnAwake = false)
    {
        var s = Builder.Go(name, parent).AddComponent<AudioSource>();
        s.playOnAwake = playOnAwake;
        return s;
    }

    // SoundManager (one in Loader and one in the game scene): theme sources, pools of sources for the sound effects, the clip tables.
    public static SoundManager Sound()
    {
        // The two child groups are passed to SoundManager as transforms, so it reaches the sources
        // through these parents rather than through a list.
        var g = Builder.Go("SoundManager");
        var cam = Builder.Go("CameraSources", g.transform);
        var emit = Builder.Go("EmitterSources", g.transform);
        // Each of the six passes adds one Sfx source under CameraSources and one Sfx3D source
        // under EmitterSources, giving six of each, every one with its AudioClipData.
        for (int i = 0; i < 6; i++) { Source(cam.transform, "Sfx").gameObject.AddComponent<AudioClipData>(); Source(emit.transform, "Sfx3D").gameObject.AddComponent<AudioClipData>(); }
        // The template is built like the EmitterSources children, a non-playing AudioSource plus
        // AudioClipData, and is then made into the audioSourcePrefab below.
        var pre = new GameObject("Sfx3D"); pre.AddComponent<AudioSource>().playOnAwake = false; pre.AddComponent<AudioClipData>();
        // Every R call loads from Audio/Sfx/<n> with the count 3, e.g. R("cow") reads from
        // Audio/Sfx/cow.
        AudioClip[] R(string n) => Builder.Clips("Audio/Sfx/" + n, 3);
        // sfxList holds one clip for each FxIndexes name in the order Enum.GetNames gives, with
        // the lowercased name as its path, e.g. CLICK loads Audio/Sfx/click; adding an enum member
        // needs a clip at the matching path.
        return g.Add<SoundManager>("defaultTheme", Builder.Clip("Audio/Music/tema"), "dialogueTheme", Builder.Clip("Audio/Music/dialogo"),
            "sfxList", System.Enum.GetNames(typeof(SoundManager.FxIndexes)).Select(n => Builder.Clip("Audio/Sfx/" + n.ToLowerInvariant())).ToArray(),
            "cameraASources", cam.transform, "emittersASources", emit.transform, "audioSourcePrefab", Builder.Prefab(pre),
            "audioSource", Source(g.transform, "Theme", true), "secondAudioSource", Source(g.transform, "Theme2"),
            "birdsASFX", R("birds_a"), "birdsBSFX", R("birds_b"), "birdsCSFX", R("birds_c"), "goatsSFX", R("goat"), "cowsSFX", R("cow"),
            "cutSFX", R("cut"), "digSFX", R("dig"), "footstepGroundSFX", R("footstep_ground"), "footstepGrassSFX", R("footstep_grass"),
            "footstepBushSFX", R("footstep_bush"), "grindstoneSFX", R("grindstone"), "twigs", R("twigs"), "rocks", R("rocks"),
            "mov_Ab_Leve", R("mov_ab_leve"), "mov_turn", R("mov_turn"), "drink", R("drink"), "eat", R("eat"),
            "craftingPlacement", R("crafting_placement"), "chicken_sfx", R("chicken"));
    }

    /// <summary>
    /// Only one input module is added, the StandaloneInputModule.
    /// </summary>
    public static void EventSystem() { var e = Builder.Go("EventSystem"); e.AddComponent<EventSystem>(); e.AddComponent<StandaloneInputModule>(); }
    /// <summary>
    /// The MainCamera tag is what Unity's Camera.main looks up, and the AudioListener sits on the
    /// camera object; GameScene passes the name "Cameras" instead of the default.
    /// </summary>
    public static Camera Camera(string name = "Main Camera")
    {
        var c = Builder.Go(name); c.tag = "MainCamera";
        c.AddComponent<AudioListener>();
        return c.AddComponent<Camera>();
    }
    /// <summary>
    /// UITexts reads the uiTexts XML asset; Loader, Credits and the game scene each call it.
    /// </summary>
    public static LoadUITexts UITexts() => Builder.Go("LoadUITexts").Add<LoadUITexts>("file", Builder.Xml("uiTexts"));

    // Press-start (E loads Loader, Escape shows the language choice); the language choice (hover picks, click goes on to Loader).
    public static void Title()
    {
        Keepers();
        EventSystem();
        Camera();
        var c = Builder.Canvas("TitleCanvas").transform;
        var lang = Builder.Ui("Language", c, false);
        var press = Builder.Ui("PressStart", c);
        // The hidden language panel is passed to LoadSceneLoader as its scene field.
        press.Add<LoadSceneLoader>("scene", lang);
        Builder.Text(press.transform, "Label", "Press E to start  ·  Esc: language");
        // Item1 names each language's object and Item2 is the label shown; positions 0, 1 and 2
        // are Portuguese, English and Spanish, the same order as the pt, en and es sprites below.
        var names = new[] { ("Portuguese", "Português"), ("English", "English"), ("Spanish", "Español") };
        var imgs = new Image[3]; var toggles = new Toggle[3];
        for (int i = 0; i < 3; i++)
        {
            imgs[i] = Builder.Image(lang.transform, names[i].Item1);
            // The index given to LanguageUI is the image's position in imgs, which ChangeLanguage
            // receives as its languages array.
            imgs[i].gameObject.Add<LanguageUI>("index", i);
            toggles[i] = imgs[i].gameObject.AddComponent<Toggle>();
            Builder.Text(imgs[i].transform, "Label", names[i].Item2);
        }
        // The joystick button starts hidden with an empty label; it only reaches ChangeLanguage as
        // joystickButn.
        var pad = Builder.Ui("JoystickButton", lang.transform, false);
        Builder.Text(pad.transform, "Label");
        lang.Add<ChangeLanguage>("languages", imgs, "scene", "Loader", "joystickButn", pad,
            "disabledLanguages", new[] { "pt", "en", "es" }.Select(n => Builder.Sprite("Languages/" + n + "_off")).ToArray(),
            "enabledLanguages", new[] { "pt", "en", "es" }.Select(n => Builder.Sprite("Languages/" + n + "_on")).ToArray());
        // ToggleLanguage is given the three toggles in the same order as the images.
        var tl = lang.Add<ToggleLanguage>("toggles", toggles);
        // n is copied inside the loop so each listener keeps its own number; the English toggle (i
        // = 1) calls SwitchLanguage(2), and turning a toggle off does nothing.
        for (int i = 0; i < 3; i++) { int n = i + 1; toggles[i].onValueChanged.AddListener(on => { if (on) tl.SwitchLanguage(n); }); }
    }

    // A yes/no pop-up: ConfirmationPopup with its two mouse buttons, Yes (0) and No (1), each with a label.
    public static ConfirmationPopup YesNo(GameObject popup, out Text yesLabel, out Text noLabel)
    {
        // Each button's own transform serves as its highlighted transform, and its Idle child
        // image serves as the not-highlighted image and transform.
        var yes = Builder.Image(popup.transform, "Yes"); var yesIdle = Builder.Image(yes.transform, "Idle");
        var no = Builder.Image(popup.transform, "No"); var noIdle = Builder.Image(no.transform, "Idle");
        var conf = popup.Add<ConfirmationPopup>("yesNotHighlighted", yesIdle, "noNotHighlighted", noIdle, "yesHighlightedTransform", yes.transform, "noHighlightedTransform", no.transform,
            "yesNotHighlightedTransform", yesIdle.transform, "noNotHighlightedTransform", noIdle.transform, "clickSound", SoundManager.FxIndexes.CLICK, "mouseOverSound", SoundManager.FxIndexes.MOUSE_OVER);
        yes.gameObject.Add<ConfirmationButton>("parentClass", conf, "index", 0);
        no.gameObject.Add<ConfirmationButton>("parentClass", conf, "index", 1);
        // The labels are made after the buttons and handed back through the out parameters so the
        // caller sets their text; Slots passes them to PickSlot as confirmationYes and
        // confirmationNo.
        yesLabel = Builder.Text(yes.transform, "Label"); noLabel = Builder.Text(no.transform, "Label");
        return conf;
    }

    // Splash steps (MenusController + FadeImage), the save slots (PickSlot), the loading screen (FadeAndLoad).
    public static void Loader()
    {
        // Loader builds a fresh SaveLoadManager, SoundManager and LoadUITexts, the same trio the
        // game scene builds.
        Saves();
        Sound();
        UITexts();
        // The scene names loader is kept in a local because FadeAndLoad receives it as scenesNames
        // at the end.
        var names = Builder.Go("ScenesNames").AddComponent<LoadScenesNamesXML>();
        EventSystem();
        Camera().gameObject.AddComponent<CursorManager>();
        var c = Builder.Canvas("MenuCanvas").transform;
        // Both splash steps are built hidden, each returning its disabled FadeImage for the step
        // list below.
        var logo = Splash(c, "Logo", "Studio logo");
        var card = Splash(c, "TitleCard", "Title card");
        var slots = Builder.Ui("Slots", c, false);
        var pick = Slots(slots);
        // The steps run in array order, logo, title card, slots; the slots step reads the slots
        // object's CanvasGroup with GetComponent, so it relies on Slots, called above, having
        // called Group(0) on that object first.
        c.gameObject.Add<MenusController>("m_pickSlot", pick, "m_newGameIndex", 1, "steps", new[] {
            new MenusController.Step { stepObject = logo.gameObject, fadeScript = logo, showOnlyOnce = true },
            new MenusController.Step { stepObject = card.gameObject, fadeScript = card },
            new MenusController.Step { stepObject = slots, fadeScript = slots.Add<FadeImage>("canvasGroup", slots.GetComponent<CanvasGroup>()), canGoBack = true } });
        // The loading panel starts hidden, and its background gets a random one of the three
        // LoadingImages sprites.
        var loading = Builder.Ui("Loading", c, false);
        var bg = Builder.Ui("LoadingScreen", loading.transform);
        var img = Builder.Image(bg.transform, "Background");
        bg.Add<PickRandomImage>("imageToChange", img, "possibleImages", LoadingImages());
        var label = Builder.Text(bg.transform, "Label");
        // m_texts and m_IDs are paired by position, so the label's text comes from the single ID
        // given.
        bg.Add<TranslateText>("m_texts", new[] { label }, "m_IDs", new[] { 29 });
        // The fade image starts transparent and disabled, and is handed to FadeAndLoad.
        var fade = Builder.Image(c, "Fade");
        fade.color = Color.clear; fade.enabled = false;
        // sceneToLoad is 1, the Game entry's build index in the picker's list.
        c.gameObject.Add<FadeAndLoad>("bgLoad", bg.Group(0), "fadeImage", fade, "scenesNames", names, "previousMenu", slots, "sceneToLoad", 1);
    }
    public static Sprite[] LoadingImages() => new[] { Builder.Sprite("Loading/l1"), Builder.Sprite("Loading/l2"), Builder.Sprite("Loading/l3") };

    /// <summary>
    /// The image's sprite path is built from the step name, e.g. "Logo" loads Logos/Logo.
    /// </summary>
    static FadeImage Splash(Transform c, string name, string text)
    {
        var g = Builder.Ui(name, c, false);
        Builder.Image(g.transform, "Image", "Logos/" + name);
        Builder.Text(g.transform, "Label", text);
        var f = g.Add<FadeImage>("fadeOnAwake", true, "canvasGroup", g.Group(0), "fadeSpeed", 1f, "fadeOut", true, "waitTime", 1f, "deactivateObj", true);
        // The FadeImage is disabled right after being added, then returned for MenusController's
        // step.
        f.enabled = false;
        return f;
    }

    /// <summary>
    /// Slots builds NUM_SLOTS SlotSave entries, each with its own index and a link back to the
    /// PickSlot, then the delete pop-up and hints, and only then wires all of them into PickSlot
    /// with one Set call.
    /// </summary>
    static PickSlot Slots(GameObject g)
    {
        var cg = g.Group(0);
        var pick = g.AddComponent<PickSlot>();
        var slots = new SlotSave[SaveLoadManager.NUM_SLOTS];
        for (int i = 0; i < SaveLoadManager.NUM_SLOTS; i++)
        {
            var s = Builder.Image(g.transform, "Slot" + i);
            var border = Builder.Image(s.transform, "Border");
            // The glow is hidden at start and passed to SlotSave both as an image and as a rect.
            var glow = Builder.Image(s.transform, "Glow"); glow.enabled = false;
            slots[i] = s.gameObject.Add<SlotSave>("glow", glow.rectTransform, "glowImg", glow, "emptyText", Builder.Text(s.transform, "Empty"),
                "questNameText", Builder.Text(s.transform, "Quest"), "infoText", Builder.Text(s.transform, "Info"), "face", Builder.Image(s.transform, "Face"),
                "pickSlotScript", pick, "index", i, "borderRect", border.rectTransform);
        }
        // The delete pop-up starts hidden; its canvas group goes to PickSlot as
        // deleteConfirmPopup.
        var popup = Builder.Ui("DeletePopup", g.transform, false);
        var pcg = popup.Group(0);
        var conf = YesNo(popup, out var yes, out var no);
        var hints = Builder.Ui("Hints", g.transform);
        var del = Builder.Ui("DeleteHint", hints.transform);
        // Filled slots use the warm colours, selected brighter than unselected, and empty slots
        // use gray.
        pick.Set("slots", slots, "selectedFilledSlotBG", new Color(1f, 0.9f, 0.6f), "notSelectedFilledSlotBG", new Color(0.8f, 0.7f, 0.5f), "emptySlotBG", Color.gray,
            "title", Builder.Text(g.transform, "Title"), "backButtonText", Builder.Text(hints.transform, "BackHint"), "playButtonText", Builder.Text(hints.transform, "PlayHint"),
            "eraseButtonText", Builder.Text(del.transform, "Label"), "m_deleteCanvasGroup", del.Group(),
            "deleteConfirmPopup", pcg, "confirmationText1", Builder.Text(popup.transform, "Question"), "confirmationText2", Builder.Text(popup.transform, "Warning"),
            "confirmationYes", yes, "confirmationNo", no, "confirmationClass", conf, "m_canvasGroup", cg);
        return pick;
    }

    // The credits video, then the teaser (any key skips the credits), then the ending (Cinematic); the roles' titles.
    public static void Credits()
    {
        // Credits builds no save or sound manager of its own.
        UITexts();
        EventSystem();
        Camera();
        var c = Builder.Canvas("CreditsCanvas").transform;
        // Videos loads Video/<n>_<language> for pt, en and es in that order, e.g.
        // Videos("teaser")[1] is Video/teaser_en; Resources.Load gives null for a missing clip.
        VideoClip[] Videos(string n) => new[] { "pt", "en", "es" }.Select(l => Resources.Load<VideoClip>($"Video/{n}_{l}")).ToArray();
        var player = Builder.Ui("Video", c).AddComponent<VideoPlayer>();
        player.playOnAwake = false;
        // The next scene is named here as "Cinematic", while FadeAndLoad in Loader takes a build
        // index.
        c.gameObject.Add<CreditsController>("videoPlayer", player, "credits", Videos("credits"), "teasers", Videos("teaser"), "sceneToLoad", "Cinematic");
        var roles = Enumerable.Range(0, 4).Select(i => Builder.Text(c, "Role" + i)).ToArray();
        // The four Role texts are paired in order with the four text indexes.
        c.gameObject.Add<CreditsUI>("title", Builder.Text(c, "Title"), "roles", roles, "rolesTextIndexes", new[] { 130, 131, 132, 133 }, "back", Builder.Text(c, "Back"));
        var stream = Builder.Ui("StreamVideo", c);
        // The stream object carries its own RawImage, VideoPlayer and AudioSource, none playing on
        // awake, and StreamVideo gets the credits clips again.
        stream.AddComponent<RawImage>(); stream.AddComponent<VideoPlayer>().playOnAwake = false; stream.AddComponent<AudioSource>().playOnAwake = false;
        var sv = stream.Add<StreamVideo>("m_canvasGroup", stream.Group(0), "m_videoToPlay", Videos("credits"));
        c.gameObject.Add<CreditsAchievement>("streamVideoRef", sv);
    }

    // The ending video (Watch), then the form: an e-mail address to send, or back to the Loader.
    public static void Cinematic()
    {
        EventSystem();
        Camera().gameObject.AddComponent<CursorManager>();
        var c = Builder.Canvas("CinematicCanvas").transform;
        var video = Builder.Ui("OnlineVideo", c, false);
        var vp = video.AddComponent<VideoPlayer>(); vp.playOnAwake = false;
        // OnlineVideoPlayer gets hidden Loading and Renderer children and the non-playing
        // VideoPlayer.
        var online = video.Add<OnlineVideoPlayer>("loading", Builder.Ui("Loading", video.transform, false), "videoRenderer", Builder.Ui("Renderer", video.transform, false), "videoPlayer", vp);
        var form = Builder.Ui("SubscribeForm", c, false);
        var field = Builder.Image(form.transform, "Email").gameObject.AddComponent<InputField>();
        field.textComponent = Builder.Text(field.transform, "Text");
        // SendGrid() also starts the mail service at the controller's URL before
        // EndGameVideoController receives it; the form and both confirmation pieces start hidden.
        var end = Builder.Go("EndGame").Add<EndGameVideoController>("videoPlayer", online, "videoUrl", "https://video.example/ending.mp4", "sendGrid", SendGrid(),
            "subscribeForm", form, "confirmationBackground", Builder.Ui("ConfirmationBackground", c, false), "confirmationPopup", Confirmation(c), "unlockMouse", true);
        // Send passes the InputField itself, so the address is read when the button is clicked.
        Builder.Button(form.transform, "Send", "Send", () => end.SendEndGameMail(field));
        Builder.Button(form.transform, "Back", "Back", end.ReturnToMenu);
        // Watch sits on the canvas rather than in the form.
        Builder.Button(c, "Watch", "Watch", end.CallFinalVideo);
    }
    // Prefabs the code loads: the inventory tile of each item (Items/ItemsUI/<prefabName>: its quantity text first, its icon);
    // the mark that the script action instantiate_prefab places (Prefabs/Marca).
    public static void Assets()
    {
        // Marca is saved as a prefab from an empty GameObject.
        Builder.Prefab(new GameObject("Marca"), "Prefabs/Marca");
        // One tile prefab is made for each t element in the items XML, named by its prefabName.
        foreach (System.Xml.XmlElement t in Xml("items").GetElementsByTagName("t"))
        {
            // The RectTransform is added at creation so the tile is a UI object, and ItemUI
            // receives it as m_rect.
            var g = new GameObject(t.GetAttribute("prefabName"), typeof(RectTransform));
            var q = Builder.Text(g.transform, "Quantity");
            // The icon is found by the item's id, e.g. id 7 loads Items/ItemsIcons/7.
            Builder.Image(g.transform, "Icon").sprite = Builder.Sprite("Items/ItemsIcons/" + t.GetAttribute("id"));
            // int.Parse throws on an id that is not a whole number, which stops the loop for the
            // remaining items.
            g.Add<ItemUI>("quantityText", q, "id", int.Parse(t.GetAttribute("id")), "m_rect", g.GetComponent<RectTransform>());
            Builder.Prefab(g, "Items/ItemsUI/" + g.name);
        }
    }
    /// <summary>
    /// The named XML asset's text is parsed into a new XmlDocument; LoadXml throws an XmlException
    /// on malformed text.
    /// </summary>
    static System.Xml.XmlDocument Xml(string name) { var d = new System.Xml.XmlDocument(); d.LoadXml(Builder.Xml(name).text); return d; }
}
