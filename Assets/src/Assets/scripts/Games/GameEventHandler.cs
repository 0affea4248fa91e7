/*
 * Abstract base for game controllers, declaring empty virtual hooks for spin results, missing
 * results and the betting-round timer phases. Subclasses override only the hooks they need. Its
 * one concrete method returns to the game selection scene unless user input is locked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.scripts.Games
{
    public abstract class GameEventHandler : MonoBehaviour
    {
        public virtual void Event_OnResultSpinCompleted() { }

        public virtual void Event_OnNoResultFoundError() { }

        #region TIMER EVENTS
        public virtual void Event_OnTimer_LastChance() { }

        public virtual void Event_OnTimer_NoMoreBet()
        {
        }

        public virtual void Event_OnTimer_CollectResult() {
        }

        public virtual void Event_OnTimer_CollectResultSecond() { }
        public virtual void Event_OnTimer_StartSpin() { }
        public virtual void Event_OnTimer_StartNextDraw()
        {
        }
        #endregion
        #region UI_ELEMENTS_EVENTS

        /// <summary>
        /// Event: go back to selection screen
        /// </summary>
        public void Event_BackToSelectionScene()
        {
            if (Static.Static_RuntimeVariable.LockUserInput)
                return;

            // Loads the scene named by SceneName_GameSelection, replacing the current one.
            SceneManager.LoadScene(Static.Static_FixedVariable.SceneName_GameSelection);
        }

        #endregion
    }
}
