/*
 * Runs the draw countdown on the game screen and fires the round's timed cues. StartTimer sets the
 * whole seconds left to the draw, resets the cue flags and plays the place-bet sound. Update then
 * subtracts frame time from two counters. _TimeLeft counts to the real draw and past it, and
 * decides the cues and betting. _DisplayTimeLeft restarts from timeSpan whenever it drops below
 * zero, and drives the text, progress bar, circular fill and sliding timer item. Each cue reaches
 * EventCompleteListener at most once per StartTimer, and StopTimer halts the countdown and clears
 * the draw and game labels.
 */
using Assets.scripts.Games;
using Static;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Assets.scripts.Timer
{
	[RequireComponent(typeof(AudioSource))]
	public class HealthBar : MonoBehaviour
	{
		[SerializeField]
		private Text BrandName;

		[SerializeField]
		private Text BrandName1;

		public Text txtRetailerName;
		public Text txtDrawTime;
		public Text txtRetailerBalance;
		public Text txtTimeLeft;
		public Text txtGameID;

		[SerializeField]
		private string TimeFormat = @"mm\:ss";

		public ProgressBar progressBar;
		public GameObject TimerItem;
		public GameEventHandler EventCompleteListener;

		[SerializeField]
		public UnityEngine.AudioClip ClipNoMore;

		[SerializeField]
		public UnityEngine.AudioClip ClipLastChance;

		[SerializeField]
		public UnityEngine.AudioClip ClipPlaceBet;

		[SerializeField]
		private Image CircularProgress;

		[SerializeField]
		private bool MoveProgress;

		[SerializeField]
		private bool ReverseFill;

		[SerializeField]
		private Color GreenColor;

		[SerializeField]
		private Color RedColor;

		[SerializeField]
		private Color YellowColor;

		[SerializeField]
		private bool StepProgress;

		/// <summary>
		/// Seconds to the real draw; it goes negative after the draw and stops changing once it
		/// reaches -30.
		/// </summary>
		private float _TimeLeft;
		private float _DisplayTimeLeft;
		/// <summary>
		/// Length of one display cycle in seconds, set by StartTimer.
		/// </summary>
		private int _timeSpan;
		/// <summary>
		/// Divisor for the fill and slide fractions; equals _timeSpan after StartTimer and after
		/// every wrap.
		/// </summary>
		private float _CountdownStartedFrom;

		private bool _LastChanceTriggered;
		private bool _NoMoreBetTriggered;
		private bool _NoMoreBetTriggeredSecond;

		private bool _CollectResultTriggered;
		private bool _CollectResultSecondTriggered;
		/// <summary>
		/// Unlike the other cue flags it starts true; StartTimer clears it along with the rest.
		/// </summary>
		private bool _StartSpinTriggered = true;

		/// <summary>
		/// Seconds since the last once-a-second refresh of the text and tick; step-mode fills also
		/// wait for it to pass one second.
		/// </summary>
		private float _frameTimer;

		private Vector3 _startPositionTimerBg;
		private Vector3 _targetPositionTimerBg;
		/// <summary>
		/// Fraction of the slide from start to target, grown by frame time over
		/// _CountdownStartedFrom. It is not reset when the display cycle wraps, and Vector3.Lerp
		/// clamps it at 1, so the item then stays at the target.
		/// </summary>
		private float _movementTimeTimerBg;

		private AudioSource audioSource;

		[SerializeField]
		public UnityEngine.AudioClip TimerTickClip;

		public DateTime DrawTime { get; set; }

		// Use this for initialization
		private void Start() // using Start instead of Awake as Static_RuntimeVariable.Retailer_Data gets initialized from login scene
		{
			_TimerRunning = false;
			// Without retailer data the labels stay unfilled and audioSource is not fetched.
			if (Static_RuntimeVariable.Retailer_Data == null)
			{
				return;
			}
			txtTimeLeft.text = string.Empty;

			_startPositionTimerBg = new Vector3(-43.5f, 0, 0);
			_targetPositionTimerBg = new Vector3(-380f, 0, 0);

			txtRetailerName.text = Static_RuntimeVariable.Retailer_Data.Code;
			txtRetailerBalance.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString();

			audioSource = GetComponent<AudioSource>();

			if (BrandName != null)
			{
				BrandName.text = Static_BrandVariable.BrandName;
			}
			if (BrandName1 != null)
			{
				BrandName1.text = Static_BrandVariable.BrandName;
			}
		}

		public void RefreshGameID()
		{
			txtGameID.text = Static_RuntimeVariable.Draw_Data.GameID.ToString();
		}

		public void StopTimer()
		{
			txtDrawTime.text = string.Empty;
			if (txtGameID != null)
			{
				txtGameID.text = string.Empty;
			}

			_TimeLeft = 0;
			_DisplayTimeLeft = _TimeLeft;
			_CountdownStartedFrom = 0;
			_movementTimeTimerBg = 0;
			_TimerRunning = false;
		}

		public void StartTimer(DateTime drawTime, DateTime CurrentTime, int timeSpan)
		{
			_TimerRunning = true;
			_timeSpan = timeSpan;

			txtDrawTime.enabled = true;
			txtDrawTime.text = drawTime.ToString("hh:mm:ss tt");
			if (txtGameID != null)
			{
				txtGameID.text = Static_RuntimeVariable.Draw_Data.GameID.ToString();
			}

			// Whole seconds to the draw, rounded down: a draw 90.7 s away gives 90, and a draw
			// already past gives a negative count.
			_TimeLeft = Mathf.Floor(Convert.ToSingle((drawTime - CurrentTime).TotalSeconds));
			// _DisplayTimeLeft drives the display and bars and wraps every timeSpan seconds;
			// _TimeLeft keeps counting to the real draw.
			_DisplayTimeLeft = _TimeLeft;
			_CountdownStartedFrom = timeSpan;
			_movementTimeTimerBg = 0;

			if (progressBar != null)
			{ progressBar.Maximum = (int)_CountdownStartedFrom; }

			if (progressBar != null)
			{ progressBar.Minimum = 0; }

			if (CircularProgress != null)
			{
				if (ReverseFill)
				{
					CircularProgress.fillAmount = 1f;
				}
				else
				{
					CircularProgress.fillAmount = 0f;
				}
			}

			if (MoveProgress)
			{
				// With MoveProgress set, the timer item goes back to the start of its slide.
				TimerItem.transform.localPosition = _startPositionTimerBg;
			}

			_LastChanceTriggered = false;
			_NoMoreBetTriggered = false;
			_NoMoreBetTriggeredSecond = false;

			_CollectResultTriggered = false;
			_CollectResultSecondTriggered = false;
			_StartSpinTriggered = false;

			audioSource.PlayOneShot(ClipPlaceBet);
		}

		// Update is called once per frame
		private void Update()
		{
			// Counts down only while StartTimer's flag is set, and stops 30 s after the draw,
			// leaving time for the post-draw cues.
			if (_TimeLeft > (-30f) && _TimerRunning)
			{
				_TimeLeft -= Time.deltaTime;
				_DisplayTimeLeft -= Time.deltaTime;

				// On dropping below zero the display count restarts at _timeSpan; with timeSpan 60
				// it runs from 60 to 0 repeatedly while _TimeLeft keeps going.
				if (_DisplayTimeLeft < 0)
				{
					_DisplayTimeLeft = _timeSpan;
					_CountdownStartedFrom = _timeSpan;
				}

				// Frame time over the cycle length: with a 60 s cycle, each second adds 1/60.
				_movementTimeTimerBg = _movementTimeTimerBg + Time.deltaTime / _CountdownStartedFrom;

				if (MoveProgress)
				{
					TimerItem.transform.localPosition = Vector3.Lerp(_startPositionTimerBg, _targetPositionTimerBg, _movementTimeTimerBg);
				}

				if (progressBar != null)
				{ progressBar.Current = (int)_DisplayTimeLeft; }
				if (CircularProgress != null)
				{
					if (ReverseFill)
					{
						if (!StepProgress)
						{
							// With reverse fill the fill rises as the cycle runs: 45 of 60 seconds
							// left gives 1 - 44/60, about 0.27. The -1 lines up with the text,
							// which shows one second less than the count.
							CircularProgress.fillAmount = (1 - (_DisplayTimeLeft - 1) / _CountdownStartedFrom);
						}
						else
						{
							// In step mode the fill changes only on the frames where the
							// once-a-second text refresh below runs.
							if (_frameTimer > 1)
							{
								CircularProgress.fillAmount = ((_DisplayTimeLeft - 1) / _CountdownStartedFrom);
							}
						}

						// Colour bands by seconds left in the cycle: at least 16 green, at least 6
						// yellow, above 0 red, otherwise white.
						if (_DisplayTimeLeft >= 16)
						{
							CircularProgress.color = GreenColor;
						}
						else if (_DisplayTimeLeft >= 6)
						{
							CircularProgress.color = YellowColor;
						}
						else if (_DisplayTimeLeft > 0)
						{
							CircularProgress.color = RedColor;
						}
						else
						{
							CircularProgress.color = Color.white;
						}
					}
					else
					{
						if (!StepProgress)
						{
							CircularProgress.fillAmount = ((_DisplayTimeLeft - 1) / _CountdownStartedFrom);
						}
						else
						{
							if (_frameTimer > 1)
							{
								CircularProgress.fillAmount = ((_DisplayTimeLeft - 1) / _CountdownStartedFrom);
							}
						}
						// Without reverse fill the colour follows the fill fraction instead: over
						// 0.5 green, over 0.3 yellow, else red.
						if (CircularProgress.fillAmount > 0.5)
						{
							CircularProgress.color = GreenColor;
						}
						else if (CircularProgress.fillAmount > 0.3)
						{
							CircularProgress.color = YellowColor;
						}
						else
						{
							CircularProgress.color = RedColor;
						}
					}
				}

				// Each cue fires once in a one-second window (the second collection in a half-second
				// one); a frame longer than a second can jump past a window and skip that cue.
				if (!_LastChanceTriggered && _TimeLeft > 15 && _TimeLeft < 16)
				{
					audioSource.PlayOneShot(ClipLastChance);
					EventCompleteListener.Event_OnTimer_LastChance();
					_LastChanceTriggered = true;
				}
				if (!_NoMoreBetTriggered && _TimeLeft > 10 && _TimeLeft < 11)
				{
					audioSource.PlayOneShot(ClipNoMore);
					EventCompleteListener.Event_OnTimer_NoMoreBet();
					_NoMoreBetTriggered = true;
				}
				if (!_NoMoreBetTriggeredSecond && _TimeLeft > 5 && _TimeLeft < 6) // Second No more bet
				{
					EventCompleteListener.Event_OnTimer_NoMoreBetSecond();
					_NoMoreBetTriggeredSecond = true;
				}

				// Collect-result fires 2 to 3 s after the draw and its second collection 2.5 to 3 s,
				// both after start-spin at 0 to 1 s after it.
				if (!_CollectResultTriggered && _TimeLeft > -3 && _TimeLeft < -2)
				{
					EventCompleteListener.Event_OnTimer_CollectResult();
					_CollectResultTriggered = true;
				}
				if (!_CollectResultSecondTriggered && _TimeLeft > -3 && _TimeLeft < -2.5f)
				{
					EventCompleteListener.Event_OnTimer_CollectResultSecond();
					_CollectResultSecondTriggered = true;
				}
				if (!_StartSpinTriggered && _TimeLeft > -1 && _TimeLeft < 0)
				{
					EventCompleteListener.Event_OnTimer_StartSpin();
					_StartSpinTriggered = true;
				}
			}

			// Once a second, shows the display count rounded down minus one: 45.6 shows as 00:44
			// with the default format. At 1 or less the text blanks, and Stop ends any clip still
			// playing on this source, cue sounds included.
			if (_frameTimer > 1f)
			{
				var _newTime = Math.Floor(_DisplayTimeLeft) - 1d;
				string output = TimeSpan.FromSeconds(_newTime).ToString(TimeFormat);
				txtTimeLeft.text = (_newTime > 0) ? output : string.Empty;
				_frameTimer = 0f;
				if (_newTime > 0)
				{
					if (TimerTickClip != null && audioSource != null)
					{
						audioSource.PlayOneShot(TimerTickClip);
					}
				}
				else
				{
					if (TimerTickClip != null && audioSource != null && audioSource.isPlaying)
					{
						audioSource.Stop();
					}
				}
			}
			// This keeps running whether or not the timer runs, so after StopTimer the refresh
			// above finds a zero count and keeps the text blank.
			_frameTimer += Time.deltaTime;
		}

		/// <summary>
		/// Set by StartTimer and cleared by StopTimer; Update counts down only while it is true.
		/// </summary>
		public bool _TimerRunning;

		public bool IsTimerRunning()
		{
			// True only before the draw. It reads _TimeLeft rather than _TimerRunning, so it is
			// false right after StopTimer and after the draw while the post-draw cues still run.
			return _TimeLeft > 0;
		}

		public bool AllowBet()
		{
			// Bets are allowed while more than LastBetBeforeDrawTime seconds remain to the real
			// draw, whatever the display cycle shows.
			return (_TimeLeft > Static_SettingsVariable.LastBetBeforeDrawTime);
		}

		public void RequestBalanceClick()
		{
			if (Static_RuntimeVariable.LockUserInput)
			{
				return;
			}
		}

		public void TimeSpanChangeClick()
		{
			if (Static_RuntimeVariable.LockUserInput)
			{
				return;
			}
		}

		public void RefreshBalance(decimal boardPoint = 0)
		{
			// Shows the balance minus the amount on the board, floored at 0: balance 100 and
			// boardPoint 30.5 show 69.5, and balance 20 with 30 shows 0. The format keeps up to
			// four decimals and drops trailing zeros.
			txtRetailerBalance.text = (Static_RuntimeVariable.Retailer_Data.Balance - boardPoint >= 0) ? (Static_RuntimeVariable.Retailer_Data.Balance - boardPoint).ToString("0.####") : "0";
		}
	}
}
