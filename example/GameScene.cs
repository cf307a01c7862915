// The host's part: builds in code the objects that Unity would load from the scene file: the
// engine object with its systems, and the scene object (a root canvas) with its controllers.
// Art and sounds are blank placeholders.
using System;
using System.IO;
using Norvelix;
using Norvelix.Core;
using Norvelix.Locale;
using Norvelix.PointClick;
using Norvelix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix.Example
{
    /// <summary>
    /// Every field holds an object the constructor builds, set once there, so the host can reach
    /// the engine, the scene root and each controller and view afterwards.
    /// </summary>
    public class GameScene
    {
        public CavEngine Engine;
        public AudioManager Audio;
        public GamePersisters Persisters;
        public LocalizationManager Locale;
        public ParticleManager Particles;
        public GameObject Scene;
        public PCGameController Game;
        public InventoryController Inventory;
        public InventoryView InventoryView;
        public DiaryController Diary;
        public DiaryView DiaryView;
        public NoteSolutionView NoteSolutionView;
        public HintController Hints;
        public HintView HintView;
        public PCPuzzleController Puzzles;
        public CreditsController Credits;
        public GameObject CreditsScreen;

        /// <summary>
        /// The GameObject constructor adds the listed component types. SetParent with false keeps
        /// the object's local position, rotation and scale instead of adjusting them to keep its
        /// world placement. A null parent leaves the object at the root.
        /// </summary>
        public static GameObject Make(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// T is added after the listed components, so the list holds only extra types, such as
        /// RectTransform or CanvasGroup, that the caller later fetches with GetComponent.
        /// </summary>
        public static T Add<T>(string name, Transform parent, params Type[] components) where T : Component
        {
            return Make(name, parent, components).AddComponent<T>();
        }

        /// <summary>
        /// The sprite covers the whole 64 by 64 texture, with its pivot at the centre, (0.5, 0.5).
        /// </summary>
        public static Sprite Blank(string name)
        {
            var sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// 4410 samples of one channel at 44100 Hz make a clip a tenth of a second long, created
        /// without streaming.
        /// </summary>
        public static SfxData Sound(string name)
        {
            return new SfxData { m_clip = AudioClip.Create(name, 4410, 1, 44100, false) };
        }

        /// <summary>
        /// Nothing runs until the player's first frame: the engine wakes, then the scene starts.
        /// </summary>
        public GameScene(string localizationPath, int hintCount = 3, params Sprite[] sprites)
        {
            // The systems must be children of this object, because CavEngine collects ISystem
            // components from its children when it wakes, inits them all and then starts them all.
            var engine = new GameObject("Engine");
            Engine = engine.AddComponent<CavEngine>();
            Audio = Add<AudioManager>("Audio", engine.transform);
            Persisters = Add<GamePersisters>("Persisters", engine.transform);
            // These persisters sit under the Persisters object because GamePersisters collects
            // IPersister components from its own children at InitSystem.
            Add<InventoryPersister>("Inventory", Persisters.transform);
            Add<HintPersister>("Hints", Persisters.transform).m_hintCount = hintCount;
            Add<NoteDiaryPersister>("NoteDiary", Persisters.transform);
            Add<NoteSolutionPersister>("NoteSolution", Persisters.transform);
            Add<PCSettingsPersister>("Settings", Persisters.transform);
            Locale = Add<LocalizationManager>("Locale", engine.transform);
            // LocalizationManager parses this text at InitSystem as a map from language code to id
            // to text. File.ReadAllText throws here, during construction, if the file is missing.
            Locale.m_localizationFile = new TextAsset(File.ReadAllText(localizationPath));
            Add<SpriteManager>("Sprites", engine.transform).m_sprites = sprites;
            Particles = Add<ParticleManager>("Particles", engine.transform);
            Add<PCSystem>("PCSystem", engine.transform);

            // SceneStarter on this root collects the ISceneController components below it in its
            // Start, so every controller is placed under this object. The root's size is set to
            // 1920 by 1080.
            Scene = new GameObject("Scene", typeof(RectTransform), typeof(CanvasScaler), typeof(SceneStarter));
            ((RectTransform)Scene.transform).sizeDelta = new Vector2(1920, 1080);
            // Passing RectTransform gives each child a RectTransform in place of a plain
            // Transform.
            var ui = typeof(RectTransform);

            // PCGameController collects IPCSubGameController components from its own children at
            // init, so the inventory, diary, hint and puzzle controllers are built under Game.
            Game = Add<PCGameController>("Game", Scene.transform, ui);
            Inventory = Add<InventoryController>("Inventory", Game.transform, ui);
            // The chained assignment stores the same view both in the controller and in the
            // InventoryView field.
            Inventory.m_inventoryView = InventoryView = BuildInventoryView(Inventory.transform);
            Inventory.m_showSound = Sound("show");
            Inventory.m_addNoteSound = Sound("note");

            Diary = Add<DiaryController>("Diary", Game.transform, ui);
            Diary.m_turnPageSound = Sound("page");
            DiaryView = Add<DiaryView>("DiaryView", Diary.transform, ui);
            DiaryView.m_diaryText = DiaryView.gameObject.AddComponent<Text>();
            NoteSolutionView = Add<NoteSolutionView>("NoteSolutionView", Diary.transform, ui);
            NoteSolutionView.m_unitGroup = Make("Units", NoteSolutionView.transform, ui);
            // Both view objects are handed to the diary, the diary view first.
            Diary.m_diaryViews = new[] { DiaryView.gameObject, NoteSolutionView.gameObject };

            Hints = Add<HintController>("Hints", Game.transform, ui);
            Hints.m_hintView = HintView = Add<HintView>("HintView", Hints.transform, ui);
            HintView.m_hintText = HintView.gameObject.AddComponent<Text>();
            HintView.m_imageGroup = Make("Images", HintView.transform, ui);
            HintView.m_showImgBtn = Make("ShowImage", HintView.transform, ui);

            Puzzles = Add<PCPuzzleController>("Puzzles", Game.transform, ui);

            // Credits and the screen manager hang from the root, outside Game, so
            // PCGameController's search of its children does not reach them.
            Credits = Add<CreditsController>("Credits", Scene.transform, ui);
            var screens = Add<CScreenManager>("Screens", Scene.transform, ui);
            CreditsScreen = Make(PCConstants.ScreenCreditsId, screens.transform, ui);
            // The credits screen is named with PCConstants.ScreenCreditsId and starts inactive.
            // Program later reads activeSelf to report whether it is showing.
            CreditsScreen.SetActive(false);
            Credits.m_view = Add<CreditsView>("CreditsText", CreditsScreen.transform, ui);
            Credits.m_view.m_text = Credits.m_view.gameObject.AddComponent<Text>();
            ((RectTransform)Credits.m_view.transform).sizeDelta = new Vector2(800, 600);
            Credits.m_view.m_moveSpeed = 0.5f;
        }

        /// <summary>
        /// Builds the item panel under a new InventoryView placed beneath parent: two bars sharing
        /// one slot prefab, the diary icon on the first bar, the trigger and the message log.
        /// </summary>
        private static InventoryView BuildInventoryView(Transform parent)
        {
            var ui = typeof(RectTransform);
            var view = Add<InventoryView>("InventoryView", parent, ui);

            // The slot prefab: an item with its border and content images.
            var slot = Add<InventoryItem>("Slot", null, ui);
            // The slot was made with a null parent, so it stands at the root, apart from the view;
            // its border and content images are its children.
            slot.m_border = Add<Image>("Border", slot.transform, ui);
            slot.m_content = Add<Image>("Content", slot.transform, ui);

            // Each bar needs a CanvasGroup, so that type is listed in Add's components and then
            // fetched with GetComponent. Both bars point to the same slot object as their item
            // prefab.
            view.m_bars = new InventoryBar[2];
            for (int i = 0; i < view.m_bars.Length; i++) {
                var bar = view.m_bars[i] = Add<InventoryBar>("Bar" + i, view.transform, ui, typeof(CanvasGroup));
                bar.m_canvasGroup = bar.GetComponent<CanvasGroup>();
                bar.m_inventoryItemPrefab = slot.gameObject;
            }
            // The diary icon takes the first bar's first slot.
            view.m_diary = Add<InventoryDiary>("DiaryIcon", view.m_bars[0].transform, ui, typeof(CanvasGroup));
            // A fade tween with id onopen is added to the icon, with one fade entry lasting 0.5
            // seconds and m_shouldFlipOnStart set.
            var open = view.m_diary.gameObject.AddComponent<Tween.TweenFade>();
            open.m_tweenData.m_id = "onopen";
            open.m_fadeData = new[] { new Tween.FadeData(1f, new Tween.TweenData { m_duration = 0.5f }) };
            open.m_shouldFlipOnStart = true;

            // The trigger's Image comes from the component listed in Add. Its two placeholder
            // sprites are ordered closed, then open.
            view.m_trigger = Add<InventoryTrigger>("Trigger", view.transform, ui, typeof(Image));
            view.m_trigger.m_image = view.m_trigger.GetComponent<Image>();
            view.m_trigger.m_sprites = new[] { Blank("bag_closed"), Blank("bag_open") };

            // The log gets both Text and CanvasGroup from Add's list and keeps a reference to
            // each.
            view.m_log = Add<InventoryLog>("Log", view.transform, ui, typeof(Text), typeof(CanvasGroup));
            view.m_log.m_text = view.m_log.GetComponent<Text>();
            view.m_log.m_canvasGroup = view.m_log.GetComponent<CanvasGroup>();
            return view;
        }
    }
}
