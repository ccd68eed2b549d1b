/*
 * Provides the shared base for xUnit game tests. The constructor resets scenes, the host and
 * PlayerPrefs. The static helpers load scenes, look objects up, press UI buttons and start
 * missions by stepping the host. Tests in the assembly run one at a time, because these helpers
 * all share static state: the host, PlayerPrefs and scene-wide lookups.
 */
using System.Linq;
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
        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test.
        /// </summary>
        protected GameTest()
        {
            Scenes.Register();
            Host.Reset();
            PlayerPrefs.DeleteAll();
        }

        protected static void Load(int scene)
        {
            SceneManager.LoadScene(scene);
            // Steps the host once after loading, so the caller gets the scene as it is after that
            // step rather than straight after LoadScene.
            Host.Step();
        }

        protected static GameController LoadCity()
        {
            // Set before Load, so the value is already in place while the city scene is built and
            // stepped.
            GameState.DefaultCar = "sedan";
            Load(Scenes.CityScene);
            return Game;
        }

        protected static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        protected static GameController Game
        {
            get { return Find<GameController>(); }
        }

        /// <summary>
        /// Each read looks Game up again, so with no GameController in the scene this throws
        /// NullReferenceException.
        /// </summary>
        protected static RCC_CarControllerV3 CurrentCar
        {
            get { return Game.CurrentCar.controller; }
        }

        protected static CharacterMotor Player
        {
            get { return Game.player; }
        }

        protected static T Named<T>(string name, Component root = null) where T : Component
        {
            // With a root, searches that component's object and its children; otherwise searches
            // every object of type T. Returns the first match by name, or null.
            return (root ? root.GetComponentsInChildren<T>() : Object.FindObjectsOfType<T>()).FirstOrDefault(c => c.name == name);
        }

        protected static UnityEngine.UI.Button Button(Component parent, string name)
        {
            // Passing true includes inactive children, so hidden buttons are found too. First
            // throws InvalidOperationException when no button has that name.
            return parent.GetComponentsInChildren<UnityEngine.UI.Button>(true).First(b => b.name == name);
        }

        protected static void Click(Component parent, string button)
        {
            // Invokes the listeners directly, so interactable and visibility are never checked.
            Button(parent, button).onClick.Invoke();
        }

        protected static void MoveTo(Component who, Vector3 position)
        {
            who.transform.SetPositionAndRotation(position, Quaternion.identity);
            Host.Step(2);
        }

        protected static void Start(Mission mission)
        {
            // Sends OnTriggerEnter from the player's collider straight to the mission's trigger
            // without moving the player, then presses Start and then Ok.
            Host.Send(mission.GetComponentInChildren<MissionTrigger>(), "OnTriggerEnter", Find<FPSController>().GetComponent<Collider>());
            Click(mission.ui, "Start");
            Click(mission.ui, "Ok");
        }
    }
}
