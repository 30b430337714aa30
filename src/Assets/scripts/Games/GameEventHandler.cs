using Static;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.scripts.Games
{
    /// <summary>
    /// Receives the events of a game round: the timer cues from HealthBar and the spin events from
    /// the result views (SpinWheel, AndarBaharResult). GameController overrides them.
    /// </summary>
    public class GameEventHandler : MonoBehaviour
    {
        public virtual void Event_OnTimer_LastChance()
        {
        }

        public virtual void Event_OnTimer_NoMoreBet()
        {
        }

        public virtual void Event_OnTimer_NoMoreBetSecond()
        {
        }

        public virtual void Event_OnTimer_CollectResult()
        {
        }

        public virtual void Event_OnTimer_CollectResultSecond()
        {
        }

        public virtual void Event_OnTimer_StartSpin()
        {
        }

        public virtual void Event_OnTimer_StartNextDraw()
        {
        }

        public virtual void Event_OnPreSpinCompleted()
        {
        }

        public virtual void Event_OnResultSpinCompleted()
        {
        }

        public virtual void Event_OnNoResultFoundError()
        {
        }

        public void Event_BackToSelectionScene()
        {
            SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
        }
    }
}
