// The start: registers the game's scenes and assets, opens the boot scene as the engine would,
// runs the frame loop until the game scene is up and a moment more, then prints what the screen
// shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Game.Register();
            SceneManager.LoadScene(Game.BootScene);
            Engine.Step();
            Engine.RunUntil(() => YLZJ_GameCol.Instance && YLZJ_GameCol.Instance.CurrentLVObj);
            Engine.Step(60);
            Console.WriteLine("--- screen ---");
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
                Console.WriteLine(text.transform.parent.name + "/" + text.name + ": " + text.text);
            Console.WriteLine("level: " + YLZJ_GameCol.Instance.CurrentLVObj.name.Replace("(Clone)", ""));
        }
    }
}
