/*
 * Exercises the EasyTouch example scripts in a small scene of two cubes before a camera. Cubes
 * builds the scene with the chosen scripts on a manager object, OnScreen converts a world position
 * into the screen point to tap, and Colour reads a renderer's material colour as the visible
 * result. The tests cover selection colours, double taps, a marker that follows a finger, picking
 * through an added camera, layer masks with auto-select and auto-update, and loading the game
 * scene by name.
 */
using System.Linq;
using Example;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TouchTests : World
    {
        /// <summary>
        /// The colour CubeSelect leaves on a cube once another cube is selected.
        /// </summary>
        static readonly Color blue = new Color(60f / 255, 143f / 255, 201f / 255);

        /// <summary>A camera looking down +z at two cubes named Cube, and the scripts on a manager.</summary>
        static (GameObject, GameObject) Cubes(params System.Type[] scripts)
        {
            // Objects are made inside Engine.Build, and one Step follows so the manager scripts
            // are running before any tap. The cubes sit at x -2 and x 2 under one shared name.
            GameObject a = null, b = null;
            Engine.Build(() =>
            {
                Game.Cam("Main Camera", new Vector3(0, 0, -10), "MainCamera");
                a = Game.Solid("Cube", "Untagged", Vector3.one);
                b = Game.Solid("Cube", "Untagged", Vector3.one);
                a.transform.position = new Vector3(-2, 0, 0);
                b.transform.position = new Vector3(2, 0, 0);
                var manager = new GameObject("Manager");
                foreach (var s in scripts) manager.AddComponent(s);
            });
            Engine.Step();
            return (a, b);
        }

        /// <summary>
        /// Uses Camera.main unless a camera is given, which lets a tap aim through cam2.
        /// </summary>
        static Vector2 OnScreen(GameObject go, Camera cam = null) => (cam ?? Camera.main).WorldToScreenPoint(go.transform.position);
        static Color Colour(GameObject go) => go.GetComponent<Renderer>().material.color;

        [Fact]
        public void A_tap_on_a_cube_turns_it_red_and_the_last_one_blue()
        {
            var (a, b) = Cubes(typeof(CubeSelect));
            // The first tap turns a red. Tapping b turns b red and a blue.
            Tap(OnScreen(a));
            Assert.Equal(Color.red, Colour(a));
            Tap(OnScreen(b));
            Assert.Equal(Color.red, Colour(b));
            Assert.Equal(blue, Colour(a));
        }

        [Fact]
        public void A_double_tap_recolours_only_that_object()
        {
            var (a, b) = Cubes();
            // One tap leaves a white. The second tap on it recolours a alone.
            Engine.Build(() => { a.AddComponent<DoubleTapMe>(); b.AddComponent<DoubleTapMe>(); });
            Tap(OnScreen(a));
            Assert.Equal(Color.white, Colour(a));
            Tap(OnScreen(a));
            Assert.NotEqual(Color.white, Colour(a));
            Assert.Equal(Color.white, Colour(b));
        }

        [Fact]
        public void A_touch_on_empty_space_puts_a_marker_that_follows_its_finger()
        {
            // Touch 1 lands on cube a and touch 2 on empty space. Only touch 2 spawns a marker, at
            // (0, 0, -5). Moving that finger up keeps z at -5 and raises y, and lifting it
            // destroys the marker, so it compares false.
            var marker = Engine.Prefab(() => Game.Solid("Marker", "Untagged", Vector3.one));
            marker.AddComponent<FingerTouch>();
            var (a, _) = Cubes(typeof(MutliFingersScreenTouch));
            Find<MutliFingersScreenTouch>().touchGameObject = marker;
            Input.SetTouch(1, OnScreen(a));
            Input.SetTouch(2, new Vector2(540, 1124));
            Engine.Step(2);
            var made = Object.FindObjectsOfType<FingerTouch>();
            Assert.Single(made);
            Assert.Equal(new Vector3(0, 0, -5), made[0].transform.position);
            Input.SetTouch(2, new Vector2(540, 1500));
            Engine.Step();
            Assert.Equal(-5, made[0].transform.position.z, 3);
            Assert.True(made[0].transform.position.y > 0);
            Input.LiftTouch(2);
            Engine.Step(2);
            Assert.False(made[0]);
        }

        [Fact]
        public void Added_cameras_are_picked_through_and_removed_ones_not()
        {
            var (a, b) = Cubes(typeof(CubeSelect), typeof(MultiCameraUI));
            // Cube a is moved to x 50, in view of cam2 only. Taps through cam2 miss until
            // AddCamera2(true) and miss again after AddCamera2(false), while Camera.main still
            // picks b.
            a.transform.position = new Vector3(50, 0, 0);
            var ui = Find<MultiCameraUI>();
            ui.cam2 = Game.Cam("Camera2", new Vector3(50, 0, -10));
            Tap(OnScreen(a, ui.cam2));
            Assert.Equal(Color.white, Colour(a));
            ui.AddCamera2(true);
            Tap(OnScreen(a, ui.cam2));
            Assert.Equal(Color.red, Colour(a));
            Tap(OnScreen(b));
            Assert.Equal(Color.red, Colour(b));
            ui.AddCamera2(false);
            a.GetComponent<Renderer>().material.color = Color.white;
            Tap(OnScreen(a, ui.cam2));
            Assert.Equal(Color.white, Colour(a));
        }

        [Fact]
        public void Auto_select_auto_update_and_pick_layers_switch()
        {
            var (a, _) = Cubes(typeof(CubeSelect), typeof(MultiLayerUI));
            var ui = Find<MultiLayerUI>();
            // With a on layer 9, Layer2(false) clears bit 9 from the pickable mask, so tapping a
            // fails. Layer1 and Layer3 clear bits 8 and 10, and turning all three on gives -1.
            a.layer = 9;
            ui.Layer2(false);
            Assert.Equal(~(1 << 9), EasyTouch.Get3DPickableLayer().value);
            Tap(OnScreen(a));
            Assert.Equal(Color.white, Colour(a));
            ui.Layer2(true);
            ui.Layer1(false);
            ui.Layer3(false);
            Assert.Equal(~(1 << 8 | 1 << 10), EasyTouch.Get3DPickableLayer().value);
            ui.Layer1(true);
            ui.Layer3(true);
            Assert.Equal(-1, EasyTouch.Get3DPickableLayer().value);
            // With auto-select off, a tap recolours nothing.
            ui.SetAutoSelect(false);
            Tap(OnScreen(a));
            Assert.Equal(Color.white, Colour(a));
            ui.SetAutoSelect(true);
            ui.SetAutoUpdate(false);
            // The finger goes down 115 pixels right of a, then taps 25 pixels back toward it. With
            // auto-update off a stays white, and with it on a turns red.
            void TapFromBesideOnto()
            {
                var beside = OnScreen(a) + new Vector2(115, 0);
                Input.SetTouch(0, beside);
                Engine.Step();
                Tap(beside - new Vector2(25, 0));
                Engine.Step(30);
            }
            TapFromBesideOnto();
            Assert.Equal(Color.white, Colour(a));
            ui.SetAutoUpdate(true);
            TapFromBesideOnto();
            Assert.Equal(Color.red, Colour(a));
        }

        [Fact]
        public void Load_example_opens_the_named_scene()
        {
            // After two frames the loader object is gone and a YLZJ_GameCol exists in the loaded
            // scene.
            var loader = new GameObject("Loader").AddComponent<LoadExamples>();
            loader.LoadExample(Game.GameScene);
            Engine.Step(2);
            Assert.False(loader);
            Assert.NotNull(Find<YLZJ_GameCol>());
        }
    }
}
