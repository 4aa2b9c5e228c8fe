// Plays the part of Unity's scene: builds in code, inactive, the objects that the game's code
// reaches, then activates them as a scene load does. The tests build their scene here too.
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

namespace DotsExample
{
    public static class Scene
    {
        public static GameControl Game;
        public static Transform Menus;
        public static Camera Camera;

        public static void Build()
        {
            var camera = new GameObject("Main Camera");
            // With orthographicSize 5.5 the view is 11 world units tall, and centred at y 1.75 it
            // spans from y -3.75 to 7.25.
            camera.transform.position = new Vector3(0, 1.75f, -10);
            Camera = camera.AddComponent<Camera>();
            Camera.orthographicSize = 5.5f;

            var root = new GameObject("GameControl");
            root.SetActive(false);
            Transform r = root.transform;
            // The backdrop's Gradient starts before GameControl, whose first theme it colours.
            Add<MeshFilter>("Backdrop", r, typeof(MeshRenderer), typeof(Gradient)).mesh = new Mesh { vertices = new Vector3[4] };
            Game = root.AddComponent<GameControl>();
            Game.music = Add<AudioSource>("Music", r);
            Game.sfx = Add<AudioSource>("Sfx", r);
            Game.rewardSound = new AudioClip { name = "reward" };
            Game.watermark = Make("Watermark", r, typeof(Watermark));
            Game.bottomMatte = Make("BottomMatte", r);
            Add<Image>("UIBackground", r, typeof(GradientUI), typeof(ColorChanger));
            var hand = Add<Hand>("Hand", r);
            hand.hand = Make("HandImage", hand.transform, typeof(Image));
            Example example = Add<Example>("Example", r);
            example.screenshotView = Make("ScreenshotView", example.transform, typeof(MeshRenderer));

            // Menus must be set here, before any Panel call, because Panel parents each new panel
            // under it. Status lists these direct children by name.
            Menus = Make("Menu", r, typeof(Menu)).transform;
            Transform main = Panel("Main"), game = Panel("Game"), themes = Panel("Themes"), reward = Panel("Reward"),
                overlay = Panel("Overlay"), gifts = Panel("Gifts");

            Translated("Title", main, "TITLE").gameObject.AddComponent<ColorChanger>().useColor = ColorChanger.ColorType.Dot;
            Game.bestScoreGO = Label("BestScore", main).gameObject;
            var display = Add<ButtonDisplay>("Offers", main);
            display.maxButtons = 2;
            display.buttons = new[] { "Gift", "Facebook", "Earn", "NoAds", "Doubler", "RestoreIAP" }
                .Select(name => Make(name, display.transform, typeof(Image))).ToArray();
            GameObject giftButton = display.buttons[0];
            giftButton.AddComponent<Pulse>();
            // The badge is a Text placed under the gift button itself, so it moves and hides with
            // that button.
            giftButton.AddComponent<GiftButton>().badgeGO = Label("Badge", giftButton.transform).gameObject;
            var chooser = Add<ButtonChooser>("Chooser", main);
            chooser.earnGO = Make("EarnOffer", chooser.transform);
            chooser.facebookGO = Make("FacebookOffer", chooser.transform);
            chooser.noAdsGO = Make("NoAdsOffer", chooser.transform);
            chooser.doublerGO = Make("DoublerOffer", chooser.transform);
            chooser.soundGO = Make("SoundOffer", chooser.transform);
            var sound = Add<Sound>("SoundButton", main, typeof(Image));
            sound.soundImage = sound.GetComponent<Image>();
            sound.on = new Sprite { name = "sound on" };
            sound.off = new Sprite { name = "sound off" };
            var social = Add<SocialButtons>("Social", main);
            social.buttons = new[] { Make("Twitter", social.transform), Make("Instagram", social.transform) };
            // The two social buttons are stacked 120 apart in local space, above their parent.
            social.buttons[0].transform.localPosition = new Vector3(0, 120);
            social.buttons[1].transform.localPosition = new Vector3(0, 240);
            var timer = Add<Timer>("SocialTimer", main);
            // The timer names its target by object and method text, so actionMethod must stay
            // equal to a method name on the Social object.
            timer.actionObject = social.gameObject;
            timer.actionMethod = "DelayedToggle";
            Add<spinCube>("Cube", main);
            Add<SoundPlay>("Rate", main).sound = new AudioClip { name = "click" };

            // Score and stars start as "0" because Status prints these Texts directly. Stars sit
            // on the Overlay panel, not the Game panel.
            Game.scoreUI = Label("Score", game, "0");
            Game.starsRoundUI = Label("StarsRound", game);
            Game.starsUI = Label("Stars", overlay, "0");

            var themeOffers = Add<ButtonChooserTheme>("ThemeOffers", themes);
            themeOffers.restoreGO = Make("RestoreButton", themeOffers.transform);
            themeOffers.noAdsGO = Make("ThemeNoAds", themeOffers.transform);
            themeOffers.doublerGO = Make("ThemeDoubler", themeOffers.transform);
            AddTheme(themes, "Default", 0, new Color(0.1f, 0.1f, 0.2f), new Color(0.2f, 0.1f, 0.3f), Color.white, Color.red);
            AddTheme(themes, "Night", 10, Color.black, new Color(0, 0, 0.4f), new Color(0.8f, 0.8f, 1), new Color(1, 0.5f, 0));
            AddTheme(themes, "Donut", 100, new Color(1, 0.8f, 0.9f), new Color(1, 0.6f, 0.7f), new Color(0.6f, 0.3f, 0.1f), Color.blue);

            reward.gameObject.AddComponent<EarnText>();
            Label("Amount", reward);
            Translated("RewardTitle", reward, "REWARD");

            // Twelve gift slots, days 0 to 11. The reward grows by 5 a day: day 0 gives 10 and day
            // 11 gives 65.
            for (int day = 0; day < 12; day++)
            {
                var gift = Add<GiftCollect>("Gift" + day, gifts, typeof(CanvasGroup), typeof(Pulse));
                gift.day = day;
                gift.reward = 10 + 5 * day;
                gift.mainLabel = Label("Label", gift.transform);
                gift.starLabel = Label("StarLabel", gift.transform);
                gift.checkmark = Make("Check", gift.transform);
            }

            // The templates live under their own inactive root outside GameControl. This way they
            // never run themselves, and Status, which searches GameControl, never lists the
            // template dot.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var dot = Add<Dot>("Dot", prefabs.transform);
            dot.visibleObject = DotPart("Visible", dot);
            dot.badObject = DotPart("Bad", dot);
            dot.starObject = DotPart("Star", dot);
            dot.collectSprite = Add<SpriteRenderer>("Collect", dot.transform);
            Add<ParticleSystem>("Burst", dot.transform);
            Game.dotPrefab = dot.transform;
            // The box spans local z from 0 to 1 (center 0.5, size 1) and is 0.2 thick across, so
            // it follows the line's length along z. As a trigger it reports overlaps without
            // blocking.
            var line = Add<BoxCollider>("Line", prefabs.transform, typeof(Line), typeof(LineCollider), typeof(MeshRenderer));
            line.isTrigger = true;
            line.center = new Vector3(0, 0, 0.5f);
            line.size = new Vector3(0.2f, 0.2f, 1);
            Game.linePrefab = line.transform;
            Game.particlePrefab = Add<ParticleSystem>("Particles", prefabs.transform).transform;

            // The quest is registered before activation, so it already exists when components
            // under the root first start.
            PlayGamesPlatform.Instance.Quests.Add("Donut week", "50");
            root.SetActive(true);
        }

        /// <summary>The menus shown, GameControl's state, its Texts and theme; then each active dot and where it is on screen.</summary>
        public static string Status()
        {
            // Casting the Transform enumerates only its direct children, and activeSelf ignores
            // the parents' state. The theme shows "none" when currentTheme is null.
            string status = "menus: " + string.Join(" ", Menus.Cast<Transform>().Where(m => m.gameObject.activeSelf).Select(m => m.name)) +
                " | state: " + Game.state + " | score: " + Game.scoreUI.text + " | stars: " + Game.starsUI.text +
                " | best: " + Game.bestScoreGO.GetComponent<Text>().text + " | theme: " + (Game.currentTheme ? Game.currentTheme.name : "none");
            // GetComponentsInChildren leaves out inactive objects by default, so hidden dots are
            // not listed.
            foreach (Dot dot in Game.gameObject.GetComponentsInChildren<Dot>())
            {
                // WorldToScreenPoint gives pixel coordinates from the bottom-left of the screen.
                // They are rounded to whole pixels for the printout.
                Vector3 p = Camera.WorldToScreenPoint(dot.transform.position);
                status += "\ndot " + dot.type + " " + Math.Round(p.x) + " " + Math.Round(p.y);
            }
            return status;
        }

        /// <summary>
        /// SetParent with false keeps the new object's local values, so it sits at its parent's
        /// origin. Components are added in the order given, which sets the order they start in.
        /// </summary>
        static GameObject Make(string name, Transform parent, params Type[] components)
        {
            var g = new GameObject(name);
            g.transform.SetParent(parent, false);
            foreach (Type type in components)
                g.AddComponent(type);
            return g;
        }

        /// <summary>
        /// T is added first and the extra types after it. For example,
        /// Add&lt;Image&gt;("UIBackground", r, GradientUI, ColorChanger) adds Image, then
        /// GradientUI, then ColorChanger, and returns the Image.
        /// </summary>
        static T Add<T>(string name, Transform parent, params Type[] more) where T : Component =>
            Make(name, parent, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();

        static Transform Panel(string name) => Make(name, Menus, typeof(CanvasGroup), typeof(CanvasFadeIn)).transform;

        static Text Label(string name, Transform parent, string text = "")
        {
            var label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        static Text Translated(string name, Transform parent, string id)
        {
            Text label = Label(name, parent);
            label.gameObject.AddComponent<TranslateUI>().stringID = id;
            return label;
        }

        static void AddTheme(Transform parent, string name, int price, Color back, Color gradient, Color dot, Color bad)
        {
            var theme = Add<Theme>(name, parent);
            theme.price = price;
            theme.backColor = back;
            theme.gradientColor = gradient;
            // The dot, line and collect colours all take the same value.
            theme.dotColor = theme.lineColor = theme.collectColor = dot;
            theme.badColor = bad;
            theme.music = new AudioClip { name = name + " music" };
            theme.dotCollect = price == 0 ? null : new Sprite { name = name + " collect" };
            theme.dot = Add<Image>("Dot", theme.transform);
            theme.background = Add<Image>("Background", theme.transform);
            theme.locked = Make("Locked", theme.transform);
            Label("Price", theme.locked.transform);
            theme.unlockedGO = Make("Unlocked", theme.transform, typeof(Image), typeof(GradientUI));
        }

        static GameObject DotPart(string name, Dot dot)
        {
            // Each dot part gets a SphereCollider and a SpriteRenderer whose sprite carries the
            // part's own name.
            GameObject part = Make(name, dot.transform, typeof(SphereCollider));
            part.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            return part;
        }
    }
}
