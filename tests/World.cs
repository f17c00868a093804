// The tests' world: a fresh engine, its own saved data and Java side for each test, and what a
// player does: boot, click a showing button, drag a finger.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using com.unity3d.player;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class World : IDisposable
    {
        protected readonly UnityPlayerActivity java = new UnityPlayerActivity();
        protected readonly StringWriter log = new StringWriter();
        readonly string folder = Path.Combine(Path.GetTempPath(), "ylzj-tests", Guid.NewGuid().ToString("N"));

        protected World()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
            Engine.Reset();
            // Clears the private static instance field of each of the three singletons through
            // reflection, so every test builds fresh ones; if a type has no such field, GetField
            // returns null and the constructor throws.
            foreach (var t in new[] { typeof(Singleton<YLZJ_DataManager>), typeof(Singleton<Const>), typeof(Singleton<YLZJ_ResManager>) })
                t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            AndroidInvoke.WelvaBex.userManger = null;
            UnityPlayer.currentActivity = java;
            // Console output goes into log, so a test can read what the game printed.
            Console.SetOut(log);
            Game.Register();
        }

        public void Dispose()
        {
            // The engine is reset before its exceptions are copied, and the assert comes last, so
            // the console is restored and the folder deleted even when a test fails.
            Engine.Reset();
            var thrown = Engine.exceptions.ToArray();
            // Hands the console back to real standard output, flushing on each write.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Assert.True(thrown.Length == 0, string.Join("\n", thrown.Select(e => e.ToString())));
        }

        protected static YLZJ_GameData Data => YLZJ_DataManager.Instance.data;
        protected static YLZJ_GameCol GameCol => YLZJ_GameCol.Instance;
        protected static YLZJ_GamePanelCol Hud => YLZJ_GamePanelCol.Instance;
        protected static YLZJ_PlayerCol Player => GameCol.player.GetComponent<YLZJ_PlayerCol>();
        protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>(true);
        protected static AudioSource Sounds => AudioManager.Instance.soundSource;

        /// <summary>From the boot scene to the game scene with its level loaded.</summary>
        protected void Boot()
        {
            SceneManager.LoadScene(Game.BootScene);
            Engine.Step();
            // The Unity object checks treat destroyed objects as false, so this waits until the
            // controller, the loaded level object and the player all exist.
            Assert.True(Engine.RunUntil(() => GameCol && GameCol.CurrentLVObj && GameCol.player));
            Engine.Step(2);
        }

        /// <summary>Boots and presses start on the main screen.</summary>
        protected void Play()
        {
            Boot();
            Click(Find<YLZJ_MainPanelCol>().btnStart);
            Engine.Step();
        }

        protected static void Click(Button button)
        {
            // A hidden button fails the test with its name instead of being invoked unseen.
            Assert.True(button.gameObject.activeInHierarchy, button.name + " is not showing");
            button.onClick.Invoke();
        }

        /// <summary>
        /// Searches inactive children too, then the other Click still requires the button to be
        /// showing; First throws if no button has that name.
        /// </summary>
        protected static void Click(Component panel, string button) =>
            Click(panel.GetComponentsInChildren<Button>(true).First(b => b.name == button));

        /// <summary>A finger goes down mid-screen and drags by the offset, held for the frames.</summary>
        protected static void Drag(Vector2 offset, int frames, bool lift = true)
        {
            var start = new Vector2(540, 800);
            Input.SetTouch(0, start);
            Engine.Step();
            Input.SetTouch(0, start + offset);
            // The finger is held at the offset for the given frames; with lift false it stays down
            // for the caller.
            Engine.Step(frames);
            if (!lift) return;
            Input.LiftTouch(0);
            Engine.Step();
        }

        protected static void Tap(Vector2 position, int finger = 0)
        {
            Input.SetTouch(finger, position);
            Engine.Step();
            Input.LiftTouch(finger);
            Engine.Step();
        }

        /// <summary>Drags toward the guard until it sees the player, then stands still until caught.</summary>
        protected YLZJ_EnemyCol MeetGuard()
        {
            var guard = GameCol.Enemys[0].GetComponent<YLZJ_EnemyCol>();
            var p = GameCol.player.transform.position;
            var target = new Vector3(8, 0, 11);
            Input.SetTouch(0, new Vector2(540, 800));
            Engine.Step();
            // Maps world X and Z to screen at 20 pixels per unit from the touch start: a player at
            // (0,0,1) gives a touch at (540+160, 800+200) = (700, 1000).
            Input.SetTouch(0, new Vector2(540 + (target.x - p.x) * 20, 800 + (target.z - p.z) * 20));
            // Holds the drag until the first enemy reports seeing the player, with a limit of 600.
            Assert.True(Engine.RunUntil(() => guard.isFindPlayer, 600));
            Input.LiftTouch(0);
            Engine.Step();
            return guard;
        }

        /// <summary>
        /// Counts one-shot plays on the sound source whose clip is the AudioManager clip at index.
        /// </summary>
        protected static int Played(int index) => Sounds.oneShots.Count(c => c.clip == AudioManager.Instance.clips[index]);
        protected static bool Showing(GameObject go) => go.activeInHierarchy;
    }
}
