/*
 * Scripts a short run: registers scene builders, loads the menu, advances time, clicks Play,
 * advances again, then logs the car, player position and money it finds in the city.
 */
using UnityEngine;

namespace GameHost
{
    // The start: does the host's part (scenes, frames) and lets the game's code run.
    public static class Program
    {
        public static int Main()
        {
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.MenuScene);
            Host.Run(1f);
            var play = System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Button>(), b => b.name == "Play");
            Debug.Log("Menu: default car " + GameState.DefaultCar);
            play.onClick.Invoke();
            Host.Run(2f);
            // Found only after the Play click and the second Host.Run call.
            var game = Object.FindObjectOfType<GameController>();
            var money = Object.FindObjectOfType<PlayerMoney>();
            Debug.Log(string.Format("City: car {0}, player at {1}, money {2}", game.CurrentCar.controller.name, game.player.transform.position, money.Money));
            return 0;
        }
    }
}
