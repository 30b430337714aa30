/*
 * Runs one timed draw-game table scene. The player puts chip points on PlayCards, the board is
 * posted as a ticket, and timer and spin callbacks inherited from GameEventHandler carry the round
 * through no-more-bets, result fetching, spinning and result display. Most shared state lives in
 * Static_RuntimeVariable. LockUserInput gates nearly every input handler, Draw_Data holds the draw
 * loaded by GetDrawtimeDetails, Result_Data is filled by GetCurrentResult, and RepeatCardData
 * keeps the last posted board. Start loads the first draw, and after each result spin completes
 * HideResultWindow calls GetDrawtimeDetails(false) to load the next one. Each server call is a
 * coroutine that sends Common_Request or a ticket as a JSON body and reports failures through
 * _ErrorDialog or _PopupMessageBox.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.scripts.Common;
using Models;
using Static;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.scripts.Utility;
using static Static.Static_Function;
using static Static.Static_FixedVariable;
using Assets.scripts.Print;
using Assets.scripts.Wheel;
using Assets.scripts.Timer;

namespace Assets.scripts.Games
{
    /// <summary>
    /// Scene controller that receives the timer and spin callbacks through its overrides. Optional
    /// Inspector references are null-checked wherever they are used. _CardList, _HealthBar,
    /// _PopupMessageBox, _ErrorDialog, _TotalPlacedText, _OldResultList, BetButton and CancelButton
    /// are dereferenced without checks, so the scene has to assign them.
    /// </summary>
    public class GameController : GameEventHandler
    {
        /// <summary>
        /// Every bettable cell on the board. A cell is found by its Item and ChanceType pair,
        /// Quantity holds the points placed on it, and totals, bets, repeats and restored boards
        /// are all computed over this list.
        /// </summary>
        [SerializeField]
        public List<PlayCards> _CardList;

        [SerializeField]
        public SpinWheel _ResultWheel;

        [SerializeField]
        public HealthBar _HealthBar;

        /// <summary>
        /// Display slots for past draws, filled in order from Draw_Data.OldResultList by
        /// RefreshOldResultList; slots beyond the number of results are blanked.
        /// </summary>
        [SerializeField]
        public OldResultCard[] _OldResultList;

        [SerializeField]
        public popupScript _PopupMessageBox;

        [SerializeField]
        public ErrorMessageBox _ErrorDialog;

        [SerializeField]
        public WinMsgBox _WinMsgBox;

        [SerializeField]
        public BallSphere _BallSphere;

        [SerializeField]
        public Text _TotalPlacedText;

        [SerializeField]
        public TabController tabControl;

        [SerializeField]
        private Button BetButton;

        [SerializeField]
        private Animator TakeButton;

        [SerializeField]
        private Button CancelButton;

        [SerializeField]
        private Button RepeatButton;

        [SerializeField]
        private Button CancelSpecificButton;

        [SerializeField]
        private Button WheelZoomOnButton;

        [SerializeField]
        private Button WheelZoomOffButton;

        /// <summary>
        /// Initialised from DefaultChip, but the betting handlers in this class read
        /// Static_RuntimeVariable.SelectedChip, which ChipChange sets.
        /// </summary>
        [HideInInspector]
        public int _SelectedChip = Static_RuntimeVariable.DefaultChip;

        [HideInInspector]
        public PrintHandler printController;

        public CheckButton _EraseButton;

        public Text txtRetailerName;

        public Text txtDrawTime;

        public Text txtdraw;

        public Text txtWinPoint;

        public GameObject _ResultWindow;

        [SerializeField]
        private Animator lightBulb;

        [SerializeField]
        public ClaimWindow _claimWindow;

        [SerializeField]
        public Animator _ResultStageAnimator;

        [SerializeField]
        private RoulettePreview LastResultPreview;

        [SerializeField]
        private HorseRace HorseRaceWindow;

        [SerializeField]
        private AndarBaharResult FunABResultWindow;

        [SerializeField]
        private AdvanceController advanceController;

        [SerializeField]
        public Animator _IndicatorAnimation;

        [SerializeField]
        public Animator _TimerAnimation;

        /// <summary>
        /// Set just before PostBetDetails starts and cleared when it finishes, so a second Bet
        /// click while a post is in flight only shows the bet-in-progress popup.
        /// </summary>
        private bool _BetInProgress = false;

        [SerializeField]
        private Animator _IdleAnimation;

        /// <summary>
        /// Looked up once in Start and may stay null; every use checks it.
        /// </summary>
        private BoardScaller boardScaller;

        public Button triplewheelbtn;

        public Sprite triplewheelsprite;

        /// <summary>
        /// Reset to false on each successful draw load and set to true when the server returns a
        /// board already bet for that draw.
        /// </summary>
        private bool RepeatDontRebet;

        void Start()
        {
            // FindObjectOfType returns the first active BoardScaller in the scene, or null when
            // there is none.
            boardScaller = FindObjectOfType<BoardScaller>();

            if (boardScaller != null)
            {
                // The wheel starts zoomed in each time the scene opens.
                boardScaller.WheelZoomToggle(true);
            }

            Debug.Log(SceneManager.GetActiveScene().name + "started.");
            // Repeat data from an earlier scene or game is dropped, so the Repeat button stays
            // hidden until a bet is posted here and a result spin completes.
            Static_RuntimeVariable.RepeatCardData.Clear();

            if (RepeatButton != null)
            {
                RepeatButton.gameObject.SetActive(false);
            }


            // FirstTimeRun true is passed into the draw-details URL and also lets
            // RefreshOldResultList set the last result on the roulette-type wheels.
            StartCoroutine(GetDrawtimeDetails(true));

            // Resources.FindObjectsOfTypeAll also returns inactive objects, which is how a flash
            // box that starts hidden can be found and switched on.
            var flashmsg = Resources.FindObjectsOfTypeAll<FlashMsgBox>().FirstOrDefault();
            if (flashmsg != null)
            {
                // The flash message appears only when this game type differs from the last one
                // opened. Switching back and forth shows it again, while reopening the same game
                // does not.
                if (Static_RuntimeVariable.LastOpenedGame != Static_RuntimeVariable.Common_Request.GameTypeID)
                {
                    flashmsg.gameObject.SetActive(true);
                }

                Static_RuntimeVariable.LastOpenedGame = Static_RuntimeVariable.Common_Request.GameTypeID;
            }

            // The printer handler takes this scene's popup box so it can report printer messages
            // here, and it connects as soon as the scene starts.
            printController = FindObjectOfType<PrintHandler>();
            if (printController != null)
            {
                printController.popupMsg = _PopupMessageBox;
                printController.ConnectPrinter();
            }
            if (HorseRaceWindow != null)
            {
                HorseRaceWindow.gameObject.SetActive(false);
            }

            if (_ResultWindow != null)
            {
                _ResultWindow.SetActive(false);
            }

            if (_IdleAnimation != null)
            {
                _IdleAnimation.SetBool("Animate", true);
            }
            // The touch-only buttons are set first, and CancelButtonVisibility then narrows the
            // cancel buttons by game type and the current total.
            ButtonVisibility();
            CancelButtonVisibility();
        }

        /// <summary>
        /// Android shows the specific-cancel and wheel-zoom buttons for touch use; every other
        /// platform hides all three.
        /// </summary>
        public void ButtonVisibility()
        {
            if (Application.platform == RuntimePlatform.Android)
            {

                if (CancelSpecificButton != null)
                    CancelSpecificButton.gameObject.SetActive(true);

                if (WheelZoomOnButton != null)
                    WheelZoomOnButton.gameObject.SetActive(true);

                if (WheelZoomOffButton != null)
                    WheelZoomOffButton.gameObject.SetActive(true);
            }
            else
            {
                if (CancelSpecificButton != null)
                    CancelSpecificButton.gameObject.SetActive(false);

                if (WheelZoomOnButton != null)
                    WheelZoomOnButton.gameObject.SetActive(false);

                if (WheelZoomOffButton != null)
                    WheelZoomOffButton.gameObject.SetActive(false);
            }

        }
        /// <summary>
        /// Shows or hides the cancel buttons from the game type and the sum of all placed
        /// quantities. Later blocks set the same buttons as earlier ones, so the last block that
        /// runs decides the outcome.
        /// </summary>
        private void CancelButtonVisibility()
        {
            var total = _CardList.Sum(x => x.Quantity);
            // Net result on Android: both cancel buttons are shown when the total is above 0 or
            // the game is Triple_Chance, Amerikan_Roulette or Spin_to_Win, and hidden otherwise.
            // For example, Andar_Bahar with nothing placed ends hidden, because the Triple_Chance
            // block that follows hides them again.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Static.Static_RuntimeVariable.SelectedGameType == GameType.Andar_Bahar || total > 0)
                {
                    if (CancelSpecificButton != null)
                        CancelSpecificButton.gameObject.SetActive(true);

                    if (CancelButton != null)
                        CancelButton.gameObject.SetActive(true);
                }
                else
                {
                    if (CancelSpecificButton != null)
                        CancelSpecificButton.gameObject.SetActive(false);

                    if (CancelButton != null)
                        CancelButton.gameObject.SetActive(false);
                }

                if (Static.Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance || total > 0)
                {
                    if (CancelSpecificButton != null)
                        CancelSpecificButton.gameObject.SetActive(true);

                    if (CancelButton != null)
                        CancelButton.gameObject.SetActive(true);
                }
                else
                {
                    if (CancelSpecificButton != null)
                        CancelSpecificButton.gameObject.SetActive(false);

                    if (CancelButton != null)
                        CancelButton.gameObject.SetActive(false);
                }

                if (Static.Static_RuntimeVariable.SelectedGameType == GameType.Amerikan_Roulette ||
                    Static.Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win)
                {
                    if (CancelSpecificButton != null)
                        CancelSpecificButton.gameObject.SetActive(true);

                    if (CancelButton != null)
                        CancelButton.gameObject.SetActive(true);
                }

            }

            // On Windows, CancelSpecificButton is only ever hidden here. That happens when the
            // game is not Andar_Bahar and nothing is placed.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (Static.Static_RuntimeVariable.SelectedGameType == GameType.Andar_Bahar || total > 0)
                {
                    if (CancelButton != null)
                        CancelButton.gameObject.SetActive(true);
                }
                else
                {
                    if (CancelSpecificButton != null)
                        CancelSpecificButton.gameObject.SetActive(false);

                    if (CancelButton != null)
                        CancelButton.gameObject.SetActive(false);
                }
            }

            // Both branches of this block activate CancelButton, so on Windows it always ends up
            // visible whatever the first block chose.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (Static.Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance || total > 0)
                {
                    if (CancelButton != null)
                        CancelButton.gameObject.SetActive(true);
                }
                else
                {
                    if (CancelButton != null)
                        CancelButton.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Awake runs before Start. Without retailer data the scene shows a network warning whose
        /// action is Reload. Otherwise the screen is kept from sleeping for as long as the table is
        /// open.
        /// </summary>
        private void Awake()
        {
            if (Static_RuntimeVariable.Retailer_Data == null)
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_FixedVariable.Error_Code_NetworkIssue, ErrorSeverity.Warning, "Reload", ErrorCategory.Ethernet, false);
            else
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        /// <summary>
        /// Validates the board and posts it as a ticket. The checks run in this order: input lock,
        /// bet window still open, minimum total, balance covering every draw, and per-chance
        /// minimum and maximum on each placed cell. The first failing check shows its popup and
        /// stops. Only then is the request built and PostBetDetails started.
        /// </summary>
        public void ButtonClick_Bet()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            // AllowBet is checked before any board validation, so once betting time is over the
            // only message shown is bet-time-over.
            if (!_HealthBar.AllowBet())
            {
                _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_BetTimeOver, Utility.ErrorSeverity.Info, false);
                return;
            }
            // When advance draws are selected, the ticket covers AdvanceSelectedCount draws and is
            // sent with GameID 0 plus a GameIDLists sorted by GameID. PostBetDetails later pairs
            // the returned ticket IDs with that list by index.
            var advanceExist = Static_RuntimeVariable.AdvanceSelectedCount > 0;
            var drawCount = advanceExist ? Static_RuntimeVariable.AdvanceSelectedCount : 1;
            var totalpoints = _CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity);
            // totalpoints counts only positive quantities. For example, cells holding 10, 20 and 0
            // give 30, which must reach MinTotalBet.
            if (totalpoints < Static_SettingsVariable.MinTotalBet())
            {
                _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_MinimumBet, Utility.ErrorSeverity.Warning, false);
                return;
            }
            else if (totalpoints * drawCount > Static_RuntimeVariable.Retailer_Data.Balance)
            {
                _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_LowBalance, Utility.ErrorSeverity.Warning, false);
                return;
            }
            else if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity < Static_SettingsVariable.MinBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_LimitLow, Utility.ErrorSeverity.Warning, false);
                return;
            }
            else if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity > Static_SettingsVariable.MaxBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_LimitExceeded, Utility.ErrorSeverity.Warning, false);
                return;
            }
            else
            {
                //Save current stage detail to repeat
                var TicketPostData = new TicketPost_Request()
                {
                    AccessCode = Static_RuntimeVariable.Common_Request.AccessCode,
                    AuthToken = Static_RuntimeVariable.Common_Request.AuthToken,
                    AutoClaim = Static_RuntimeVariable.Retailer_Data.AutoClaim,
                    GameID = (advanceExist ? 0 : Static_RuntimeVariable.Draw_Data.GameID),
                    GameTypeID = Static_RuntimeVariable.Draw_Data.GameTypeID,
                    RetailerID = Static_RuntimeVariable.Retailer_Data.ID,
                    Details = _CardList.Where(x => x.Quantity > 0).ToList().Select(y => new TicketPost_Request.TicketDetails()
                    {
                        ChanceID = y.ChanceType,
                        Item = y.Item,
                        Point = y.Quantity
                    }).ToList(),
                    TotalAmount = totalpoints,
                    GameIDLists = advanceExist ? advanceController.SelectedAdvance.OrderBy(x => x.GameID).Select(item => new TicketPost_Request.GameIDList()
                    {
                        ID = item.GameID,
                        DrawTime = item.DrawTime
                    }).ToList() : null
                };

                // The repeat board is replaced with fresh TicketDetails copies. PostBetDetails
                // later rewrites Item in the request's own Details for LCHorse, and these copies
                // keep the plain Item so ButtonClick_Repeat can still match cards. The copy is
                // taken before the in-progress check below, so a refused double click overwrites
                // it with the same board.
                Static_RuntimeVariable.RepeatCardData.Clear();
                Static_RuntimeVariable.RepeatCardData.AddRange(TicketPostData.Details.Select(p => new TicketPost_Request.TicketDetails
                {
                    Item = p.Item,
                    ChanceID = p.ChanceID,
                    Point = p.Point,
                }).ToList());


                // Only one ticket post may run at a time. The flag is cleared at the end of
                // PostBetDetails.
                if (_BetInProgress)
                {
                    _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_BetInProgress, Utility.ErrorSeverity.Danger, false);
                    return;
                }

                _BetInProgress = true;
                StartCoroutine(PostBetDetails(TicketPostData, advanceExist));
            }
        }

        /// <summary>
        /// Zeroes the board, resets any advance-draw selection, and confirms with a popup.
        /// BoardClear repeats the lock check itself because the timer path calls it directly.
        /// </summary>
        public void ButtonClick_Clear()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            BoardClear();
            if (advanceController != null)
                advanceController.ResetAdvance();

            _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_BoardCleared, Utility.ErrorSeverity.Info, false);
        }

        /// <summary>
        /// Zeroes only the cell matching the last placed Item and ChanceType. The lookup uses
        /// FirstOrDefault and then calls SetQuantity, so it relies on LastPlacedItem naming a cell
        /// that exists in _CardList.
        /// </summary>
        public void ButtonClick_ClearLastItem()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }

            _CardList.Where(x => x.Item == Static_RuntimeVariable.LastPlacedItem.Item &&
            x.ChanceType == Static_RuntimeVariable.LastPlacedItem.ChanceType).FirstOrDefault().SetQuantity(0);
            UpdateTotalText();

            _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_LastItemCleared, Utility.ErrorSeverity.Info, false);
        }

        /// <summary>
        /// Resets every cell holding points to 0 and refreshes the totals. Because it returns early
        /// when input is locked, Event_OnTimer_NoMoreBet calls it before setting the lock.
        /// </summary>
        private void BoardClear()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            _CardList.Where(x => x.Quantity > 0).ToList().ForEach(x =>
            {
                x.SetQuantity(0);
            });

            UpdateTotalText();
        }

        /// <summary>
        /// The erase mode flag follows the checkbox and is false when no erase button is assigned.
        /// The draw-load, bet and result handlers uncheck the box without changing this flag.
        /// </summary>
        public void ButtonClick_Erase()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            Static_RuntimeVariable.EraseModeEnabled = _EraseButton != null && _EraseButton.IsChecked;
        }

        /// <summary>
        /// The argument has the form count_chance. For example, "5_3" first zeroes that chance's
        /// placed cells and then puts SelectedChip on 5 randomly chosen cells of chance 3. Ordering
        /// by Guid.NewGuid() shuffles the cells, and Take returns fewer cells when fewer exist.
        /// </summary>
        public void ButtonClick_Random(string RandomAndChance)
        {
            var parm = RandomAndChance.Split('_');
            var ChanceType = Convert.ToInt32(parm[1]);
            var randomCount = Convert.ToInt32(parm[0]);
            if (Static_RuntimeVariable.LockUserInput) { return; }

            int selectedTab = 0;

            if (tabControl != null)
            {
                selectedTab = tabControl.selectedIndex;
            }

            // Chance type 3 is limited to cells on the currently selected tab, so both the zeroing
            // and the random picks leave the other tabs untouched.
            if (ChanceType == 3)
            {
                _CardList.Where(x => x.Quantity > 0 & x.ChanceType == ChanceType && x.TabLocation == selectedTab).ToList().ForEach(x =>
                {
                    x.SetQuantity(0);
                });

                // Each chosen cell is set to SelectedChip rather than added to, since the same
                // cells were just cleared.
                _CardList.Where(x => x.ChanceType == ChanceType && x.TabLocation == selectedTab).OrderBy(a => Guid.NewGuid()).Take(randomCount).ToList().ForEach(b =>
                {
                    b.SetQuantity(Static_RuntimeVariable.SelectedChip);
                });
            }
            else
            {
                _CardList.Where(x => x.Quantity > 0 & x.ChanceType == ChanceType).ToList().ForEach(x =>
                {
                    x.SetQuantity(0);
                });

                _CardList.Where(x => x.ChanceType == ChanceType).OrderBy(a => Guid.NewGuid()).Take(randomCount).ToList().ForEach(b =>
                {
                    b.SetQuantity(Static_RuntimeVariable.SelectedChip);
                });
            }



            UpdateTotalText();
        }

        /// <summary>
        /// The argument has the form mode_chance, and each matched cell of that chance gets
        /// SelectedChip added. Matching follows _CardList order: l is the first half, h the rest, e
        /// the zero-based even positions 0, 2, 4, o the odd positions 1, 3, 5, and r and b the
        /// cells whose customTag is that letter. Any other mode only refreshes the totals.
        /// </summary>
        public void ButtonClick_EvenOdd_Left(string modeAndChance)
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }

            var parm = modeAndChance.Split('_');
            int ChanceType = Convert.ToInt32(parm[1]);

            if (parm[0] == "l" || parm[0] == "h" || parm[0] == "e" || parm[0] == "o" || parm[0] == "r" || parm[0] == "b")
            {

                // The half is found by integer division. For example, with 9 cells of the chance,
                // l covers the first 4 and h starts at the fifth.
                if (parm[0] == "l")
                {
                    (from i in _CardList where i.ChanceType == ChanceType select i).Take((from i in _CardList where i.ChanceType == ChanceType select i).ToList().Count / 2).ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity + Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "h")
                {
                    (from i in _CardList where i.ChanceType == ChanceType select i).Skip((from i in _CardList where i.ChanceType == ChanceType select i).ToList().Count / 2).Take(_CardList.Count / 2).ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity + Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "o")
                {
                    // Where's indexed overload counts positions within the filtered chance
                    // sequence, not within _CardList.
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => (i % 2) != 0).ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity + Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "e")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => (i % 2) == 0).ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity + Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "r")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where(c => c.customTag == "r").ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity + Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "b")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where(c => c.customTag == "b").ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity + Static_RuntimeVariable.SelectedChip));
                    });
                }
            }

            UpdateTotalText();
        }

        /// <summary>
        /// Mirrors ButtonClick_EvenOdd_Left with the same modes and cell selection, but subtracts
        /// SelectedChip from each matched cell. Whatever bounds exist on the result are left to
        /// SetQuantity.
        /// </summary>
        public void ButtonClick_EvenOdd_Right(string modeAndChance)
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            var parm = modeAndChance.Split('_');
            int ChanceType = Convert.ToInt32(parm[1]);

            if (parm[0] == "l" || parm[0] == "h" || parm[0] == "e" || parm[0] == "o" || parm[0] == "r" || parm[0] == "b")
            {

                if (parm[0] == "l")
                {
                    (from i in _CardList where i.ChanceType == ChanceType select i).Take((from i in _CardList where i.ChanceType == ChanceType select i).ToList().Count / 2).ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity - Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "h")
                {
                    (from i in _CardList where i.ChanceType == ChanceType select i).Skip((from i in _CardList where i.ChanceType == ChanceType select i).ToList().Count / 2).Take(_CardList.Count / 2).ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity - Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "o")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => (i % 2) != 0).ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity - Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "e")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => (i % 2) == 0).ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity - Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "r")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where(c => c.customTag == "r").ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity - Static_RuntimeVariable.SelectedChip));
                    });
                }

                if (parm[0] == "b")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where(c => c.customTag == "b").ToList().ForEach(b =>
                    {
                        b.SetQuantity((b.Quantity - Static_RuntimeVariable.SelectedChip));
                    });
                }
            }

            UpdateTotalText();
        }

        /// <summary>
        /// Left click on a row or column header adds the selected chip to that line.
        /// </summary>
        public void ButtonClickLeft_SelectRowCol(string senderName)
        {
            RowColMultiValueChange(senderName, Static_RuntimeVariable.SelectedChip, MathAction.Add);
        }

        /// <summary>
        /// Right click on a row or column header subtracts the selected chip from that line.
        /// </summary>
        public void ButtonClickRight_SelectRowCol(string senderName)
        {
            RowColMultiValueChange(senderName, Static_RuntimeVariable.SelectedChip, MathAction.Substract);
        }
        /// <summary>
        /// senderName has the form prefix_index_chance. Prefix r selects the cells whose
        /// RowPosition equals index, and any other prefix selects by ColPosition. For example,
        /// "c_2_1" changes every chance-1 cell in column 2. Add and Substract shift each quantity
        /// by value, and Fixed overwrites it.
        /// </summary>
        public void RowColMultiValueChange(string senderName, int value, MathAction action)
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }

            var parm = senderName.Split('_');
            bool isRow = parm[0] == "r";
            int Index = Convert.ToInt32(parm[1]);
            int ChanceType = Convert.ToInt32(parm[2]);
            int selectedTab = 0;

            if (tabControl != null)
            {
                selectedTab = tabControl.selectedIndex;
            }

            List<PlayCards> PlayCardsList;
            // Only chance 3 in TripleTwist or Triple_Chance is limited to the selected tab. Every
            // other combination matches the line across all tabs.
            if (ChanceType == 3 && (Static_RuntimeVariable.SelectedGameType == GameType.TripleTwist || Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance))
            {
                if (isRow)
                {

                    PlayCardsList = _CardList.Where(a => a.RowPosition == Index && a.ChanceType == ChanceType && a.TabLocation == selectedTab).ToList();
                }
                else
                {

                    PlayCardsList = _CardList.Where(a => a.ColPosition == Index && a.ChanceType == ChanceType && a.TabLocation == selectedTab).ToList();
                }
            }
            else
            {
                if (isRow)
                {
                    PlayCardsList = _CardList.Where(a => a.RowPosition == Index && a.ChanceType == ChanceType).ToList();
                }
                else
                {
                    PlayCardsList = _CardList.Where(a => a.ColPosition == Index && a.ChanceType == ChanceType).ToList();
                }
            }


            switch (action)
            {
                case MathAction.Add:
                    PlayCardsList.ForEach(b =>
                    {
                        b.SetQuantity(b.Quantity + value);
                    });
                    break;
                case MathAction.Substract:
                    PlayCardsList.ForEach(b =>
                    {
                        b.SetQuantity(b.Quantity - value);
                    });
                    break;
                case MathAction.Fixed:
                    PlayCardsList.ForEach(b =>
                    {
                        b.SetQuantity(value);
                    });
                    break;
            }

            UpdateTotalText();
        }

        /// <summary>
        /// Doubles every cell that holds points. For example, 10 and 25 become 20 and 50. Min and
        /// max limits are not checked here and are only enforced when Bet is pressed.
        /// </summary>
        public void ButtonClick_Double()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            _CardList.Where(x => x.Quantity > 0).ToList().ForEach(x =>
            {
                x.SetQuantity(x.Quantity * 2);
            });

            _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_BoardMultiplied, Utility.ErrorSeverity.Info, false);

            UpdateTotalText();
        }

        /// <summary>
        /// Puts back the last posted board onto the cells matching each saved Item and ChanceID,
        /// converting Point to int. Cells not in the saved board keep their quantities. The data is
        /// then cleared and the button hidden, so one posted board can be repeated only once.
        /// </summary>
        public void ButtonClick_Repeat()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            Static_RuntimeVariable.RepeatCardData.ForEach(item =>
            {
                // FirstOrDefault is dereferenced directly, so every saved detail needs a matching
                // card.
                _CardList.Where(x => x.Item == item.Item && x.ChanceType == item.ChanceID).FirstOrDefault().SetQuantity(Convert.ToInt32(item.Point));
            });
            _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_BoardRepeated, Utility.ErrorSeverity.Info, false);
            UpdateTotalText();

            Static_RuntimeVariable.RepeatCardData.Clear();

            if (RepeatButton != null)
            {
                RepeatButton.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Recomputes the displayed stake and the button animations from the board. The shown and
        /// balance-checked amount is the raw total times the number of advance draws. For example,
        /// 40 points with 3 advance draws shows 120 and passes 120 to RefreshBalance. Without
        /// advance draws the raw total is used.
        /// </summary>
        public void UpdateTotalText()
        {

            var advanceCount = Static_RuntimeVariable.AdvanceSelectedCount;

            var total = _CardList.Sum(x => x.Quantity);

            if (advanceCount == 0)
            {
                _TotalPlacedText.text = total.ToString();

                _HealthBar.RefreshBalance(total);
            }
            else
            {
                _TotalPlacedText.text = (total * advanceCount).ToString();

                _HealthBar.RefreshBalance((total * advanceCount));
            }

            // The Bet and Cancel animations compare the raw total with MinTotalBet, without the
            // advance multiplier.
            if (total < Static_SettingsVariable.MinTotalBet())
            {
                BetButton.GetComponent<Animator>().SetBool("Animate", false);
                CancelButton.GetComponent<Animator>().SetBool("Animate", false);
            }
            else
            {
                BetButton.GetComponent<Animator>().SetBool("Animate", true);
                CancelButton.GetComponent<Animator>().SetBool("Animate", true);
            }
            // && binds tighter than ||, so this reads as at least 1 point in either Triple_Chance
            // or Spin_to_Win, which animates Cancel even below the minimum total.
            if (total >= 1 && Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance || total >= 1 && Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win )
                {
                    CancelButton.GetComponent<Animator>().SetBool("Animate", true);
            }
                CancelButtonVisibility();

            // Placing anything hides Repeat, so a repeat can only be applied onto an empty board.
            if ((RepeatButton != null) && total > 0)
            {
                RepeatButton.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Loads the current draw. The request is a GET carrying Common_Request as its JSON body,
        /// and FirstTimeRun is formatted into the URL. On a good response it unlocks input, stores
        /// Draw_Data, restarts the countdown, clears any leftover board, refreshes the result
        /// history, and then relocks input when a win is waiting to be taken or when the server
        /// returns a board already bet for this draw.
        /// </summary>
        IEnumerator GetDrawtimeDetails(bool FirstTimeRun)
        {
            var JsonRequest = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

            string URL = string.Format(Static_ServiceVariable.ServiceURL_GetGameDetails, FirstTimeRun);
            using UnityWebRequest www = UnityWebRequest.Get(URL);
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(JsonRequest);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            // A null error means the request completed. Network failures offer Login under the
            // Ethernet category, and other errors offer Reload under Server. Both go through
            // OnSystemError_Handler, which returns to game selection.
            if (www.error == null)
            {
                var GetGameData = JsonConvert.DeserializeObject<GetGameDetails_Response>(www.downloadHandler.text);
                if (GetGameData.Status)
                {
                    Static_RuntimeVariable.LockUserInput = false;

                    Static_RuntimeVariable.Draw_Data = GetGameData;
                    // GameID is copied into Common_Request so that later GetCurrentResult and
                    // ClaimTicket calls, which send Common_Request, refer to this draw.
                    Static_RuntimeVariable.Common_Request.GameID = GetGameData.GameID;

                    // The timer takes the draw time, the server's current time and the span
                    // between them, so the countdown comes from server time rather than the local
                    // clock.
                    _HealthBar.StartTimer(Static_RuntimeVariable.Draw_Data.DrawTime, Static_RuntimeVariable.Draw_Data.CurrentTime, Static_RuntimeVariable.Draw_Data.TimeSpan);

                    if (Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance || Static_RuntimeVariable.SelectedGameType == GameType.FunAB)
                    {
                        _PopupMessageBox.ShowPopup("Please Bet to Start Game. Minimum Bet=20", Utility.ErrorSeverity.Info, false);

                    }
                    else
                    {
                        _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_PlaceYourBetPlz, Utility.ErrorSeverity.Info, false);

                    }
                    _HealthBar.RefreshBalance(0);

                    if (_EraseButton != null)
                        _EraseButton.IsChecked = false;

                    // Points left from the previous draw are cleared at each new draw.
                    // UpdateTotalText runs only when something was cleared, while the balance bar
                    // was already reset to 0 above.
                    if (_CardList.Exists(x => x.Quantity > 0))
                    {
                        _CardList.Where(x => x.Quantity > 0).ToList().ForEach(x =>
                        {
                            x.SetQuantity(0);
                        });

                        UpdateTotalText();
                    }

                    RefreshOldResultList(FirstTimeRun);

                    // A pending take means a win from an earlier ticket is waiting to be claimed.
                    // The Take button animates and input stays locked until ButtonClick_Take
                    // succeeds.
                    if (TakeButton != null && Static_RuntimeVariable.Draw_Data.TakePendingID != 0)
                    {
                        TakeButton.SetBool("Animate", true);
                        Static_RuntimeVariable.LockUserInput = true;
                    }
                    else
                    {
                        if (TakeButton != null)
                            TakeButton.SetBool("Animate", false);
                        Static_RuntimeVariable.LockUserInput = false;
                    }

                    // BoardData is the board already bet for this draw, returned by the server.
                    // For example, after reopening the scene mid-draw it puts the posted points
                    // back on the cards.
                    List<TicketPost_Request.TicketDetails> ticketDetails = GetGameData.BoardData;
                    RepeatDontRebet = false;

                    if (Static_RuntimeVariable.Draw_Data.TakePendingID != 0 && txtWinPoint != null)
                    {
                        txtWinPoint.text = Static_RuntimeVariable.Draw_Data.PendingWinAmt.ToString();
                    }

                    Debug.Log(URL);
                    if (ticketDetails != null)
                    {
                        foreach (var board in ticketDetails)
                        {
                            // Each restored cell relocks input and stops the Bet and Cancel
                            // animations, so a board the server already holds can be neither
                            // edited nor posted again. The FirstOrDefault lookup needs a card for
                            // every returned Item and ChanceID.
                            _CardList.Where(x => x.Item == board.Item && x.ChanceType == board.ChanceID).FirstOrDefault().SetQuantity((int)board.Point);
                            UpdateTotalText();
                            Static_RuntimeVariable.LockUserInput = true;
                            BetButton.GetComponent<Animator>().SetBool("Animate", false);
                            CancelButton.GetComponent<Animator>().SetBool("Animate", false);
                        }

                        // Runs after the per-item UpdateTotalText calls and passes 0 to
                        // RefreshBalance in place of the restored total they passed.
                        _HealthBar.RefreshBalance(0);
                        RepeatDontRebet = true;
                    }

                    // While a take is pending, the cards matching the previous result are
                    // highlighted. Triple_Chance runs the search twice to play both the result and
                    // the winner animations.
                    if (Static_RuntimeVariable.Draw_Data.TakePendingID != 0)
                    {
                        if (Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance)
                        {
                            Static_ResultList.SearchWinningCards(Static_RuntimeVariable.SelectedGameType, _CardList, GetGameData.PrevResult).ForEach(x => { x.Animate_Result(); });
                            Static_ResultList.SearchWinningCards(Static_RuntimeVariable.SelectedGameType, _CardList, GetGameData.PrevResult).ForEach(x => { x.Animate_Winner(); });
                        }
                        else
                        {
                            Static_ResultList.SearchWinningCards(Static_RuntimeVariable.SelectedGameType, _CardList, GetGameData.PrevResult).ForEach(x => { x.Animate_Winner(); });
                        }
                    }
                }
                else
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_UnableToGetDrawDetails, Static_FixedVariable.Error_Code_UnableToGetDrawDetails, Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server, false);
                }
            }
            else if (www.isNetworkError)
            {
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet, false);
            }
            else
            {
                _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketPostError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server, false);
            }
        }

        /// <summary>
        /// Posts the ticket to the single-draw or advance endpoint. On success it locks input,
        /// takes the new balance from the response, and prints one ticket per draw. _BetInProgress
        /// is cleared at the end after a success, a refused ticket or a request error.
        /// </summary>
        IEnumerator PostBetDetails(TicketPost_Request objReqData, bool advanceExist)
        {
            string url = advanceExist ? Static_ServiceVariable.ServiceURL_TicketPostAdvance : Static_ServiceVariable.ServiceURL_TicketPost;

            var strObjData = JsonConvert.SerializeObject(objReqData);

            using UnityWebRequest www = UnityWebRequest.Post(url, strObjData);

            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            // The body that Post built from the string is replaced with the raw UTF-8 JSON, and
            // the content-type header is set to match.
            var JsonRequest = new UTF8Encoding().GetBytes(strObjData);
            www.uploadHandler = new UploadHandlerRaw(JsonRequest);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                var TicketPostResponse = JsonConvert.DeserializeObject<TicketPost_Response>(www.downloadHandler.text);
                if (TicketPostResponse.Status)
                {
                    // After a posted ticket the board is frozen for the rest of the draw. Input is
                    // unlocked again only by the next GetDrawtimeDetails or a successful claim.
                    Static_RuntimeVariable.LockUserInput = true;
                    BetButton.GetComponent<Animator>().SetBool("Animate", false);
                    CancelButton.GetComponent<Animator>().SetBool("Animate", false);
                    Static_RuntimeVariable.Retailer_Data.Balance = TicketPostResponse.Balance;
                    _HealthBar.RefreshBalance(0);

                    if (_EraseButton != null)
                        _EraseButton.IsChecked = false;

                    _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_TicketPostSucceded, Utility.ErrorSeverity.Info, false);

                    var printAsBarcode = true;

                    // For LCHorse each printed Item becomes item-name, using GetHorseNameByResult,
                    // and the ticket prints without a barcode. This rewrites objReqData.Details,
                    // which is why RepeatCardData holds separate copies.
                    if (Static_RuntimeVariable.SelectedGameType == GameType.LCHorse)
                    {
                        objReqData.Details.ForEach(x =>
                        {
                            x.Item = x.Item + "-" + GetHorseNameByResult(x.Item);
                        });
                        printAsBarcode = false;
                    }

                    // Each returned ticket ID is paired by index with the sorted GameIDLists, so
                    // the server's list must be in the same order and no longer than the list that
                    // was sent. Every ticket prints the full TotalAmount and Details.
                    if (advanceExist)
                    {
                        for (int index = 0; index < TicketPostResponse.TicketIDList.Count; index++)
                        {
                            var TicketID = TicketPostResponse.TicketIDList[index];
                            var GameID = objReqData.GameIDLists[index].ID;
                            var DrawTime = objReqData.GameIDLists[index].DrawTime;

                            // A print failure is swallowed per ticket, so the remaining tickets
                            // still print and the posted bet is not undone.
                            try
                            {
                                if (printController != null)
                                {
                                    printController.PrintTicket(Static_RuntimeVariable.Draw_Data.GameName, GameID, DrawTime, TicketPostResponse.TicketTime, (decimal)objReqData.TotalAmount, objReqData.Details, TicketID.ToString(), false, printAsBarcode);

                                }
                            }
                            catch (System.Exception)
                            {

                            }
                        }

                    }
                    else
                    {

                        try
                        {
                            if (printController != null)
                            {
                                printController.PrintTicket(Static_RuntimeVariable.Draw_Data.GameName, Static_RuntimeVariable.Draw_Data.GameID, Static_RuntimeVariable.Draw_Data.DrawTime, TicketPostResponse.TicketTime, (decimal)objReqData.TotalAmount, objReqData.Details, TicketPostResponse.TicketID.ToString(), false, printAsBarcode);

                            }
                        }
                        catch (System.Exception)
                        {

                        }
                    }

                }
                else
                {
                    // A refused ticket appends the server's message to the error text. Input stays
                    // unlocked, so the player can correct the board and bet again.
                    _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_TicketPostError + TicketPostResponse.Message, Utility.ErrorSeverity.Danger, false);
                }
            }
            else if (www.isNetworkError)
            {
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet, false);
            }
            else
            {
                _ErrorDialog.ShowError(Static.Static_FixedVariable.Message_TicketPostError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server, false);
            }
            _BetInProgress = false;
        }

        /// <summary>
        /// Marks as selected every CasinoChip whose ChipValue equals value, clears the rest, and
        /// stores value as the SelectedChip that every add, subtract, random and row or column
        /// handler uses.
        /// </summary>
        void ChipChange(int value)
        {
            var chipsList = FindObjectsOfType<CasinoChip>();
            foreach (var chip in chipsList)
            {
                if (chip.ChipValue == value)
                {
                    chip.GetComponent<Animator>().SetBool("Selected", true);
                }
                else
                {
                    chip.GetComponent<Animator>().SetBool("Selected", false);
                }

            }

            Static_RuntimeVariable.SelectedChip = value;
        }

        /// <summary>
        /// Fills the history slots from Draw_Data.OldResultList. For example, 3 results and 5 slots
        /// fill slots 0 to 2 and blank 3 and 4. Times show as hh:mm tt, or as hh:mm:ss when the
        /// retailer's ShowAllDraw is set. It then sends the first entry to whichever result
        /// displays exist, so that list must not be empty when any of them is assigned.
        /// </summary>
        private void RefreshOldResultList(bool FirstTimeRun)
        {
            if (Static_RuntimeVariable.Draw_Data.OldResultList == null) { return; }
            var resultCount = Static_RuntimeVariable.Draw_Data.OldResultList.Count;
            var slotCount = _OldResultList.Length;

            for (int j = 0; j < slotCount; j++)
            {
                if ((j + 1) <= resultCount)
                {
                    var resultData = Static_RuntimeVariable.Draw_Data.OldResultList[j];
                    if (!Static_RuntimeVariable.Retailer_Data.ShowAllDraw)
                        _OldResultList[j].ShowResult(resultData.Result, resultData.DrawTime.ToString("hh:mm tt"), resultData.Multiply);
                    else
                        _OldResultList[j].ShowResult(resultData.Result, resultData.DrawTime.ToString("hh:mm:ss"), resultData.Multiply);

                }
                else
                {
                    _OldResultList[j].ShowResult("", "", "");
                }
            }

            if (_ResultWheel != null)
            {
                if (Static_RuntimeVariable.SelectedGameType == GameType.Amerikan_Roulette ||
                    Static_RuntimeVariable.SelectedGameType == GameType.European_Roulette ||
                    Static_RuntimeVariable.SelectedGameType == GameType.Mini_Roulette)
                {
                    // Roulette wheels take the last result only when the scene first loads. Later
                    // draws leave the wheel on the number it just spun to, while other wheels are
                    // reset on every load.
                    if (FirstTimeRun)
                    {
                        _ResultWheel.SetLastResult(Static_RuntimeVariable.Draw_Data.OldResultList[0].Result, Static_RuntimeVariable.Draw_Data.OldResultList[0].Multiply);
                    }
                }
                else
                {
                    _ResultWheel.SetLastResult(Static_RuntimeVariable.Draw_Data.OldResultList[0].Result, Static_RuntimeVariable.Draw_Data.OldResultList[0].Multiply);
                }
            }

            //For Andar Bahar
            if (FunABResultWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.FunAB)
            {
                FunABResultWindow.SetLastResult(Static_RuntimeVariable.Draw_Data.OldResultList[0].Result);
            }

            if (_BallSphere != null)
            {
                _BallSphere.SetLastResult(Static_RuntimeVariable.Draw_Data.OldResultList[0].Result, Static_RuntimeVariable.Draw_Data.OldResultList[0].Multiply);

            }

            if (LastResultPreview != null)
            {
                LastResultPreview.PreviewResult(Static_RuntimeVariable.Draw_Data.OldResultList[0].Result, Static_RuntimeVariable.Draw_Data.OldResultList[0].Multiply, Static_RuntimeVariable.Draw_Data.OldResultList[0].DrawTime);
            }
        }

        /// <summary>
        /// Runs when the result animation finishes. It restores the idle animations, offers Repeat
        /// when a posted board was saved, takes the balance from the result, switches to the tab
        /// holding the result, highlights cards, shows any win, and restarts the result-stage
        /// animation. Two seconds later HideResultWindow loads the next draw.
        /// </summary>
        public override void Event_OnResultSpinCompleted()
        {

            if (_IndicatorAnimation != null)
            {
                _IndicatorAnimation.SetBool("Animate", true);
            }

            if (_IdleAnimation != null)
            {
                _IdleAnimation.SetBool("Animate", true);
            }

            if ((RepeatButton != null) && Static_RuntimeVariable.RepeatCardData.Count > 0)
            {
                RepeatButton.gameObject.SetActive(true);

            }

            if (lightBulb != null)
                lightBulb.SetBool("Play", false);

            //Update balance
            if (!string.IsNullOrEmpty(Static_RuntimeVariable.Result_Data.Result))
            {
                Static_RuntimeVariable.Retailer_Data.Balance = (decimal)Static_RuntimeVariable.Result_Data.Balance;
            }

            _HealthBar.RefreshBalance(0);

            if (_EraseButton != null)
                _EraseButton.IsChecked = false;

            if (Static_RuntimeVariable.Result_Data.WinPoint > 0)
            {
                // The tab is taken from the first card whose Item equals the result, so that card
                // must exist whenever a tab control is assigned.
                if (tabControl != null)
                {
                    var resultTab = _CardList.Where(x => x.Item == Static_RuntimeVariable.Result_Data.Result).FirstOrDefault().TabLocation;
                    tabControl.ButtonMouseClick(resultTab);
                }

                Static_ResultList.SearchWinningCards(Static_RuntimeVariable.SelectedGameType, _CardList, Static_RuntimeVariable.Result_Data.Result).ForEach(x => { x.Animate_Winner(); });

                if (_WinMsgBox != null)
                    _WinMsgBox.ShowWinMsg(Static_RuntimeVariable.Result_Data.WinPoint.ToString());

                if (_BallSphere != null)
                    _BallSphere.Animate_Coin();
            }
            else
            {
                if (tabControl != null)
                {
                    var resultTab = _CardList.Where(x => x.Item == Static_RuntimeVariable.Result_Data.Result).FirstOrDefault().TabLocation;
                    tabControl.ButtonMouseClick(resultTab);
                }

                Static_ResultList.SearchWinningCards(Static_RuntimeVariable.SelectedGameType, _CardList, Static_RuntimeVariable.Result_Data.Result).ForEach(x => { x.Animate_Result(); });
                if (_BallSphere != null)
                    _BallSphere.Animate_Fire();
            }

            // Any JackpotMultiply other than "N" plays the coin animation, even when the win is 0.
            if (Static_RuntimeVariable.Result_Data.JackpotMultiply != "N")
            {
                if (_BallSphere != null)
                    _BallSphere.Animate_Coin();
            }

            if (txtWinPoint != null)
            {
                txtWinPoint.text = Static_RuntimeVariable.Result_Data.WinPoint.ToString();
            }


            // Resetting the trigger before setting it drops any trigger still pending from an
            // earlier draw, so the animation starts once.
            if (_ResultStageAnimator != null)
            {
                //Reset animation
                _ResultStageAnimator.ResetTrigger("start");
            }

            if (_ResultStageAnimator != null)
            {
                _ResultStageAnimator.SetTrigger("start");
            }

            StartCoroutine(HideResultWindow());
        }

        /// <summary>
        /// Waits 2 seconds so the outcome stays visible, then hides the result window, closes the
        /// zoomed board, and fetches the next draw with FirstTimeRun false.
        /// </summary>
        IEnumerator HideResultWindow()
        {
            yield return new WaitForSeconds(2f);

            if (_ResultWindow != null)
            {
                _ResultWindow.SetActive(false);
            }

            if (boardScaller != null)
            {
                boardScaller.CloseBoard();
            }

            StartCoroutine(GetDrawtimeDetails(false));
        }

        /// <summary>
        /// Passes the fetched result and jackpot multiplier to every display that is assigned. With
        /// no result yet, nothing is passed on.
        /// </summary>
        public override void Event_OnPreSpinCompleted()
        {
            if (Static_RuntimeVariable.Result_Data == null || string.IsNullOrEmpty(Static_RuntimeVariable.Result_Data.Result)) { return; }

            if (_ResultWheel != null)
            {
                _ResultWheel.Result = Static_RuntimeVariable.Result_Data.Result;
            }

            if (_ResultWheel != null)
            {
                _ResultWheel.Multiply = Static_RuntimeVariable.Result_Data.JackpotMultiply;
            }

            if (FunABResultWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.FunAB)
            {
                FunABResultWindow.SetResult(Static_RuntimeVariable.Result_Data.Result);
            }

            if (HorseRaceWindow != null)
            {
                HorseRaceWindow.Result = Static_RuntimeVariable.Result_Data.Result;
            }

            if (HorseRaceWindow != null)
            {
                HorseRaceWindow.Multiply = Static_RuntimeVariable.Result_Data.JackpotMultiply;
            }

            if (_BallSphere != null)
            {
                _BallSphere.StopSpin(Static_RuntimeVariable.Result_Data.Result, Static_RuntimeVariable.Result_Data.JackpotMultiply);
            }
        }

        /// <summary>
        /// Shown when no result arrived. Server is the category, so dismissing it goes through
        /// OnSystemError_Handler to game selection.
        /// </summary>
        public override void Event_OnNoResultFoundError()
        {
            _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketPostError, Static_FixedVariable.Message_TicketPostError, Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server, false);
        }

        /// <summary>
        /// ResetTrigger first clears a stale trigger. An Animator trigger is a single flag, so the
        /// second SetTrigger leaves it set and does not queue a second play.
        /// </summary>
        public override void Event_OnTimer_LastChance()
        {
            if (_TimerAnimation != null)
            {
                _TimerAnimation.ResetTrigger("Animate");
            }

            if (_TimerAnimation != null)
            {
                _TimerAnimation.SetTrigger("Animate");
            }
            if (_TimerAnimation != null)
            {
                _TimerAnimation.SetTrigger("Animate");
            }
        }

        /// <summary>
        /// Only FunAB reacts to this tick. With a take pending it locks input and skips the
        /// pre-spin; otherwise it starts the pre-spin and tells the player.
        /// </summary>
        public override void Event_OnTimer_NoMoreBetSecond()
        {
            if (FunABResultWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.FunAB)
            {
                if (TakeButton != null && Static_RuntimeVariable.Draw_Data.TakePendingID != 0)
                {
                    Static_RuntimeVariable.LockUserInput = true;
                    return;
                }

                FunABResultWindow.StartPreSpin();

                _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_WheelSpinMessage, Utility.ErrorSeverity.Info, false);
            }
        }

        /// <summary>
        /// Closes betting. With AutoBet on and no take pending, a board meeting MinTotalBet is
        /// posted through ButtonClick_Bet, which still runs its own lock, time and limit checks,
        /// and any smaller board is cleared. Input is locked last, because both ButtonClick_Bet and
        /// BoardClear return early once it is set.
        /// </summary>
        public override void Event_OnTimer_NoMoreBet()
        {
            var total = _CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity);
            if (Static_RuntimeVariable.Retailer_Data.AutoBet && Static_RuntimeVariable.Draw_Data.TakePendingID == 0)
            {
                if (total > 0 && total >= Static_SettingsVariable.MinTotalBet())
                {
                    ButtonClick_Bet();
                }
                else
                {
                    BoardClear();
                    _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_NoMoreBet, Utility.ErrorSeverity.Warning, false);
                }
            }
            _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_NoMoreBet, Utility.ErrorSeverity.Warning, false);
            // Leftover win or result highlights from the previous draw are cleared as betting
            // closes.
            _CardList.Where(x => x.IsAnimatedState).ToList().ForEach(f =>
            {
                f.Animate_ClearAll();
            });

            if (_ResultWheel != null)
            {
                _ResultWheel.HideRouletteBall();
            }

            if (boardScaller != null)
            {
                boardScaller.CloseBoard();
            }

            if (_IndicatorAnimation != null)
            {
                _IndicatorAnimation.SetBool("Animate", false);
            }
            Static_RuntimeVariable.LockUserInput = true;
        }

        /// <summary>
        /// Skipped when no draw is loaded, where GameID is 0. Result_Data is nulled first so the
        /// second collection tick and the pre-spin handler see that no result has arrived until
        /// this fetch succeeds.
        /// </summary>
        public override void Event_OnTimer_CollectResult()
        {
            if (Static_RuntimeVariable.Draw_Data.GameID == 0) { return; }
            //Cleres Result if available
            Static_RuntimeVariable.Result_Data = null;
            Debug.Log("Result Collecting.");
            StartCoroutine(GetCurrentResult());
        }

        /// <summary>
        /// A retry that runs only when the first collection produced no usable result.
        /// </summary>
        public override void Event_OnTimer_CollectResultSecond()
        {
            if (Static_RuntimeVariable.Result_Data == null || string.IsNullOrEmpty(Static_RuntimeVariable.Result_Data.Result))
            {
                StartCoroutine(GetCurrentResult());
            }
        }

        /// <summary>
        /// Fetches the draw result with Common_Request, which carries the GameID set by
        /// GetDrawtimeDetails. A Status false response clears Result_Data through
        /// Result_Data_clear, leaving the second collection tick to retry. Request errors use the
        /// same Login or Reload split as the other calls.
        /// </summary>
        IEnumerator GetCurrentResult()
        {
            var JsonRequest = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

            string URL = Static_ServiceVariable.ServiceURL_GetResult;
            using UnityWebRequest www = UnityWebRequest.Get(URL);
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(JsonRequest);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                var GetResultData = JsonConvert.DeserializeObject<GetResult_Response>(www.downloadHandler.text);
                Debug.Log("Result received " + GetResultData.Result);
                if (GetResultData.Status)
                {
                    Static_RuntimeVariable.Result_Data = GetResultData;
                }
                else
                {
                    Static_RuntimeVariable.Result_Data_clear();
                }
            }
            else if (www.isNetworkError)
            {
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet, false);
            }
            else
            {
                _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketPostError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server, false);
            }
        }

        /// <summary>
        /// Starts the result spin. The board is zoomed open only when WheelZoomOn is set. With a
        /// take pending the round stops here: input stays locked, the clock shows zero and the
        /// timer halts, so no spin runs and no next draw loads until the win is claimed.
        /// </summary>
        public override void Event_OnTimer_StartSpin()
        {
            if (boardScaller != null && Static_RuntimeVariable.WheelZoomOn)
            {
                boardScaller.OpenBoard(5);
            }
            if (_IdleAnimation != null)
            {
                _IdleAnimation.SetBool("Animate", false);
            }


            //If takeAmount is available
            if (TakeButton != null && Static_RuntimeVariable.Draw_Data.TakePendingID != 0)
            {
                Static_RuntimeVariable.LockUserInput = true;
                _HealthBar.txtTimeLeft.text = "0 : 0";
                _HealthBar.StopTimer();
                return;
            }


            if (_ResultWindow != null)
            {
                _ResultWindow.SetActive(true);
            }

            if (_ResultWheel != null)
            {
                _ResultWheel.StartSpin();
            }

            //For Andar Bahar
            if (FunABResultWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.FunAB)
            {
                FunABResultWindow.StartSpin();
            }

            if (HorseRaceWindow != null)
            {
                HorseRaceWindow.StartRace();
            }

            // FunAB already showed the spin message at its pre-spin step, so it is not shown again
            // here.
            if (Static_RuntimeVariable.SelectedGameType != GameType.FunAB)
            {
                _PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_WheelSpinMessage, Utility.ErrorSeverity.Info, false);
            }

            if (lightBulb != null)
            {
                lightBulb.SetBool("Play", true);
            }


            // The sphere's previous result is cleared before it starts spinning again.
            if (_BallSphere != null)
            {
                _BallSphere.ClearResult();
            }

            if (_BallSphere != null)
            {
                _BallSphere.StartSpin();
            }
        }

        /// <summary>
        /// Intentionally empty. The next draw is loaded by HideResultWindow after the result spin
        /// completes, not by this timer event.
        /// </summary>
        public override void Event_OnTimer_StartNextDraw()
        {

        }

        /// <summary>
        /// Invoked when an error dialog is dismissed. NetworkError is set for every category.
        /// Ethernet, Server and Danger reload the game-selection scene, and the other categories
        /// only close the dialog. SceneManager.LoadScene completes on the next frame, so CloseError
        /// still runs here.
        /// </summary>
        public void OnSystemError_Handler(ErrorCategory errorCategory)
        {
            Static_RuntimeVariable.NetworkError = true;
            switch (errorCategory)
            {
                case ErrorCategory.Ethernet:

                    SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
                    break;
                case ErrorCategory.Server:
                    SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);

                    break;
                case ErrorCategory.Danger:
                    SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);

                    break;
                case ErrorCategory.Warning:
                    break;
                case ErrorCategory.Printer:
                    break;
                case ErrorCategory.Password:
                    break;
                case ErrorCategory.Update:
                    break;
                case ErrorCategory.Gift:
                    break;
                case ErrorCategory.Settings:
                    break;
            }

            _ErrorDialog.CloseError();
        }


        /// <summary>
        /// None of the tool buttons can leave the table while input is locked, which covers the
        /// time from betting close through the result. Ticket and Reports open the same scene.
        /// </summary>
        public void ToolsBtnClick_Ticket()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            SceneManager.LoadScene(Static_FixedVariable.SceneName_TicketDetails);
        }

        public void ToolsBtnClick_Settings()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            // Settings and Password are told they were opened from a game and not from the lobby.
            Static_RuntimeVariable.SettingsFromLobby = false;
            SceneManager.LoadScene(Static_FixedVariable.SceneName_Settings);
        }

        public void ToolsBtnClick_Log()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            SceneManager.LoadScene(Static_FixedVariable.SceneName_LogReport);
        }

        public void ToolsBtnClick_Password()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            Static_RuntimeVariable.ChangePassFromLobby = false;
            SceneManager.LoadScene(Static_FixedVariable.SceneName_ChangePassword);
        }

        public void ToolsBtnClick_Reports()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }
            SceneManager.LoadScene(Static_FixedVariable.SceneName_TicketDetails);
        }

        public void ToolsBtnClick_Claim()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }

            if (_claimWindow != null)
            {
                _claimWindow.ToggleWindow(true);
            }
        }

        /// <summary>
        /// Toggles the advance-draw panel. An active panel is reset through ResetAdvance, and an
        /// inactive one is shown and refreshed.
        /// </summary>
        public void ButtonClick_Advance()
        {
            if (Static_RuntimeVariable.LockUserInput) { return; }

            if (advanceController == null) { return; }

            if (advanceController.gameObject.activeInHierarchy)
            {
                advanceController.ResetAdvance();
            }
            else
            {
                advanceController.gameObject.SetActive(true);
                advanceController.RefreshData();
            }
        }

        /// <summary>
        /// Claims the pending win. The win text is cleared at once, before the claim response
        /// arrives. The inner condition repeats the TakePendingID check, which is always nonzero at
        /// that point, so only TakeButton being assigned matters.
        /// </summary>
        public void ButtonClick_Take()
        {
            if (Static_RuntimeVariable.Draw_Data.TakePendingID == 0) { return; }
            StartCoroutine(ClaimTicket(Static_RuntimeVariable.Draw_Data.TakePendingID));
            if (TakeButton != null && Static_RuntimeVariable.Draw_Data.TakePendingID != 0)
            {
                {
                    if (txtWinPoint != null)
                    {
                        txtWinPoint.text = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Claims ticket TicketID, sending its ID and the AutoClaim setting in the URL and
        /// Common_Request as the body. On success it updates the balance and zeroes TakePendingID
        /// so the spin and no-more-bet handlers stop treating a take as pending. It then reloads
        /// the draw, clears card highlights and unlocks input.
        /// </summary>
        IEnumerator ClaimTicket(int TicketID)
        {
            var JsonRequest = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

            string URL = string.Format(Static_ServiceVariable.ServiceURL_TicketClaim, TicketID.ToString(), Static_RuntimeVariable.Retailer_Data.AutoClaim);
            using UnityWebRequest www = UnityWebRequest.Get(URL);
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(JsonRequest);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                var TicketClaimResponse = JsonConvert.DeserializeObject<TicketClaim_Response>(www.downloadHandler.text);
                if (TicketClaimResponse.Status)
                {
                    Static_RuntimeVariable.Retailer_Data.Balance = TicketClaimResponse.Balance;
                    _HealthBar.RefreshBalance(0);
                    _PopupMessageBox.ShowPopup(TicketClaimResponse.Message, Utility.ErrorSeverity.Success, false);

                    Static_RuntimeVariable.Draw_Data.TakePendingID = 0;
                    StartCoroutine(GetDrawtimeDetails(false));


                    _CardList.Where(x => x.IsAnimatedState).ToList().ForEach(d =>
                    {
                        d.Animate_ClearAll();
                    });

                    Static_RuntimeVariable.LockUserInput = false;
                }
                else
                {
                    _PopupMessageBox.ShowPopup(TicketClaimResponse.Message, Utility.ErrorSeverity.Warning, false);
                }
            }
            else if (www.result == UnityWebRequest.Result.ConnectionError)
            {
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet, false);
            }
            else
            {
                _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketClaimError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Warning, false);
            }
        }

        /// <summary>
        /// Sets the zoom state directly when a BoardScaller exists.
        /// </summary>
        public void WheelZoomChange(bool Zoom)
        {
            if (boardScaller != null)
            {
                boardScaller.WheelZoomToggle(Zoom);
            }
        }

        /// <summary>
        /// Flips the zoom from the current WheelZoomOn value, which OpenBoard also reads in
        /// Event_OnTimer_StartSpin.
        /// </summary>
        public void WheelZoomChangeToggle()
        {
            if (boardScaller != null)
            {
                boardScaller.WheelZoomToggle(!Static_RuntimeVariable.WheelZoomOn);
            }
        }

    }
}
