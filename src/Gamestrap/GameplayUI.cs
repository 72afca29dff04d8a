/*
 * Keeps a pause flag and, on every assignment, shows or hides the pause panel by setting the
 * "Visible" bool on the panel's Animator.
 */
using UnityEngine;

namespace Gamestrap
{
    public class GameplayUI : MonoBehaviour
    {
        #region atributos_publicos

        public GameObject pausePanel;

        #endregion

        #region atributos_privados

        private bool pause;

        #endregion

        #region propiedades

        public bool Pause
        {
            get { return pause; }
            // Each assignment sends the bool again, even when the value is unchanged, so
            // pausePanel must have an Animator component.
            set
            {
                pause = value;
                if (pause)
                {
                    pausePanel.GetComponent<Animator>().SetBool("Visible", true);
                }
                else
                {
                    pausePanel.GetComponent<Animator>().SetBool("Visible", false);
                }                
            }
        }	

        #endregion



    }
}
