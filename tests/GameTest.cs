using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts from clean PlayerPrefs and a fresh scene built by the start's builders.
    public abstract class GameTest
    {
        protected GameTest()
        {
            Scenes.Register();
            Host.Reset();
            PlayerPrefs.DeleteAll();
        }

        protected static void Load(int scene)
        {
            SceneManager.LoadScene(scene);
            Host.Step();
        }

        protected static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }
    }
}
