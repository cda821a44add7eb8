/*
 * Builds the splash and menu scenes in code and registers their builders by scene name. Each
 * builder first makes sure the persistent Main object exists, then creates a canvas, its views and
 * a controller, setting the fields those components read. The battle scene reuses Options, Modal,
 * Canvas and StoryFile. Options and Extras share one tab pattern: a button carrying a TabsView for
 * each TabPanelTypes value, with the first tab's button disabled and only its panel visible at the
 * start.
 */
using System.IO;
using System.Linq;
using EvlaLor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.StoryScenes;

namespace Example
{
    /// <summary>The persistent object, the splash and the main menu, built as the scene files would.</summary>
    public static class MenuScenes
    {
        public static void Register()
        {
            StandIn.RegisterScene("Splash", Splash);
            // The four menu names share one builder; the title shown comes from
            // Application.productName.
            foreach (var name in new[] { "MainMenu", "MobileMainMenu", "Murk Menu", "Mobile Murk Menu" })
                StandIn.RegisterScene(name, Menu);
        }

        /// <summary>Main, LocalStorage and SoundController on one object kept across scenes, with the event system.</summary>
        static void Persistent()
        {
            // Scene loads after the first leave the existing object alone, so there is only one
            // such object.
            if (Main.Instance != null) return;
            // Main, storage, sound, audio listener and event system all share this one object.
            var go = new GameObject("Main", typeof(Main), typeof(LocalStorage), typeof(SoundController), typeof(AudioListener), typeof(EventSystem), typeof(ShowInstanceID), typeof(FontHelper));
            var main = go.GetComponent<Main>();
            main.normalCursor = Assets.Texture("cursor");
            main.attackCursor = Assets.Texture("cursor attack");
            main.rangeCursor = Assets.Texture("cursor range");
            main.outOfRangeCursor = Assets.Texture("cursor out of range");
            main.loadingCursor = Assets.Texture("cursor loading");
            var sound = go.GetComponent<SoundController>();
            sound.globalAudioListener = go.GetComponent<AudioListener>();
            // Creates each audio source on its own child object of the persistent one.
            AudioSource Source(string name) => Child(new GameObject(name, typeof(AudioSource)), go.transform).GetComponent<AudioSource>();
            sound.efxSource = Source("Effects");
            sound.musicSource = Source("Music");
            sound.uiSource = Source("UI");
            // Assets.Register must already have run, or these arrays and clips are still null.
            sound.soundFx = Assets.Sounds;
            sound.OST = Assets.Ost;
            sound.mainSong = Assets.MainSong;
            sound.buttonClick = Assets.Click;
        }

        static void Splash()
        {
            Persistent();
            var canvas = Canvas("Canvas");
            var logo = Ui.Node("Logo", canvas, typeof(Image), typeof(Animation));
            Ui.Label(logo.transform, "Title", Application.productName);
            var anim = logo.GetComponent<Animation>();
            // The logo's animation gets a two-second clip named "Splash", and the splash
            // controller is given that animation.
            anim.AddClip(new AnimationClip { name = "Splash", length = 2f }, "Splash");
            canvas.gameObject.AddComponent<SplashScreenController>().logoAnimation = anim;
        }

        public static Transform Canvas(string name)
        {
            // A root object with no parent.
            return Ui.Node(name, null, typeof(Canvas), typeof(CanvasScaler)).transform;
        }

        static void Menu()
        {
            Persistent();
            var canvas = Canvas("Canvas");
            Ui.Node("Background", canvas, typeof(Image), typeof(RepeatingBrackgroundView));
            Ui.Label(canvas, "Title", Application.productName);

            var menuView = Ui.Node("Menu", canvas, typeof(CanvasGroup)).AddComponent<MenuView>();
            Button MenuButton(string label, UnityAction onClick)
            {
                // The object name and the label are the same text.
                var b = Ui.Button(menuView.transform, label, label, onClick);
                b.gameObject.AddComponent<ButtonScaler>();
                return b;
            }
            // The fields are assigned by name through Set. Extras has none, so only its click
            // handler is wired.
            Set(menuView, "resumeBtn", MenuButton("Resume", menuView.OnClickResumeButton));
            Set(menuView, "newGameBtn", MenuButton("New game", menuView.OnClickNewGameButton));
            Set(menuView, "optionsBtn", MenuButton("Options", menuView.OnClickOptionsButton));
            MenuButton("Extras", menuView.OnClickExtrasButton);
            Set(menuView, "quitBtn", MenuButton("Quit", menuView.OnClickQuitButton));

            var version = Ui.Node("Version", canvas, typeof(CanvasGroup), typeof(Text)).AddComponent<VersionNumberView>();
            version.lastUpdated = "2019-05-01";
            var copyright = Ui.Node("Copyright", canvas, typeof(CanvasGroup)).AddComponent<CopyrightView>();
            Ui.Label(copyright.transform, "Text", "© Evla Lor");

            // The overlays and the modal are built before the controller so it can be handed them.
            var optionsView = Options(canvas);
            var extrasView = Extras(canvas);
            Modal(canvas);

            var controllerObject = new GameObject("MainMenuController");
            // StoryFile reads Main.Instance.IsMurk, which depends on Persistent having run at the
            // start of this builder.
            Set(controllerObject.AddComponent<VersionControl>(), "inkJSONAsset", StoryFile());
            var controller = controllerObject.AddComponent<MainMenuController>();
            controller.menuView = menuView;
            controller.versionNumberView = version;
            controller.copyrightView = copyright;
            controller.optionsView = optionsView;
            controller.extrasView = extrasView;
        }

        /// <summary>The options overlay and dialog: tabs, a panel per tab, the settings controls, Apply, Reset to defaults and Close.</summary>
        public static OptionsView Options(Transform parent)
        {
            var view = Overlay<OptionsView>(parent, "Options");
            var dialog = Dialog<OptionsDialogueView>(view, "Options");
            view.optionsDialogueView = dialog;
            var d = dialog.transform;
            dialog.tabs = new[] {
                Tab(d, "Audio & Music", TabPanelTypes.AUDIO, dialog.OnAudioAndMusicTabClick),
                Tab(d, "Text", TabPanelTypes.TEXT, dialog.OnTextTabClick),
                Tab(d, "Game", TabPanelTypes.GAME, dialog.OnGameTabClick) };
            // The first tab starts disabled, matching the Audio panel being the only active one.
            // The printed screen shows it as [-], and clicking it fails.
            dialog.tabs[0].tabBtn.interactable = false;
            OptionsPanelView Panel(TabPanelTypes type)
            {
                var p = Ui.Node(type + " Panel", d).AddComponent<OptionsPanelView>();
                p.type = type;
                // The other panels start inactive, so the screen walk skips them entirely.
                p.gameObject.SetActive(type == TabPanelTypes.AUDIO);
                return p;
            }
            var audio = Panel(TabPanelTypes.AUDIO);
            var text = Panel(TabPanelTypes.TEXT);
            var game = Panel(TabPanelTypes.GAME);
            dialog.OptionsPanels = new[] { audio, text, game };
            dialog.music = Toggle(audio.transform, "Music");
            dialog.musicVolume = Slider(audio.transform, "Music volume");
            dialog.sound = Toggle(audio.transform, "Sound");
            dialog.soundVolume = Slider(audio.transform, "Sound volume");
            // Option lists are printed with their indices, which "set" takes as the value.
            dialog.fontSize = Dropdown(text.transform, "Font size", "Small", "Medium", "Large");
            dialog.lineHeight = Dropdown(text.transform, "Line height", "Normal", "Large", "Extra large");
            dialog.fontStyle = Dropdown(text.transform, "Font style", "Crimson", "OpenDyslexic");
            // Reset to defaults lives on the Game panel, while Apply and Close sit on the dialog
            // itself.
            Ui.Button(game.transform, "Reset", "Reset to defaults", dialog.OnDefaultButtonClick);
            Ui.Button(d, "Apply", "Apply", dialog.OnApplyButtonClick);
            Ui.Button(d, "Close", "Close", dialog.OnCloseButtonClick);
            return view;
        }

        /// <summary>The extras overlay and dialog: achievements (an AchievementView per Achievement field), help and credits.</summary>
        static ExtrasView Extras(Transform parent)
        {
            var view = Overlay<ExtrasView>(parent, "Extras");
            var dialog = Dialog<ExtrasDialogueView>(view, "Extras");
            view.extrasDialogueView = dialog;
            var d = dialog.transform;
            dialog.tabs = new[] {
                Tab(d, "Achievements", TabPanelTypes.ACHIEVEMENTS, dialog.OnAchievementsTabClick),
                Tab(d, "Help", TabPanelTypes.HELP, dialog.OnHelpTabClick),
                Tab(d, "Credits", TabPanelTypes.CREDITS, dialog.OnCreditsTabClick) };
            dialog.tabs[0].tabBtn.interactable = false;
            ExtrasPanelView Panel(TabPanelTypes type)
            {
                var p = Ui.Node(type + " Panel", d, typeof(CanvasGroup)).AddComponent<ExtrasPanelView>();
                p.type = type;
                // These panels are hidden by a CanvasGroup alpha of 0 rather than deactivated. The
                // screen walk treats alpha 0 as hidden.
                p.GetComponent<CanvasGroup>().alpha = type == TabPanelTypes.ACHIEVEMENTS ? 1 : 0;
                return p;
            }
            var achievements = Panel(TabPanelTypes.ACHIEVEMENTS);
            var help = Panel(TabPanelTypes.HELP);
            var credits = Panel(TabPanelTypes.CREDITS);
            dialog.ExtrasPanels = new[] { achievements, help, credits };
            var scroll = Ui.Node("Scroll", achievements.transform, typeof(ScrollRect), typeof(ScrollRectScrollWheelSpeedFix));
            var content = Ui.Node("Content", scroll.transform, typeof(VerticalLayoutGroup)).AddComponent<AchievementsContentView>();
            scroll.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
            // One AchievementView per public field of Achievement, each with an icon button titled
            // from the field's name.
            foreach (var f in typeof(Achievement).GetFields())
            {
                var a = Ui.Node(f.Name, content.transform).AddComponent<AchievementView>();
                var icon = Ui.Button(a.transform, "Icon", "");
                // First throws when no icon name upper-cases to the field name.
                icon.GetComponent<Image>().sprite = Assets.Icons.First(s => s.name.ToUpper() == f.Name);
                Ui.Tmp(icon.transform, "Title", Title(f.Name));
            }
            Ui.Tmp(help.transform, "Text", "Read the story and choose what to do. Open the map to travel, the character sheet to see what you carry, and the checkpoints to go back.");
            Ui.Tmp(credits.transform, "Text", "Written and made by the Evla Lor team.");
            Ui.Button(credits.transform, "Back", "Back", dialog.OnBackButtonClick);
            Ui.Button(d, "Reset", "Reset achievements", dialog.OnResetButtonClick);
            Ui.Button(d, "Close", "Close", dialog.OnCloseButtonClick);
            dialog.achievementsContentView = content;
            return view;
        }

        /// <summary>The modal dialog and its controller; buttons are made from a prefab per dialog.</summary>
        public static void Modal(Transform parent)
        {
            var view = Ui.Node("Modal", parent, typeof(CanvasGroup), typeof(CanvasGroupOpacityInteractionEnabler)).AddComponent<ModalView>();
            view.title = Ui.Tmp(view.transform, "Title");
            view.question = Ui.Label(view.transform, "Question");
            view.ButtonsPanel = Ui.Node("Buttons", view.transform, typeof(HorizontalLayoutGroup));
            // The button prefab is built without a parent.
            view.ButtonPrefab = Prefab(() => Ui.Button(null, "Modal Button", "OK"));
            Ui.Node("Modal Controller", parent).AddComponent<ModalController>().ModalView = view;
        }

        /// <summary>The edition's story file from the output folder Ink/ (the Murk one has "murk" in its name).</summary>
        public static TextAsset StoryFile()
        {
            bool murk = Main.Instance.IsMurk;
            // Picks the first file whose name contains "murk", ignoring case, exactly when the
            // edition is Murk. It throws when none matches, and reads the file anew on each call.
            var file = Assets.StoryFiles().First(f => Path.GetFileName(f).ToLowerInvariant().Contains("murk") == murk);
            return new TextAsset(File.ReadAllText(file));
        }

        static TabsView Tab(Transform parent, string label, TabPanelTypes type, UnityAction onClick)
        {
            // The object is named with " Tab" added so it differs from other objects labelled the
            // same.
            var tab = Ui.Button(parent, label + " Tab", label, onClick).gameObject.AddComponent<TabsView>();
            tab.type = type;
            return tab;
        }

        static Toggle Toggle(Transform parent, string label)
        {
            var t = Ui.Node(label, parent, typeof(Image)).AddComponent<Toggle>();
            // The label child gives the toggle its printed text.
            Ui.Label(t.transform, "Label", label);
            return t;
        }

        /// <summary>
        /// Sliders have no text child, so the screen labels them by the object's name, such as
        /// "Music volume".
        /// </summary>
        static Slider Slider(Transform parent, string label) => Ui.Node(label, parent).AddComponent<Slider>();

        static Dropdown Dropdown(Transform parent, string label, params string[] options)
        {
            var d = Ui.Node(label, parent, typeof(Image)).AddComponent<Dropdown>();
            // The screen leaves this caption out of the label and prints the selection after it
            // instead.
            d.captionText = Ui.Label(d.transform, "Caption");
            d.options = options.Select(o => new Dropdown.OptionData(o)).ToList();
            return d;
        }

        static string Title(string field)
        {
            // The first four characters are dropped, and each underscore-separated part is
            // capitalized: "ABC_ONE_TWO" becomes "One Two". The name must be longer than four
            // characters, and no part may be empty, or indexing the first letter throws.
            var words = field.Substring(4).ToLowerInvariant().Split('_');
            return string.Join(" ", words.Select(w => char.ToUpper(w[0]) + w.Substring(1)));
        }
    }
}
