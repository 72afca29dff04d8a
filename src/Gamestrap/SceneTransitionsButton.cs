/*
 * Hooks the attached Button's click so that GSAppExampleControl's singleton loads the scene chosen
 * in sceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



namespace Gamestrap
{
    [RequireComponent(typeof(Button))]
    public class SceneTransitionsButton : MonoBehaviour
    {

        public ESceneNames sceneName;

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(ButtonClick);
        }

        private void ButtonClick()
        {
            GSAppExampleControl.Instance.LoadScene(sceneName);
        }
    }

}
