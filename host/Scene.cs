/*
 * Builds the game's object tree in code and pairs each prefab path the game loads with a builder
 * function. Build destroys the previous roots and registers the prefab builders with Resources. It
 * then makes four inactive roots (Managers, PopupManager, Home, InGame) and wires the screen
 * fields. After that it activates all roots but Home in creation order and runs 120 frames for the
 * deal. Small helpers make each piece: Child places an object under a parent, Sprite, Label and
 * Button add one widget each, and Tween adds a disabled tweener. Roots is the shared state that
 * Commands walks to find and print objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Builds in code what the game's scene and prefabs hold: the managers, the popup root, the home
    /// and in-game screens with every field wired, and the prefabs under the paths the game loads.
    /// No art: sprites are names only.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Only objects made by Root land here, in creation order, and Commands sees nothing
        /// outside these trees.
        /// </summary>
        public static readonly List<GameObject> Roots = new List<GameObject>();

        /// <summary>
        /// Destroys the last scene, builds a new one, activates it (Awake) and runs two seconds of
        /// frames for the deal.
        /// </summary>
        public static void Build()
        {
            foreach (GameObject root in Roots)
            {
                Object.Destroy(root);
            }
            // Clearing keeps the destroyed roots out of later walks and out of the next Build.
            Roots.Clear();
            // Builders are registered before any root is activated, so any Awake that loads a
            // prefab path finds it.
            RegisterPrefabs();

            GameObject managers = Root("Managers");
            managers.AddComponent<ConfigManager>();
            managers.AddComponent<GameManager>().ScreenCamera = managers.AddComponent<Camera>();
            managers.AddComponent<AudioSource>();
            SoundManager sound = managers.AddComponent<SoundManager>();
            // These clips carry a name only and hold no audio data.
            sound.SoundClick = Clip("click");
            sound.SoundSortCard = Clip("sort_card");
            sound.SoundAddGroup = Clip("add_group");
            sound.SoundWrongCard = Clip("wrong_card");
            sound.SoundStartGame = Clip("start_game");
            sound.SoundVictory = Clip("victory");
            managers.AddComponent<AdmobManager>();
            managers.AddComponent<GoogleServiceManager>();
            managers.AddComponent<NativeShare>();

            Root("PopupManager").AddComponent<PopupManager>();

            GameObject home = Root("Home");
            // Home gets only its screen component and a title, and Build leaves it inactive.
            home.AddComponent<HomeScreen>().ID = ScreenID.Home;
            Label(home, "Title", "Solitaire", 0, 300);

            BuildInGame(Root("InGame"));

            // Activation follows the order of Roots, so the Managers components set their Instance
            // fields before PopupManager and InGame wake.
            foreach (GameObject root in Roots)
            {
                root.SetActive(root != home);
            }
            // Wait(2) runs 120 frames of 1/60 s for the deal.
            Commands.Wait(2);
        }

        static void BuildInGame(GameObject go)
        {
            InGameScreen screen = go.AddComponent<InGameScreen>();
            screen.ID = ScreenID.InGame;
            // The background is a UITexture, so Look always prints its colour.
            screen.Background = Child(go, "Background").AddComponent<UITexture>();
            screen.CardContainer = Child(go, "CardContainer");
            screen.ListGroupContainers = new List<GroupController>();
            // Four foundations. (SuitCode)i prints its enum name, so Group0 shows slot_Club and
            // Group3 shows slot_Spade.
            for (int i = 0; i < 4; i++)
            {
                GameObject group = Child(go, "Group" + i);
                Sprite(group, "Slot", "slot_" + (SuitCode)i);
                screen.ListGroupContainers.Add(group.AddComponent<GroupController>());
            }
            // Index 3 is the stock, so only that container gets a slot sprite; the three waste
            // containers come first.
            screen.ListQueueContainers = new List<GameObject> { Child(go, "Waste0"), Child(go, "Waste1"), Child(go, "Waste2"), Child(go, "Stock") };
            Sprite(screen.ListQueueContainers[3], "Slot", "slot_stock");
            screen.Mask = Child(go, "Mask");
            screen.Mask.AddComponent<UISprite>().spriteName = "mask";
            screen.Mask.SetActive(false);

            GameObject refresh = Button(go, "RefreshQueue", screen.OnRefreshQueueClick, 0, 0);
            screen.btnRefreshQueue = refresh.AddComponent<ButtonRefreshController>();
            screen.btnRefreshQueue.Selected = Sprite(refresh, "Selected", "refresh_selected");

            // The move, score and timer labels share the top row 250 apart, with the debug label
            // above them.
            screen.lblMove = Label(go, "Move", "", -250, 560);
            screen.lblScore = Label(go, "Score", "", 0, 560);
            screen.lblTimer = Label(go, "Timer", "", 250, 560);
            screen.lblDebug = Label(go, "Debug", "", 0, 600);

            GameObject square = Child(go, "SquareEffect");
            screen.SquareEffect = square.AddComponent<SquareEffectController>();
            // The corners run clockwise from the top left: (-300, 400), (300, 400), (300, -400),
            // (-300, -400).
            screen.SquareEffect.ListCards = new List<GameObject> {
                Child(square, "Corner0", -300, 400), Child(square, "Corner1", 300, 400),
                Child(square, "Corner2", 300, -400), Child(square, "Corner3", -300, -400) };

            GameObject cycle = Child(go, "CycleEffect");
            screen.CycleEffect = cycle.AddComponent<CycleEffectController>();
            screen.CycleEffect.ListCycle = new List<GameObject>();
            screen.CycleEffect.ListCards = new List<GameObject>();
            for (int c = 0; c < 2; c++)
            {
                GameObject circle = Child(cycle, "Circle" + c, 0, c == 0 ? 200 : -200);
                // Each circle turns a full 360 degrees over 4 seconds once its tween is played;
                // the tween is added disabled.
                TweenRotation turn = Tween<TweenRotation>(circle, 4);
                turn.to = new Vector3(0, 0, 360);
                screen.CycleEffect.ListCycle.Add(circle);
                // Two circles of 26 give 52 slots, named Slot0 to Slot51, matching MAX_CARD.
                for (int i = 0; i < 26; i++)
                {
                    double angle = i * 2 * Math.PI / 26;
                    // Slot i sits on a radius of 150 at angle i × 2π/26 and is turned by the same
                    // angle in degrees. For i = 13 that gives (-150, 0), turned 180.
                    GameObject slot = Child(circle, "Slot" + (c * 26 + i), (float)(150 * Math.Cos(angle)), (float)(150 * Math.Sin(angle)));
                    slot.transform.localEulerAngles = new Vector3(0, 0, i * 360f / 26);
                    screen.CycleEffect.ListCards.Add(slot);
                }
            }
            cycle.SetActive(false);

            GameObject bottom = Child(go, "Bottom", 0, -560);
            screen.BOTTOM = bottom.AddComponent<UISprite>();
            ((UISprite)screen.BOTTOM).spriteName = "bottom_bar";
            // Only the anchor target is set here, to the InGame root; Look reports the anchor's
            // absolute offset.
            screen.BOTTOM.bottomAnchor.target = go.transform;
            // The five bottom buttons sit 120 apart, from -240 to 240, with sprites such as
            // button_setting.
            Button(bottom, "Setting", screen.OnSettingClick, -240, 0);
            Button(bottom, "Ranking", screen.OnRankingClick, -120, 0);
            Button(bottom, "NewGame", screen.OnNewGameClick, 0, 0);
            Button(bottom, "Hint", screen.OnHintClick, 120, 0);
            Button(bottom, "Undo", screen.OnUndoClick, 240, 0);
            // The show/hide button floats 90 above the bar, and its arrow sprite is what
            // ShowHideMenuButton calls Background.
            GameObject show_hide = Button(bottom, "ShowHideMenu", screen.SetBottom, 0, 90);
            screen.btnShowHideMenu = show_hide.AddComponent<ShowHideMenuButton>();
            screen.btnShowHideMenu.Background = Sprite(show_hide, "Arrow", "arrow");
        }

        static void RegisterPrefabs()
        {
            // Each path is paired with a function that builds an inactive prefab tree.
            Resources.Register("Objects/Card", BuildCard);
            Resources.Register("Popups/ConfirmPopup", () =>
            {
                GameObject go = Prefab("ConfirmPopup");
                ConfirmPopup popup = go.AddComponent<ConfirmPopup>();
                popup.ListContainers = new List<ConfirmController>();
                string[] buttons = { "Close", "Action1", "Action2" };
                Action[] handlers = { popup.OnCloseClick, popup.OnAction1Click, popup.OnAction2Click };
                // Layout2 holds Close and Action1, and Layout3 adds Action2. So ListContainers[0]
                // is the two-button layout and [1] is the three-button one.
                for (int count = 2; count <= 3; count++)
                {
                    GameObject layout = Child(go, "Layout" + count);
                    ConfirmController controller = layout.AddComponent<ConfirmController>();
                    controller.lblMessage = Label(layout, "Message", "", 0, 100);
                    controller.ListButtonLabels = new List<UILabel>();
                    for (int i = 0; i < count; i++)
                    {
                        // The buttons are centred in x, 200 apart: count 2 gives -100 and 100, and
                        // count 3 gives -200, 0 and 200. The name and the handler share index i.
                        GameObject button = Button(layout, buttons[i], handlers[i], (i - (count - 1) / 2f) * 200, -100);
                        controller.ListButtonLabels.Add(Label(button, "Label", "", 0, 0));
                    }
                    popup.ListContainers.Add(controller);
                }
                return go;
            });
            Resources.Register("Popups/SettingPopup", () =>
            {
                GameObject go = Prefab("SettingPopup");
                SettingPopup popup = go.AddComponent<SettingPopup>();
                popup.Background = go.AddComponent<UITexture>();
                GameObject scroll = Child(go, "ScrollView");
                popup.ScrollView = scroll.AddComponent<UIScrollView>();
                // The order of these names fixes which box each Check field gets below. The rows
                // run from y 400 down by 80 to -240.
                string[] names = { "Sound", "Draw1", "Draw3", "AutoTapMove", "AutoHint", "ShowScore", "ShowMoveTime", "LeftHand", "RightHand" };
                CheckBoxController[] boxes = new CheckBoxController[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    GameObject box = Child(scroll, names[i], 0, 400 - i * 80);
                    // Each box carries its own name as label text, so Look can tell the boxes
                    // apart.
                    box.AddComponent<UILabel>().text = names[i];
                    boxes[i] = box.AddComponent<CheckBoxController>();
                    boxes[i].Background = Sprite(box, "Off", "checkbox_off");
                    boxes[i].Background2 = Sprite(box, "On", "checkbox_on");
                }
                popup.CheckSound = boxes[0];
                popup.Check1Card = boxes[1];
                popup.Check3Cards = boxes[2];
                popup.CheckAutoTapMove = boxes[3];
                popup.CheckAutoHint = boxes[4];
                popup.CheckScore = boxes[5];
                popup.CheckMoveTime = boxes[6];
                popup.CheckLeft = boxes[7];
                popup.CheckRight = boxes[8];
                // The card-back and background preview sprites start with empty names.
                popup.SpriteBackCards = Sprite(Button(go, "SelectCardBacks", popup.OnSelectCardBacksClick, -150, -350), "SpriteBackCards", "");
                popup.SpriteBackground = Sprite(Button(go, "SelectBackground", popup.OnSelectBackgroundClick, 150, -350), "SpriteBackground", "");
                Button(go, "Close", popup.OnCloseClick, 0, -480);
                return go;
            });
            Resources.Register("Popups/SelectBackCardPopup", () =>
            {
                GameObject go = Prefab("SelectBackCardPopup");
                SelectBackCardPopup popup = go.AddComponent<SelectBackCardPopup>();
                popup.ListButtons = SelectButtons(go, "BackCard");
                Button(go, "Close", popup.OnCloseClick, 0, -300);
                return go;
            });
            Resources.Register("Popups/SelectBackgroundPopup", () =>
            {
                GameObject go = Prefab("SelectBackgroundPopup");
                SelectBackgroundPopup popup = go.AddComponent<SelectBackgroundPopup>();
                popup.ListButtons = SelectButtons(go, "Background");
                Button(go, "Close", popup.OnCloseClick, 0, -300);
                return go;
            });
            Resources.Register("Popups/ResultPopup", () =>
            {
                GameObject go = Prefab("ResultPopup");
                ResultPopup popup = go.AddComponent<ResultPopup>();
                popup.lblScore = Label(go, "Score", "", 0, 200);
                popup.lblBestScore = Label(go, "BestScore", "", 0, 120);
                popup.lblTime = Label(go, "Time", "", 0, 40);
                popup.lblBestTime = Label(go, "BestTime", "", 0, -40);
                // The position tween starts 800 below and heads to the zero vector, over 0.3
                // seconds.
                Tween<TweenPosition>(go, 0.3f).from = new Vector3(0, -800, 0);
                Button(go, "Retry", popup.OnRetryClick, -200, -200);
                Button(go, "New", popup.OnNewClick, 0, -200);
                Button(go, "Share", popup.OnShareClick, 200, -200);
                return go;
            });
            Resources.Register("Popups/VictoryPopup", () =>
            {
                GameObject go = Prefab("VictoryPopup");
                VictoryPopup popup = go.AddComponent<VictoryPopup>();
                popup.MainContainer = Child(go, "MainContainer");
                popup.MainContainer.AddComponent<UILabel>().text = "Victory!";
                Tween<TweenPosition>(popup.MainContainer, 0.4f);
                Tween<TweenScale>(popup.MainContainer, 0.4f);
                Tween<TweenAlpha>(popup.MainContainer, 0.4f);
                return go;
            });
            Resources.Register("Popups/LoadingPopup", () =>
            {
                GameObject go = Prefab("LoadingPopup");
                // The loading popup is just its component and a centred message label.
                go.AddComponent<LoadingPopup>().lblMessage = Label(go, "Message", "", 0, 0);
                return go;
            });
        }

        static GameObject BuildCard()
        {
            // A card's root holds its main sprite and its own UIPanel, so Look prints each card's
            // panel depth.
            GameObject go = Prefab("Card");
            UISprite main = go.AddComponent<UISprite>();
            go.AddComponent<UIPanel>();
            // Position, scale and rotation tweens of one second each, all added disabled.
            Tween<TweenPosition>(go, 1);
            Tween<TweenScale>(go, 1);
            Tween<TweenRotation>(go, 1);
            go.AddComponent<AudioSource>();
            go.AddComponent<BoxCollider>();
            CardController card = go.AddComponent<CardController>();
            card.MainSprite = main;
            card.Selected = Sprite(go, "Selected", "card_selected");
            card.IconContainer = Child(go, "IconContainer");
            card.Icon = Sprite(card.IconContainer, "Icon", "");
            Tween<TweenScale>(card.Icon.gameObject, 1);
            Tween<TweenAlpha>(card.Icon.gameObject, 1);
            // Commands.Tap and Drag send OnPress to the card, which this trigger turns into
            // OnSelected on press and OnDeselected on release.
            UIEventTrigger trigger = go.AddComponent<UIEventTrigger>();
            trigger.onPress = card.OnSelected;
            trigger.onRelease = card.OnDeselected;
            return go;
        }

        static List<SelectButton> SelectButtons(GameObject go, string button_name)
        {
            List<SelectButton> buttons = new List<SelectButton>();
            // Four choices sit at x = (i - 1.5) × 150, giving -225, -75, 75 and 225.
            for (int i = 0; i < 4; i++)
            {
                GameObject button = Child(go, button_name + i, (i - 1.5f) * 150, 0);
                UISprite sprite = button.AddComponent<UISprite>();
                // Card backs use the sprites back_card_0 to back_card_3. Backgrounds share the
                // table sprite tinted with colour i, which needs ConfigManager.Instance set, so
                // Managers must be awake before this popup is built.
                if (button_name == "BackCard")
                {
                    sprite.spriteName = "back_card_" + i;
                }
                else
                {
                    sprite.spriteName = "table";
                    sprite.color = ConfigManager.Instance.ListBackgroudColors[i];
                }
                SelectButton select = button.AddComponent<SelectButton>();
                select.iconSelected = Sprite(button, "Selected", "icon_selected");
                buttons.Add(select);
            }
            return buttons;
        }

        /// <summary>
        /// Roots start inactive, so no component wakes until Build has wired every field and
        /// activates them.
        /// </summary>
        static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            Roots.Add(go);
            return go;
        }

        // A prefab's root is built inactive; Instantiate activates it.
        static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// x and y are local to the parent and default to its origin.
        /// </summary>
        static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>
        /// The sprite sits at the parent's origin.
        /// </summary>
        static UISprite Sprite(GameObject parent, string name, string sprite_name)
        {
            UISprite sprite = Child(parent, name).AddComponent<UISprite>();
            sprite.spriteName = sprite_name;
            return sprite;
        }

        static UILabel Label(GameObject parent, string name, string text, float x, float y)
        {
            UILabel label = Child(parent, name, x, y).AddComponent<UILabel>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// The sprite name is the lowered button name, so NewGame gives button_newgame. The handler
        /// runs when UIButton receives OnClick, as Commands.Tap sends.
        /// </summary>
        static GameObject Button(GameObject parent, string name, Action handler, float x, float y)
        {
            GameObject go = Child(parent, name, x, y);
            go.AddComponent<UISprite>().spriteName = "button_" + name.ToLower();
            go.AddComponent<UIButton>().onClick = handler;
            return go;
        }

        /// <summary>
        /// Tweeners are added disabled, so nothing moves until PlayForward enables them; the
        /// duration is in seconds of game time.
        /// </summary>
        static T Tween<T>(GameObject go, float duration) where T : UITweener, new()
        {
            T tween = go.AddComponent<T>();
            tween.duration = duration;
            tween.enabled = false;
            return tween;
        }

        static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }
    }
}
