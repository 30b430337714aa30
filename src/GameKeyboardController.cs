/*
 * Lets the betting screen be driven from the keyboard: arrow keys move a focus highlight across
 * cards and row or column items, digit keys type a quantity into the focused item, and shortcut
 * keys trigger controller actions such as bet, clear, repeat and board change. Update runs the
 * three handlers in turn on any key press, and each returns early while user input is locked, the
 * claim window is open or no controller is set. Focus is tracked as a (row, column) pair that
 * Static_Keyboard maps, together with the game type and the current board type, to the name of a
 * CardsKeyboardHandler.
 */
using Assets.scripts.Common;
using Assets.scripts.Games;
using Static;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameKeyboardController : MonoBehaviour
{
    [SerializeField] private GameController controller;
    private ClaimWindow _claimWindow;
    /// <summary>
    /// Row and column of the focused item; it starts at (0, 0) and is reset there on every board
    /// change.
    /// </summary>
    private Tuple<int, int> _CurrentKeyboardPosition = new Tuple<int, int>(0, 0);
    private Tuple<int, int> _LastKeyboardPosition;
    /// <summary>
    /// Board the position refers to; it is part of the name lookup, so it must not change between
    /// unfocusing one item and focusing the next.
    /// </summary>
    private Static_Keyboard.BoardType _selectedBoardType;
    /// <summary>
    /// Filled once in Start from the handlers active at that moment; items created or activated
    /// later are not found.
    /// </summary>
    private List<CardsKeyboardHandler> _KeyboardItemList;
    /// <summary>
    /// True after a digit has been applied, so the next digit is appended instead of replacing the
    /// value. Any other key press clears it, arrows included, so moving to another item starts a
    /// fresh number.
    /// </summary>
    private bool _KeyInputContinue;

    // Start is called before the first frame update
    void Start()
    {
        _KeyboardItemList = FindObjectsOfType<CardsKeyboardHandler>().ToList();
        _claimWindow = controller._claimWindow;
    }

    // Update is called once per frame
    void Update()
    {
        // All three handlers read the same frame's key state and each filters for its own keys, so
        // one press can reach more than one of them.
        if (Input.anyKeyDown)
        {
            KeyboardMovement();
            ItemKeyInput();
            ShortcutKeyControl();
        }
    }

    private void KeyboardMovement()
    {
        // Same three guards as the other handlers: no input while locked, while the claim window
        // is open, or without a controller.
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }

        if (_claimWindow != null && _claimWindow.gameObject.activeInHierarchy)
        {
            return;
        }

        if (controller == null)
        {
            return;
        }

        bool keyPressCheck = false;

        //Keyboard Key Down - Board Movement
        if (Input.GetKeyDown(KeyCode.LeftArrow) ||
            Input.GetKeyDown(KeyCode.RightArrow) ||
            Input.GetKeyDown(KeyCode.UpArrow) ||
            Input.GetKeyDown(KeyCode.DownArrow))
        {
            keyPressCheck = true;
        }

        if (!keyPressCheck)
        {
            return;
        }

        // With no handlers collected there is nothing to focus.
        if (_KeyboardItemList == null || _KeyboardItemList.Count == 0)
        {
            return;
        }

        // If several arrows go down in the same frame, the later checks win: Down over Up over
        // Right over Left.
        KeyCode pressKeyValue = KeyCode.LeftArrow;

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            pressKeyValue = KeyCode.LeftArrow;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            pressKeyValue = KeyCode.RightArrow;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            pressKeyValue = KeyCode.UpArrow;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            pressKeyValue = KeyCode.DownArrow;
        }

        //Store Last Position
        _LastKeyboardPosition = _CurrentKeyboardPosition;

        //Stop Focus on last items
        SetItemFocusByPosition(_LastKeyboardPosition, false);

        //Get Key then Set Next Position
        _CurrentKeyboardPosition = Static_Keyboard.GetNextPosition(pressKeyValue, _LastKeyboardPosition, _selectedBoardType, Static_RuntimeVariable.SelectedGameType);

        //Focus current items
        SetItemFocusByPosition(_CurrentKeyboardPosition, true);
    }

    /// <summary>
    /// Resolves a position to an item name through Static_Keyboard using the current game and board
    /// type, then sets focus on the first handler whose RowColName matches; if none matches,
    /// nothing happens.
    /// </summary>
    private void SetItemFocusByPosition(Tuple<int, int> position, bool value)
    {
        string selectItem = Static_Keyboard.MovementGridItem(Static_RuntimeVariable.SelectedGameType, _selectedBoardType, position);

        CardsKeyboardHandler targetHandler = _KeyboardItemList.Where(x => x.RowColName == selectItem).FirstOrDefault();

        if (targetHandler != null)
        {
            targetHandler.gameObject.GetComponent<CardsKeyboardHandler>().SetFocus(value);
        }
    }

    private void ItemKeyInput()
    {
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }

        if (_claimWindow != null && _claimWindow.gameObject.activeInHierarchy)
        {
            return;
        }

        if (controller == null)
        {
            return;
        }

        //Keyboard Key Down - Number Key
        bool keyPressCheck = false;
        // With several digits down in one frame the highest wins, and Backspace or Delete, checked
        // last, sets 0.
        int keyPressedValue = 0;

        if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0))
        {
            keyPressCheck = true;
            keyPressedValue = 0;
        }
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            keyPressCheck = true;
            keyPressedValue = 1;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            keyPressCheck = true;
            keyPressedValue = 2;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            keyPressCheck = true;
            keyPressedValue = 3;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
        {
            keyPressCheck = true;
            keyPressedValue = 4;
        }
        if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
        {
            keyPressCheck = true;
            keyPressedValue = 5;
        }
        if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
        {
            keyPressCheck = true;
            keyPressedValue = 6;
        }
        if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
        {
            keyPressCheck = true;
            keyPressedValue = 7;
        }
        if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
        {
            keyPressCheck = true;
            keyPressedValue = 8;
        }
        if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
        {
            keyPressCheck = true;
            keyPressedValue = 9;
        }
        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete))
        {
            keyPressCheck = true;
            keyPressedValue = 0;
        }

        // Reached, when input is not blocked, for any key that is not a digit or clear key;
        // clearing the flag ends the current multi-digit entry.
        if (!keyPressCheck)
        {
            if (_KeyInputContinue)
            {
                _KeyInputContinue = false;
            }

            return;
        }

        // The first handler reporting IsFocused gets the input; with none focused the key is
        // ignored and the continue flag is left as it was.
        CardsKeyboardHandler CurrentPosCardKeyboard = _KeyboardItemList.Where(x => x.IsFocused).FirstOrDefault();

        if (CurrentPosCardKeyboard == null)
        {
            return;
        }

        // Row and column items keep the typed number in TempQnty and pass it to the controller by
        // GameObject name, while cards keep it in their own Quantity.
        if (CurrentPosCardKeyboard.IsRowOrCol)
        {
            //Keyboard input On Row or Column
            string itemName = CurrentPosCardKeyboard.gameObject.name;

            if (Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace))
            {
                CurrentPosCardKeyboard.TempQnty = 0;
                controller.RowColMultiValueChange(itemName, CurrentPosCardKeyboard.TempQnty, Static_Function.MathAction.Fixed);
            }
            else
            {
                // Example: TempQnty 1 then 5 gives "1" + "5" = 15, then 0 gives 150. A value of 0
                // skips appending, so 0 then 5 gives 5. Convert.ToInt32 throws an
                // OverflowException once the digits exceed the int range.
                if ((_KeyInputContinue && CurrentPosCardKeyboard.TempQnty > 0))
                {
                    //On Focus continous key input work like 1 press then 5 so that the result is 15
                    int ConvValue = Convert.ToInt32(CurrentPosCardKeyboard.TempQnty.ToString() + keyPressedValue.ToString());
                    controller.RowColMultiValueChange(itemName, ConvValue, Static_Function.MathAction.Fixed);

                    CurrentPosCardKeyboard.TempQnty = ConvValue;
                }
                else
                {
                    //Default 0 or new key press
                    controller.RowColMultiValueChange(itemName, keyPressedValue, Static_Function.MathAction.Fixed);
                    CurrentPosCardKeyboard.TempQnty = keyPressedValue;
                }
            }
        }
        else
        {
            //Keyboard input On Card
            PlayCards CardSelected = CurrentPosCardKeyboard.gameObject.GetComponent<PlayCards>();

            if (CardSelected == null)
            {
                return;
            }

            // Clearing goes through SetQuantity(0), while typed digits go through
            // SetQuantityExclMin.
            if (Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace))
            {
                //Backspace
                CardSelected.SetQuantity(0);
                // The controller total is refreshed after every change to a card quantity.
                controller.UpdateTotalText();
            }
            else
            {
                // Same appending rule as for rows and columns, but based on the card's current
                // Quantity, so a quantity set by other means is also extended. Example: Quantity 2
                // then 3 gives 23.
                if ((_KeyInputContinue && CardSelected.Quantity > 0))
                {
                    //On Focus continous key input work like 1 press then 5 so that the result is 15
                    int ConvValue = Convert.ToInt32(CardSelected.Quantity.ToString() + keyPressedValue.ToString());
                    CardSelected.SetQuantityExclMin(ConvValue);
                    controller.UpdateTotalText();
                }
                else
                {
                    CardSelected.SetQuantityExclMin(keyPressedValue);
                    controller.UpdateTotalText();
                }
            }

        }

        // Set only after a digit or clear key has been applied to a focused item.
        _KeyInputContinue = true;
    }

    /// <summary>
    /// Shortcut checks are not exclusive: several keys pressed in the same frame each run their
    /// action, in the order checked below.
    /// </summary>
    private void ShortcutKeyControl()
    {
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }

        if (_claimWindow != null && _claimWindow.gameObject.activeInHierarchy)
        {
            return;
        }

        if (controller == null)
        {
            return;
        }

        //Keyboard Key Down - Shortcut Key
        //Press Key Check
        bool keyPressCheck = false;

        if (Input.GetKeyDown(Static_Keyboard.Key_Bet)
            || Input.GetKeyDown(Static_Keyboard.Key_Clear)
            || Input.GetKeyDown(Static_Keyboard.Key_Repeat)
            || Input.GetKeyDown(Static_Keyboard.Key_Double)
            || Input.GetKeyDown(Static_Keyboard.Key_Claim)
            || Input.GetKeyDown(Static_Keyboard.Key_Barcode)
            || Input.GetKeyDown(Static_Keyboard.Key_Ticket)
            || Input.GetKeyDown(Static_Keyboard.Key_Log)
            || Input.GetKeyDown(Static_Keyboard.Key_Close)
            || Input.GetKeyDown(Static_Keyboard.Key_Minimize)
            || Input.GetKeyDown(Static_Keyboard.Key_BoardChange)
            )
        {
            keyPressCheck = true;
        }

        if (!keyPressCheck)
        {
            return;
        }

        //Bet (Put Bet)
        if (Input.GetKeyDown(Static_Keyboard.Key_Bet))
        {
            // With AutoBet on for the retailer, the bet key does nothing.
            if (!Static_RuntimeVariable.Retailer_Data.AutoBet)
            {
                controller.ButtonClick_Bet();
            }
        }

        //Clear (Reset Qnty)
        if (Input.GetKeyDown(Static_Keyboard.Key_Clear))
        {
            controller.ButtonClick_Clear();
        }

        //Repeat
        if (Input.GetKeyDown(Static_Keyboard.Key_Repeat))
        {
            controller.ButtonClick_Repeat();
        }

        //Double
        if (Input.GetKeyDown(Static_Keyboard.Key_Double))
        {
            controller.ButtonClick_Double();
        }

        //Barcode Ticket
        if (Input.GetKeyDown(Static_Keyboard.Key_Barcode))
        {
            controller.ToolsBtnClick_Claim();
        }

        //Ticket Print
        if (Input.GetKeyDown(Static_Keyboard.Key_Ticket))
        {
            controller.ToolsBtnClick_Ticket();
        }

        //Get Log
        if (Input.GetKeyDown(Static_Keyboard.Key_Log))
        {
            controller.ToolsBtnClick_Log();
        }

        //Close
        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
        {
            controller.Event_BackToSelectionScene();
        }

        //Board Change
        if (Input.GetKeyDown(Static_Keyboard.Key_BoardChange))
        {
            // Each branch unfocuses the item at the current position before the board type
            // changes, because the lookup depends on the board type; it then resets to (0, 0) and
            // focuses the item there on the new board.
            switch (Static_RuntimeVariable.SelectedGameType)
            {
                case GameType.Andar_Bahar:
                    //Reset First
                    SetItemFocusByPosition(_CurrentKeyboardPosition, false);

                    //Set Default Position
                    _CurrentKeyboardPosition = new Tuple<int, int>(0, 0);

                    //Change value
                    switch (_selectedBoardType)
                    {
                        // Andar_Bahar alternates between the single and double boards.
                        case Static_Keyboard.BoardType.SingleBoard:
                            _selectedBoardType = Static_Keyboard.BoardType.DoubleBoard;
                            break;
                        case Static_Keyboard.BoardType.DoubleBoard:
                            _selectedBoardType = Static_Keyboard.BoardType.SingleBoard;
                            break;
                    }

                    //Focus rebuild
                    SetItemFocusByPosition(_CurrentKeyboardPosition, true);

                    break;
                case GameType.Triple_Chance:

                    //Reset First
                    SetItemFocusByPosition(_CurrentKeyboardPosition, false);

                    //Set Default Position
                    _CurrentKeyboardPosition = new Tuple<int, int>(0, 0);

                    //Change value
                    switch (_selectedBoardType)
                    {
                        // Triple_Chance cycles SingleBoard, DoubleBoard, then TripleBoard_0 to
                        // TripleBoard_9 and back to SingleBoard; entering TripleBoard_n also
                        // clicks tab n of the controller's tab control, and returning to
                        // SingleBoard clicks no tab.
                        case Static_Keyboard.BoardType.SingleBoard:
                            _selectedBoardType = Static_Keyboard.BoardType.DoubleBoard;
                            break;
                        case Static_Keyboard.BoardType.DoubleBoard:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_0;
                            controller.tabControl.ButtonMouseClick(0);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_0:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_1;
                            controller.tabControl.ButtonMouseClick(1);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_1:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_2;
                            controller.tabControl.ButtonMouseClick(2);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_2:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_3;
                            controller.tabControl.ButtonMouseClick(3);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_3:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_4;
                            controller.tabControl.ButtonMouseClick(4);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_4:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_5;
                            controller.tabControl.ButtonMouseClick(5);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_5:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_6;
                            controller.tabControl.ButtonMouseClick(6);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_6:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_7;
                            controller.tabControl.ButtonMouseClick(7);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_7:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_8;
                            controller.tabControl.ButtonMouseClick(8);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_8:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_9;
                            controller.tabControl.ButtonMouseClick(9);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_9:
                            _selectedBoardType = Static_Keyboard.BoardType.SingleBoard;
                            break;
                    }

                    //Focus rebuild
                    SetItemFocusByPosition(_CurrentKeyboardPosition, true);

                    break;
                // Other game types keep their board type and only move focus back to (0, 0).
                default:
                    SetItemFocusByPosition(_CurrentKeyboardPosition, false);
                    _CurrentKeyboardPosition = new Tuple<int, int>(0, 0);
                    SetItemFocusByPosition(_CurrentKeyboardPosition, true);
                    break;
            }
        }
    }
}
