// Stand-in for the Gamestrap UI kit's example app controller: a scene-wide instance that loads the kit's named scenes.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Gamestrap
{
    /// <summary>The game's scenes, by the names they are loaded under.</summary>
    public enum ESceneNames
    {
        Splash,
        MainMenu,
        WeaponScreen,
        MissionScreen,
        PlayScene
    }

    public class GSAppExampleControl : MonoBehaviour
    {
        public static GSAppExampleControl Instance;

        void Awake()
        {
            Instance = this;
        }

        public void LoadScene(ESceneNames scene)
        {
            SceneManager.LoadScene(scene.ToString());
        }
    }
}
