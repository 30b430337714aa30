using Assets.scripts.Games;
using Static;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.Wheel
{
    /// <summary>
    /// The result wheel: one ring of "0".."9" (Spin to Win), three rings with one digit of
    /// "000".."999" each (Triple Chance), or one ring of the American wheel with a ball. A spin runs
    /// up, asks the listener for the result, then stops on it, as AndarBaharResult.SpinCard does.
    /// </summary>
    public class SpinWheel : MonoBehaviour
    {
        private static readonly string[] DigitPockets = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        // Pockets of the American wheel, clockwise from 0.
        private static readonly string[] RoulettePockets = { "0", "28", "9", "26", "30", "11", "7", "20", "32", "17", "5", "22", "34", "15", "3", "24", "36", "13", "1", "00", "27", "10", "25", "29", "12", "8", "19", "31", "18", "6", "21", "33", "16", "4", "23", "35", "14", "2" };

        [SerializeField]
        private GameEventHandler EventCompleteListener;

        /// <summary>
        /// One ring per digit of the result (Triple Chance: three), else a single ring.
        /// </summary>
        [SerializeField]
        private Transform[] Wheels;

        [SerializeField]
        private Text ResultText;

        [SerializeField]
        private Text MultiplyText;

        [SerializeField]
        private GameObject RouletteBall;

        /// <summary>
        /// Degrees per second at full speed.
        /// </summary>
        [SerializeField]
        private float SpinSpeed = 720f;

        private float _Speed;

        public string Result { get; set; }
        public string Multiply { get; set; }

        private void Update()
        {
            foreach (var wheel in Wheels)
            {
                wheel.Rotate(0, 0, -_Speed * Time.deltaTime);
            }
        }

        public void SetLastResult(string result, string multiply)
        {
            Result = result;
            Multiply = multiply;
            ShowResult();
        }

        public void HideRouletteBall()
        {
            if (RouletteBall != null)
            {
                RouletteBall.SetActive(false);
            }
        }

        public void StartSpin()
        {
            Result = string.Empty;
            Multiply = string.Empty;
            ResultText.text = string.Empty;
            if (MultiplyText != null)
            {
                MultiplyText.text = string.Empty;
            }
            HideRouletteBall();
            StartCoroutine(Spin());
        }

        private IEnumerator Spin()
        {
            _Speed = SpinSpeed;
            yield return new WaitForSeconds(3f);
            EventCompleteListener.Event_OnPreSpinCompleted();
            yield return new WaitForSeconds(1f);

            if (string.IsNullOrEmpty(Result))
            {
                _Speed = 0;
                EventCompleteListener.Event_OnNoResultFoundError();
                yield break;
            }

            // Slows down for two seconds, then stands on the result.
            for (float time = 0; time < 2f; time += Time.deltaTime)
            {
                _Speed = SpinSpeed * (1 - time / 2f);
                yield return null;
            }
            _Speed = 0;
            ShowResult();

            yield return new WaitForSeconds(2f);
            EventCompleteListener.Event_OnResultSpinCompleted();
        }

        private void ShowResult()
        {
            var pockets = Static_RuntimeVariable.SelectedGameType == GameType.Amerikan_Roulette ? RoulettePockets : DigitPockets;
            for (int i = 0; i < Wheels.Length; i++)
            {
                var pocket = Wheels.Length == 1 ? Result : Result.Substring(i, 1);
                Wheels[i].localEulerAngles = new Vector3(0, 0, Array.IndexOf(pockets, pocket) * 360f / pockets.Length);
            }

            ResultText.text = Result;
            if (MultiplyText != null)
            {
                MultiplyText.text = (Multiply == "N" || string.IsNullOrEmpty(Multiply) || !Static_RuntimeVariable.Retailer_Data.ShowJackpot) ? string.Empty : Multiply;
            }
            if (RouletteBall != null)
            {
                RouletteBall.SetActive(true);
            }
        }
    }
}
