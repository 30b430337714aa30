/*
 * Builds each game scene in code as a Canvas hierarchy whose parts are wired to a central
 * GameController and to each other. RegisterAll maps each game's desktop and mobile scene names to
 * the same builder. Build then lays out the camera, popup, error box, timer, chips, result
 * history, buttons, board, result stage and hidden windows, choosing per game type. Public members
 * are wired by plain assignment and the rest through Kit.Set, so member names passed as strings
 * must match the component classes. The popup and GameController are made first because most later
 * parts refer to them.
 */
using System;
using System.Linq;
using Assets.scripts.Common;
using Assets.scripts.Games;
using Assets.scripts.Timer;
using Assets.scripts.Wheel;
using Static;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
    /// <summary>
    /// The four game scenes the lobby opens, under their Windows and Android names: what their scene
    /// files would hold, made by one builder per game. Typed names: chips "Chip5", spots "Item_7",
    /// rows/columns "r_3_2"/"c_4_3", tabs "Tab_3", buttons "Bet", "Clear", "Random_5_1", "Odd", ...;
    /// the Nth advance draw's toggle "Draw(Clone)/Selected#N".
    /// </summary>
    public static class GameScenes
    {
        /// <summary>
        /// Each game registers both of its names with the same builder. A foreach variable is fresh
        /// on each pass, so each lambda builds its own game.
        /// </summary>
        public static void RegisterAll()
        {
            foreach (var (game, scene, mobile) in new[]
            {
                (GameType.Spin_to_Win, "sceneGameFunTarget", "sceneGameFunTargetMobile"),
                (GameType.Triple_Chance, "sceneGameNumbTC", "sceneGameNumbTCMobile"),
                (GameType.Amerikan_Roulette, "sceneGameRltAR", "sceneGameRltARmobile"),
                (GameType.FunAB, "sceneGameFunAndarBahar", "sceneGameFunAndarBaharMobile")
            })
            {
                PlayerHost.RegisterScene(scene, () => Build(game));
                PlayerHost.RegisterScene(mobile, () => Build(game));
            }
        }

        static void Build(GameType game)
        {
            // Tagged so code that finds the camera by the MainCamera tag, such as Camera.main,
            // gets this one.
            Add<Camera>("MainCamera").tag = "MainCamera";
            var c = Obj("Canvas");
            c.AddComponent<CanvasScaler>();
            // The platform is read when the scene is built. On Android a BoardMap with PanZoom is
            // added; elsewhere the canvas itself gets ScaleCanvas.
            if (Application.platform == RuntimePlatform.Android)
            {
                var map = Obj("BoardMap");
                map.transform.localScale = new Vector3(20, 12, 1);
                map.AddComponent<PanZoom>();
            }
            else
            {
                c.AddComponent<ScaleCanvas>();
            }

            // The popup is made before the controller because the controller and, later, every bet
            // spot hold it.
            var popup = Popup(c);
            var gc = Add<GameController>("GameController", c);
            gc._PopupMessageBox = popup;
            // The error box hands the chosen category to the controller's OnSystemError_Handler.
            gc._ErrorDialog = ErrorBox(c, gc.OnSystemError_Handler);
            // The flash message is hung under the canvas and kept only in the hierarchy, not in a
            // variable here.
            Flash(c);
            // Before the board: its Start collects the keyboard handlers while every tab is still shown.
            Set(Add<GameKeyboardController>("Keyboard", c), "controller", gc);

            var timer = Obj("Timer", c);
            // The health bar lives on Timer and gets five text labels and a progress bar whose
            // Fill image is set by name. Its completion events go to the controller.
            var hb = gc._HealthBar = timer.AddComponent<HealthBar>();
            hb.txtRetailerName = Label("RetailerName", timer);
            hb.txtRetailerBalance = Label("Balance", timer);
            hb.txtDrawTime = Label("DrawTime", timer);
            hb.txtGameID = Label("GameID", timer);
            hb.txtTimeLeft = Label("TimeLeft", timer);
            hb.progressBar = Add<ProgressBar>("Progress", timer);
            Set(hb.progressBar, "Fill", Img("Fill", hb.progressBar.gameObject));
            hb.EventCompleteListener = gc;
            // The Timer's own Animator drives the timer animation, and a separate Indicator
            // object's Animator drives the indicator one.
            gc._TimerAnimation = timer.AddComponent<Animator>();
            gc._IndicatorAnimation = Add<Animator>("Indicator", c);
            // The placed-total label starts at "0".
            gc._TotalPlacedText = Label("Total", c, "0");
            gc.txtWinPoint = Label("WinPoint", c);

            var chips = Obj("Chips", c);
            // Andar Bahar uses seven chip values from 10 to 5000, the other games eight from 1 to
            // 1000. The object name carries the value, so "Chip5" exists only outside Andar Bahar.
            foreach (var value in game == GameType.FunAB ? new[] { 10, 20, 50, 100, 500, 1000, 5000 } : new[] { 1, 5, 10, 25, 50, 100, 500, 1000 })
            {
                var chip = Img("Chip" + value, chips).gameObject.AddComponent<CasinoChip>();
                chip.gameObject.AddComponent<Animator>();
                chip.ChipValue = value;
                chip.txtChipText = Label("Text", chip.gameObject);
            }

            // Card sprites named by ResultList_FunAB, shared by the history entries and the
            // card-deal stage.
            var cards = Static_ResultList.ResultList_FunAB.Select(Kit.Sprite).ToArray();
            var history = Obj("Results", c);
            // Ten history entries, Result_0 to Result_9. In Andar Bahar each shows a card image
            // chosen from those sprites. Other games show a text, and Triple Chance adds two more
            // texts.
            gc._OldResultList = Enumerable.Range(0, 10).Select(i =>
            {
                var r = Add<OldResultCard>("Result_" + i, history);
                r.gameType = game;
                r.txtDrawTime = Label("DrawTime", r.gameObject);
                r.txtMultiply = Label("Multiply", r.gameObject);
                if (game == GameType.FunAB)
                {
                    r.imgResult = Img("Card", r.gameObject);
                    r.resultImages = cards;
                    return r;
                }
                r.ResultText = Label("Result", r.gameObject);
                if (game == GameType.Triple_Chance)
                {
                    r.ResultText2 = Label("Result2", r.gameObject);
                    r.ResultText3 = Label("Result3", r.gameObject);
                }
                return r;
            }).ToArray();

            Buttons(game, c, gc);
            Board(game, Obj("Board", c), gc, popup);
            // BoardScaller's Board member gets the result stage's transform (wheel or card deal),
            // not the Board object built on the line above.
            Set(Add<BoardScaller>("BoardScaller", c), "Board", Stage(game, c, gc, cards).transform);
            // Windows come last; they need only the canvas, controller and popup.
            Windows(c, gc, popup);
        }

        /// <summary>A button with left and right click (a 3D button): home, board helpers, rows and columns.</summary>
        static ButtonHome Button3D(string name, GameObject parent, UnityAction left, UnityAction right = null)
        {
            // Each 3D button is an Image with ButtonHome and an Animator, labelled with its own
            // name. The right-click listener is added only when one is given.
            var b = Img(name, parent).gameObject.AddComponent<ButtonHome>();
            b.gameObject.AddComponent<Animator>();
            Label("Text", b.gameObject, name);
            b.OnButton_Click.AddListener(left);
            if (right != null)
            {
                b.OnButton_RightClick.AddListener(right);
            }
            return b;
        }

        static void Focusable(GameObject go, string rowColName, bool rowOrCol)
        {
            // RowColName ties the keyboard handler to a spot or row/column name and IsRowOrCol
            // says which it is. Its FocusFrame is a hidden Focus child.
            var k = go.AddComponent<CardsKeyboardHandler>();
            k.RowColName = rowColName;
            k.IsRowOrCol = rowOrCol;
            Set(k, "FocusFrame", Obj("Focus", go, false));
        }

        /// <summary>Row/column entry: its name is what RowColMultiValueChange and the keyboard grid read.</summary>
        static void RowCol(GameObject parent, string name, GameController gc)
        {
            // The same name serves as object name, keyboard name and the argument both click
            // handlers pass to the controller, e.g. "r_3_2".
            Focusable(Button3D(name, parent, () => gc.ButtonClickLeft_SelectRowCol(name), () => gc.ButtonClickRight_SelectRowCol(name)).gameObject, name, true);
        }

        static Button Animated(Button b)
        {
            // Adds an Animator and returns the same button so it can be wrapped inline.
            b.gameObject.AddComponent<Animator>();
            return b;
        }

        static void Buttons(GameType game, GameObject c, GameController gc)
        {
            // Controller members that take a button are filled by name through Set. Double and
            // Advance are only wired to their handlers.
            var buttons = Obj("Buttons", c);
            Set(gc, "BetButton", Animated(Btn("Bet", buttons, gc.ButtonClick_Bet, "BET")));
            Set(gc, "CancelButton", Animated(Btn("Clear", buttons, gc.ButtonClick_Clear, "CLEAR")));
            Set(gc, "CancelSpecificButton", Btn("ClearLast", buttons, gc.ButtonClick_ClearLastItem, "CLEAR LAST"));
            Set(gc, "RepeatButton", Btn("Repeat", buttons, gc.ButtonClick_Repeat, "REPEAT"));
            Btn("Double", buttons, gc.ButtonClick_Double, "DOUBLE");
            // TakeButton is given the Take button's Animator, not the button itself.
            Set(gc, "TakeButton", Animated(Btn("Take", buttons, gc.ButtonClick_Take, "TAKE")).GetComponent<Animator>());
            Btn("Advance", buttons, gc.ButtonClick_Advance, "ADVANCE");
            // Erase has no click listener. Its CheckButton toggles a hidden Check mark, and its
            // value changes go to ButtonClick_Erase.
            var erase = Btn("Erase", buttons, null, "ERASE");
            gc._EraseButton = erase.gameObject.AddComponent<CheckButton>();
            Set(gc._EraseButton, "CheckMark", Obj("Check", erase.gameObject, false));
            gc._EraseButton.OnValueChanged.AddListener(gc.ButtonClick_Erase);
            Set(gc, "WheelZoomOnButton", Btn("ZoomOn", buttons, () => gc.WheelZoomChange(true), "ZOOM ON"));
            Set(gc, "WheelZoomOffButton", Btn("ZoomOff", buttons, () => gc.WheelZoomChange(false), "ZOOM OFF"));
            Button3D("Home", buttons, gc.Event_BackToSelectionScene);
            // Random buttons per game: Triple Chance gets 5_1, 10_2 and 10_3, Andar Bahar gets
            // 1_1, and the other two games get 3_1 and 5_1. Each is named "Random_" plus the code
            // and passes that code to ButtonClick_Random, captured fresh on each pass.
            var randoms = game == GameType.Triple_Chance ? new[] { "5_1", "10_2", "10_3" } : game == GameType.FunAB ? new[] { "1_1" } : new[] { "3_1", "5_1" };
            foreach (var random in randoms)
            {
                Btn("Random_" + random, buttons, () => gc.ButtonClick_Random(random), "RANDOM " + random);
            }
            // By list index: Spin to Win's chance 1 starts at "0", roulette's at "1", so there "e_1" picks the odd numbers.
            var helpers = game == GameType.Amerikan_Roulette ? new[] { ("Low", "l"), ("High", "h"), ("Odd", "e"), ("Even", "o"), ("Red", "r"), ("Black", "b") }
                : game == GameType.Spin_to_Win ? new[] { ("Low", "l"), ("High", "h"), ("Odd", "o"), ("Even", "e") } : new (string, string)[0];
            foreach (var (name, code) in helpers)
            {
                // Each helper sends its code with "_1" appended, e.g. "l_1" for Low, on both left
                // and right click. Triple Chance and Andar Bahar get no helpers.
                Button3D(name, buttons, () => gc.ButtonClick_EvenOdd_Left(code + "_1"), () => gc.ButtonClick_EvenOdd_Right(code + "_1"));
            }
            // Six tool buttons labelled in capitals; the Barcode button calls the claim handler.
            var tools = Obj("Tools", c);
            foreach (var (name, action) in new (string, UnityAction)[] { ("Tickets", gc.ToolsBtnClick_Ticket), ("Log", gc.ToolsBtnClick_Log),
                ("Reports", gc.ToolsBtnClick_Reports), ("Settings", gc.ToolsBtnClick_Settings), ("Password", gc.ToolsBtnClick_Password), ("Barcode", gc.ToolsBtnClick_Claim) })
            {
                Btn(name, tools, action, name.ToUpper());
            }
        }

        /// <summary>The bet spots at the positions of Static_Keyboard's grids, with their row/column entries and tabs.</summary>
        static void Board(GameType game, GameObject board, GameController gc, popupScript popup)
        {
            PlayCards Card(GameObject parent, string item, int chance, int row, int col, int tab = 0)
            {
                // Makes one bet spot, "Item_" plus item, with its chance, grid position and tab.
                // Its quantity changes update the total text, and it gets keyboard focus under the
                // item's own name. It is appended to _CardList, so creation order is list order.
                // Only roulette spots turn on chip-moving animation.
                var p = Img("Item_" + item, parent).gameObject.AddComponent<PlayCards>();
                p.Item = item;
                p.ChanceType = chance;
                p.RowPosition = row;
                p.ColPosition = col;
                p.TabLocation = tab;
                p.popupMsg = popup;
                p.txtItem = Label("TxtItem", p.gameObject, item);
                p.txtCount = Label("TxtCount", p.gameObject);
                p.Quantity_Changed.AddListener(gc.UpdateTotalText);
                Set(p, "ChipMovingAnimation", game == GameType.Amerikan_Roulette);
                Focusable(p.gameObject, item, false);
                gc._CardList.Add(p);
                return p;
            }

            if (game == GameType.Triple_Chance)
            {
                var single = Obj("Single", board);
                var two = Obj("Double", board);
                var three = Obj("Triple", board);
                // Triple Chance starts with ten single digits, 0 to 9, on one row with chance 1.
                for (int d = 0; d < 10; d++)
                {
                    Card(single, d.ToString(), 1, 0, d);
                }
                // Chance 2 "RC" and chance 3 "TRC" on tab T: row R, column C.
                for (int t = -1; t < 10; t++)
                {
                    var page = t < 0 ? two : Obj("Page_" + t, three);
                    for (int i = 0; i < 100; i++)
                    {
                        // The pass with t = -1 fills Double with "00" to "99" on tab 0; each later
                        // pass fills one page of Triple. Example: t 3 and i 47 give item "347",
                        // row 4, column 7, tab 3.
                        Card(page, (t < 0 ? "" : t.ToString()) + i.ToString("00"), t < 0 ? 2 : 3, i / 10, i % 10, Math.Max(t, 0));
                    }
                }
                // Ten rows and ten columns are made for each of chances 2 and 3. The chance-3
                // entries sit on Triple itself, outside the pages, so one set serves every tab.
                foreach (var (parent, chance) in new[] { (two, 2), (three, 3) })
                {
                    for (int i = 0; i < 10; i++)
                    {
                        RowCol(parent, "r_" + i + "_" + chance, gc);
                        RowCol(parent, "c_" + i + "_" + chance, gc);
                    }
                }
                var tabs = gc.tabControl = three.AddComponent<TabController>();
                // Pages are found by name, so this must follow the loop that made Page_0 to
                // Page_9.
                Set(tabs, "TabPanels", Enumerable.Range(0, 10).Select(t => three.transform.Find("Page_" + t).gameObject).ToArray());
                // Each tab button is labelled with its range, e.g. "300-399" for Tab_3, and
                // TabButtons keeps their Image components.
                Set(tabs, "TabButtons", Enumerable.Range(0, 10).Select(t => Btn("Tab_" + t, three, () => tabs.ButtonMouseClick(t), t + "00-" + t + "99").GetComponent<Image>()).ToArray());
            }
            else if (game == GameType.Amerikan_Roulette)
            {
                // 0 and 00 sit apart from chance 1, so the low/high halves and the 2-to-1 rows hold 1..36 only.
                Card(board, "0", 2, 0, 0);
                Card(board, "00", 2, 1, 0);
                for (int n = 1; n <= 36; n++)
                {
                    // Three numbers share each column: col = (n + 2) / 3 and row = 3 * col - n. So
                    // 1, 2 and 3 sit in column 1 on rows 2, 1 and 0, and 36 sits in column 12, row
                    // 0.
                    int col = (n + 2) / 3;
                    // customTag is "r" for red numbers and "b" otherwise, the same letters the Red
                    // and Black helper buttons send.
                    Card(board, n.ToString(), 1, 3 * col - n, col).customTag = Static_Function.RouletteColorByResult(n.ToString()) == Color.red ? "r" : "b";
                }
                // Three chance-1 row entries, r_0_1 to r_2_1.
                for (int row = 0; row < 3; row++)
                {
                    RowCol(board, "r_" + row + "_1", gc);
                }
            }
            else
            {
                // Andar Bahar has spots A and B, and Spin to Win one spot per entry of
                // ResultList_SC, all with chance 1 in a single row.
                var items = game == GameType.FunAB ? new[] { "A", "B" } : Static_ResultList.ResultList_SC.ToArray();
                for (int i = 0; i < items.Length; i++)
                {
                    Card(board, items[i], 1, 0, i);
                }
            }
        }

        /// <summary>The result: the wheel (with the ball for Spin to Win, the preview and flying chip for roulette) or the card deal.</summary>
        static GameObject Stage(GameType game, GameObject c, GameController gc, Sprite[] cards)
        {
            if (game == GameType.FunAB)
            {
                // Andar Bahar's stage is a card deal. It has a Shuffle animator as SpinAnimator, a
                // Deal animator whose object holds ten stacked card images, a centre card and the
                // dealer image, and it is handed to the controller as FunABResultWindow.
                var deal = Add<AndarBaharResult>("CardDeal", c);
                var stage = deal.gameObject;
                stage.AddComponent<AudioSource>();
                Set(deal, "EventCompleteListener", gc);
                Set(deal, "SpinAnimator", Add<Animator>("Shuffle", stage));
                var dealer = Add<Animator>("Deal", stage);
                Set(deal, "DealAnimator", dealer);
                Set(deal, "Card_Center", Img("CenterCard", stage));
                Set(deal, "resultImages", cards);
                Set(deal, "CardsStack", Enumerable.Range(0, 10).Select(i => Img("Stack_" + i, dealer.gameObject)).ToArray());
                Set(deal, "WomenDealer", Img("Dealer", stage));
                Set(gc, "FunABResultWindow", deal);
                return stage;
            }

            // Other games get a SpinWheel with three rings for Triple Chance and one otherwise,
            // plus result and multiplier labels.
            var wheel = gc._ResultWheel = Add<SpinWheel>("Wheel", c);
            var rings = game == GameType.Triple_Chance ? 3 : 1;
            Set(wheel, "EventCompleteListener", gc);
            Set(wheel, "Wheels", Enumerable.Range(0, rings).Select(i => Obj("Ring_" + i, wheel.gameObject).transform).ToArray());
            Set(wheel, "ResultText", Label("Result", wheel.gameObject));
            Set(wheel, "MultiplyText", Label("Multiply", wheel.gameObject));
            if (game == GameType.Amerikan_Roulette)
            {
                // Roulette adds the ball, a last-result preview for the controller, and a flying
                // chip with one sprite per value, set into the fields chipImage_10 to
                // chipImage_10000.
                Set(wheel, "RouletteBall", Obj("Ball", wheel.gameObject));
                var preview = Add<RoulettePreview>("LastResult", c);
                Set(preview, "ResultText", Label("Result", preview.gameObject));
                Set(preview, "DrawTimeText", Label("DrawTime", preview.gameObject));
                Set(preview, "MultiplyText", Label("Multiply", preview.gameObject));
                Set(gc, "LastResultPreview", preview);
                var fly = Img("FlyingChip", c);
                var ani = fly.gameObject.AddComponent<ChipPositionAni>();
                Set(ani, "imageSelf", fly);
                foreach (var v in new[] { 10, 25, 50, 100, 500, 1000, 5000, 10000 })
                {
                    Set(ani, "chipImage_" + v, Kit.Sprite("chip_" + v));
                }
            }
            else if (game == GameType.Spin_to_Win)
            {
                // Spin to Win adds the ball sphere: three numbered ball sprites, an X ball sprite,
                // a last-ball image and a Sphere child.
                var ball = gc._BallSphere = Add<BallSphere>("BallSphere", c);
                ball.gameObject.AddComponent<Animator>();
                ball.ResultText = Label("Result", ball.gameObject);
                Set(ball, "BallImagesN", new[] { "ball_1", "ball_2", "ball_3" }.Select(Kit.Sprite).ToArray());
                Set(ball, "BallImagesX", Kit.Sprite("ball_x"));
                Set(ball, "LastResult", Img("LastBall", ball.gameObject));
                Add<SphereScript>("Sphere", ball.gameObject);
            }
            // In both wheel cases the wheel object is returned for BoardScaller.
            return wheel.gameObject;
        }

        /// <summary>The windows shown on demand: win message, claim window (with its QR camera), advance draws.</summary>
        static void Windows(GameObject c, GameController gc, popupScript popup)
        {
            // The win message starts hidden, with its text label.
            var win = Obj("WinMsg", c, false);
            Set(gc._WinMsgBox = win.AddComponent<WinMsgBox>(), "txtWinPoint", Label("TxtWin", win));

            // The claim window starts hidden. Its ticket field, QR camera, hidden scan line,
            // capture button and popup are set by name, and the Claim, CancelTicket and X buttons
            // call its methods.
            var cw = Obj("ClaimWindow", c, false);
            var claim = gc._claimWindow = cw.AddComponent<ClaimWindow>();
            Set(claim, "_BarcodeField", Field("TicketNo", cw));
            Set(claim, "e_qrController", Add<QRCodeDecodeController>("QRCamera", cw));
            Set(claim, "scanLineObj", Obj("ScanLine", cw, false));
            Set(claim, "StartStopBtn", Btn("Capture", cw, claim.StarStopCaptureBarcode, "stop capture"));
            Set(claim, "_PopupMessageBox", popup);
            Btn("Claim", cw, claim.ClaimProcess, "CLAIM");
            Btn("CancelTicket", cw, claim.CancelProcess, "CANCEL");
            Btn("CloseClaim", cw, () => claim.ToggleWindow(false), "X");

            // The advance window starts hidden. Its Draws adapter gets the inactive Draw object as
            // its cell template, holding a background, a draw time and a Selected toggle.
            // Selection changes go to the AdvanceController, which the game controller reaches
            // through advanceController.
            var aw = Obj("AdvanceWindow", c, false);
            var advance = aw.AddComponent<AdvanceController>();
            var grid = Add<AdvanceDrawDataAdapter>("Draws", aw);
            var cell = Obj("Draw", grid.gameObject, false);
            grid.Parameters.Grid.CellPrefab = cell.AddComponent<RectTransform>();
            Img("background", cell);
            Label("DrawTime", cell);
            Add<Toggle>("Selected", cell);
            grid.SelectionChanged.AddListener(advance.OnSelectionChanged);
            Set(advance, "DrawAdapter", grid);
            Set(advance, "Controller", gc);
            Set(gc, "advanceController", advance);
        }
    }
}
