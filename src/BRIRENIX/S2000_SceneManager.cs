/*
 * Persistent scene switcher that survives scene loads. It loads the start scene when enabled or on
 * restart, and loads the main game scene when a level is requested. After every load it sends the
 * OpenLevel UI event. Only when the main game was requested does it also forward the remembered
 * level name as OnLoadStage, so stage setup runs in the newly loaded scene.
 */
#region NameSpaces

using Doozy.Engine;
using UnityEngine;
using UnityEngine.SceneManagement;

#endregion

namespace BRIRENIX
{
    public class S2000_SceneManager : MonoBehaviour
    {
        public string startScene;
        public string mainGameScene;
        /// <summary>
        /// Set before LoadScene so that OnSceneLoaded knows whether to forward the level name;
        /// LoadStart clears it.
        /// </summary>
        private bool loadingMainGame;
        private string currentlyLoadingLevel;

        #region MonoBehaviour

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;

            E1010_Events.OnLoadScene.Register(LoadMainGame);
            E1010_Events.OnRestart.Register(Restart);

            LoadStart();
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;

            E1010_Events.OnLoadScene.Unregister(LoadMainGame);
            E1010_Events.OnRestart.Unregister(Restart);
        }

        #endregion

        #region privateMethods

        private void Restart()
        {
            LoadStart();
        }

        private void LoadStart()
        {
            loadingMainGame = false;
            LoadScene(startScene);
        }

        private void LoadMainGame(string _level)
        {
            loadingMainGame = true;
            currentlyLoadingLevel = _level;
            LoadScene(mainGameScene);
        }

        private void LoadScene(string _sceneName)
        {
            SceneManager.LoadScene(_sceneName);
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            GameEventMessage.SendEvent("OpenLevel");
            if (loadingMainGame)
            {
                E1010_Events.OnLoadStage.Invoke(currentlyLoadingLevel);
            }
        }

        #endregion
    }
}
