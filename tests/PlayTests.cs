/*
 * End-to-end play tests that drive a booted game through members inherited from World. Each test
 * sets Data fields or bridge flags first, then calls Boot or Play, feeds drags, clicks and
 * touches, and advances frames with Engine.Step before asserting on GameCol, Hud and Player. Data
 * written before Boot decides what loads. For example, currentLv 3 gives Lv_3, so setup must come
 * before booting. Several tests also count strings in java.calls, such as shock(10, 10) vibrations
 * and reward-ad requests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayTests : World
    {
        [Fact]
        public void Level_spawns_its_prefab_score_player_car_guards_and_red_packet()
        {
            // Level 3 is chosen because its prefab carries two guards, so the per-guard route
            // wiring can be checked.
            Data.currentLv = 3;
            Boot();
            Assert.Equal("Lv_3(Clone)", GameCol.CurrentLVObj.name);
            // The level total is the sum of Score over every absorbable, including inactive ones,
            // which is what the true argument to GetComponentsInChildren adds.
            Assert.Equal(GameCol.Absorbables.GetComponentsInChildren<YLZJ_AbsorbableCol>(true).Sum(a => a.Score), GameCol.CurrentLvAllScore);
            Assert.Equal("Player_0(Clone)", GameCol.player.name);
            Assert.Equal(GameCol.CarPos, GameCol.Car.transform.parent);
            var routes = GameCol.CurrentLVObj.transform.Find("LuXians");
            Assert.Equal(2, GameCol.Enemys.Count);
            // Guard index 1 is given child 1 of LuXians as its route, so route order follows guard
            // order.
            Assert.Equal(routes.GetChild(1), GameCol.Enemys[1].GetComponent<YLZJ_EnemyCol>().LXs);
            var line = routes.GetChild(1).GetComponent<LineRenderer>();
            Assert.Equal(3, line.positionCount);
            // Each route point is drawn raised by 0.02 on y. This is checked on point 2, the last
            // of three.
            Assert.Equal(routes.GetChild(1).GetChild(2).position + Vector3.up * 0.02f, line.GetPosition(2));
            // Until isOpenRedPacket is set to true below, the red packet grid is hidden.
            Assert.False(Showing(GameCol.HBGrids.gameObject));

            // NextLv loads the level named by Data.currentLv at call time, here 2, rather than the
            // one after the loaded level.
            Data.isOpenRedPacket = true;
            Data.currentLv = 2;
            GameCol.NextLv();
            // Two frames pass before asserting. A single YLZJ_LVCol then shows the level 3 object
            // did not linger beside level 2.
            Engine.Step(2);
            Assert.Equal("Lv_2(Clone)", GameCol.CurrentLVObj.name);
            Assert.Single(GameCol.Enemys);
            Assert.True(Showing(GameCol.HBGrids.gameObject));
            Assert.Single(Object.FindObjectsOfType<YLZJ_LVCol>());
            Assert.True(Showing(Hud.gameObject));

            GameCol.BackMain();
            Engine.Step(2);
            Assert.True(Showing(Find<YLZJ_MainPanelCol>().gameObject));
            Assert.False(Showing(Hud.gameObject));
        }

        [Fact]
        public void Main_screen_shows_coins_and_opens_the_game_the_shop_and_the_settings()
        {
            // Coins are set before Boot so the main panel's text reads 1234 from the start.
            Data.coinsCount = 1234;
            Boot();
            var main = Find<YLZJ_MainPanelCol>();
            Assert.Equal("1234", main.txtCoin.text);
            // Each button's panel shows after one frame. Start hides the main panel and shows the
            // HUD.
            Click(main.btnSkin);
            Engine.Step();
            Assert.True(Showing(Find<YLZJ_AllSkinPanelCol>().gameObject));
            Click(main.btnSet);
            Engine.Step();
            Assert.True(Showing(Find<YLZJ_SetPanelCol>().gameObject));
            Click(main.btnStart);
            Engine.Step();
            Assert.False(Showing(main.gameObject));
            Assert.True(Showing(Hud.gameObject));
        }

        [Fact]
        public void Dragging_moves_the_player_and_sweeps_items_into_the_pack()
        {
            Play();
            var start = GameCol.player.transform.position;
            // Drags 200 pixels up over 30 frames. The finger is only lifted by the explicit
            // LiftTouch below, so the moving state can be checked first.
            Drag(new Vector2(0, 200), 30, false);
            Assert.True(Player.isMove);
            Assert.Contains("Start", Player.playerAnimator.triggers);
            // An upward screen drag moves the player along +z, about 2 units for this drag.
            Assert.InRange((GameCol.player.transform.position - start).z, 1.9f, 2.1f);
            // The camera keeps an offset of (0, 10, -8) from the player, within 0.2 units.
            Assert.InRange((Camera.main.transform.position - GameCol.player.transform.position - new Vector3(0, 10, -8)).magnitude, 0, 0.2f);
            Input.LiftTouch(0);
            Engine.Step(30);
            Assert.False(Player.isMove);
            Assert.True(Player.playerAnimator.GetBool("Dun"));
            // Three items worth 1, 2 and 5 give 8. Each pickup adds one to Played(15) and one
            // shock(10, 10) call.
            Assert.Equal(1 + 2 + 5, GameCol.CurrentScore);
            Assert.Equal(3, Played(15));
            Assert.Equal(3, java.calls.Count(c => c == "shock(10, 10)"));
            // Pop-up labels are coloured by value: +1 white, +2 (0.93, 0.8, 0.3), +5 red. All
            // labels in the pool are checked, including inactive ones.
            var colours = new System.Collections.Generic.Dictionary<string, Color> { ["$+1"] = Color.white, ["$+2"] = new Color(0.93f, 0.8f, 0.3f, 1), ["$+5"] = Color.red };
            var labels = Find<PathologicalGames.SpawnPool>().GetComponentsInChildren<Text>(true);
            Assert.Equal(3, labels.Select(l => l.text).Distinct().Count());
            Assert.All(labels, l => Assert.Equal(colours[l.text], l.color));
            Assert.DoesNotContain(GameCol.Absorbables.GetComponentsInChildren<YLZJ_AbsorbableCol>(), a => a.flashing);

            // With isShake off, the shock count stays at 3 although more items are swept.
            Data.isShake = false;
            Drag(new Vector2(0, 200), 20);
            Engine.Step(30);
            Assert.True(GameCol.CurrentScore > 8);
            Assert.Equal(3, java.calls.Count(c => c == "shock(10, 10)"));
            var left = GameCol.Absorbables.GetComponentsInChildren<YLZJ_AbsorbableCol>();
            // One to five items remain, and each is set to flash red constantly.
            Assert.InRange(left.Length, 1, 5);
            Assert.All(left, a => Assert.True(a.constantly && a.flashing && a.flashingTo == Color.red));
        }

        [Fact]
        public void Hud_shows_progress_stars_cart_marker_labels_pause_tip_and_boost()
        {
            Data.coinsCount = 77;
            Play();
            // The level label shows level 1's text, and the coin label mirrors Data.coinsCount.
            Assert.Equal("关卡1", Hud.txtLv.text);
            Assert.Equal("77", Hud.txtCoin.text);
            // The tip shows until btnPlay is clicked. The boost offer stays hidden on level 1.
            Assert.True(Showing(Hud.ImgTip));
            Assert.False(Showing(Hud.imgJiaSu));
            Click(Hud.btnPlay);
            Assert.False(Showing(Hud.ImgTip));
            Drag(new Vector2(0, 200), 30);
            Engine.Step(2);
            // Bar fill equals CurrentScore / CurrentLvAllScore, compared to 3 decimal places.
            Assert.Equal((float)GameCol.CurrentScore / GameCol.CurrentLvAllScore, Hud.imgSld.fillAmount, 3);
            // Forcing full score alone does not show the cart marker. It appears after the
            // following 150-frame drag, when three stars are held.
            GameCol.CurrentScore = GameCol.CurrentLvAllScore;
            Engine.Step();
            Assert.False(Showing(Hud.imgZhiShi));
            Drag(new Vector2(0, 200), 150);
            Assert.Equal(3, Hud.StarNum);
            Assert.True(Showing(Hud.imgZhiShi));
            Click(Hud.btnPause);
            Engine.Step();
            Assert.True(Showing(Hud.PausePanel));
            // Pausing sets timeScale to 0. Continue is clicked before the level change below.
            Assert.Equal(0, Time.timeScale);
            Click(Hud.PausePanel.GetComponent<YLZJ_PausePanel>().btnContinue);

            // On level 2 the tip stays hidden and the boost offer appears. Its video sets joystick
            // speed to 4.8, adds one tuowei trail under packPos and makes exactly one
            // ShowRewardVideoAd call.
            Data.currentLv = 2;
            GameCol.NextLv();
            Engine.Step(2);
            Assert.False(Showing(Hud.ImgTip));
            Assert.True(Showing(Hud.imgJiaSu));
            Click(Hud.btnJiaSuVideo);
            Engine.Step(10);
            Assert.False(Showing(Hud.imgJiaSu));
            Assert.Equal(4.8f, Player._etcJoystick.tmSpeed);
            Assert.Single(Player.packPos.Cast<Transform>(), t => t.name == "tuowei(Clone)");
            Assert.Single(java.calls, c => c.StartsWith("ShowRewardVideoAd"));
        }

        [Fact]
        public void Guard_patrols_spots_a_moving_player_chases_and_catches()
        {
            Play();
            var guard = GameCol.Enemys[0].GetComponent<YLZJ_EnemyCol>();
            var route = guard.LXs;
            // The guard starts within 0.3 units of route point 0.
            Assert.InRange(Vector3.Distance(guard.transform.position, route.GetChild(0).position), 0, 0.3f);
            var z = guard.transform.position.z;
            // Over 60 frames it patrols 1.5 units along +z, that is 0.025 units per frame.
            Engine.Step(60);
            Assert.Equal(z + 1.5f, guard.transform.position.z, 2);

            // Once the guard spots the player, it shows the exclamation image, tints its light to
            // (153/255, 0, 0), fires run, switches music to clips[3] and adds one to Played(18).
            MeetGuard();
            Assert.True(Showing(guard.ImgTanHao));
            Assert.Equal(new Color(153f / 255, 0, 0, 1), guard.light.color);
            Assert.Contains("run", guard.GetComponent<Animator>().triggers);
            Assert.Equal(AudioManager.Instance.clips[3], AudioManager.Instance.musicSource.clip);
            Assert.Equal(1, Played(18));
            // RunUntil is true if the condition holds within 600 frames. The catch ends play,
            // fires Die and opens the revive panel.
            Assert.True(Engine.RunUntil(() => !GameCol.IsPlaying, 600));
            Assert.Contains("Die", Player.playerAnimator.triggers);
            Assert.True(Showing(Hud.RevivePanel));
        }

        [Fact]
        public void Caught_first_offers_a_revive_then_fails()
        {
            Play();
            MeetGuard();
            Assert.True(Engine.RunUntil(() => !GameCol.IsPlaying, 600));
            Assert.True(Showing(Hud.RevivePanel));
            Assert.False(Showing(Hud.FailPanel));
            // Being caught deactivates the joystick and keeps the fail panel hidden until GameFail
            // is called.
            Assert.False(Player._etcJoystick.activated);
            Player.GameFail();
            Assert.True(Showing(Hud.FailPanel));
        }

        [Fact]
        public void Reaching_the_cart_with_enough_progress_drives_it_off_and_passes()
        {
            Play();
            var car = GameCol.Car.transform;
            // A backward drag at low progress keeps the player visible and playing.
            Drag(new Vector2(0, -200), 30);
            Assert.True(GameCol.player.transform.position.z < 0.5f);
            Assert.True(Showing(GameCol.player) && GameCol.IsPlaying);
            Drag(new Vector2(0, 200), 150);
            // With sld at least 0.6, driving back to the cart hides the player, shows PassPanel
            // and hides the HUD.
            Assert.True(GameCol.sld >= 0.6f);
            var x = car.position.x;
            Drag(new Vector2(0, -200), 200);
            Assert.False(Showing(GameCol.player));
            Assert.True(Showing(Hud.PassPanel));
            Assert.False(Showing(Hud.gameObject));
            // After 120 frames the cart has moved 10 units along +x.
            Engine.Step(120);
            Assert.Equal(x + 10, car.position.x, 2);
        }

        [Fact]
        public void Cart_marker_sits_at_the_screen_edge_toward_the_cart()
        {
            Play();
            // Full score reveals the marker. Holding a leftward drag for 300 frames pins it at x
            // 490, with y between -920 and 0.
            GameCol.CurrentScore = GameCol.CurrentLvAllScore;
            Drag(new Vector2(-200, 0), 300, false);
            Assert.True(Showing(Hud.imgZhiShi));
            var marker = Hud.imgZhiShi.GetComponent<RectTransform>().anchoredPosition3D;
            Assert.Equal(490, marker.x);
            Assert.InRange(marker.y, -920, 0);
        }

        [Fact]
        public void Walls_slide_away_in_half_a_second()
        {
            Boot();
            var x = GameCol.CurrentLVObj.transform.Find("WallX");
            var z = GameCol.CurrentLVObj.transform.Find("WallZ");
            Engine.Step(15);
            // After 15 frames both walls are still sliding. By frame 31 WallX is at y -10 and
            // WallZ at x 10.
            Assert.True(x.position.y > -10 && z.position.x < 10);
            Engine.Step(16);
            Assert.Equal(-10, x.position.y, 3);
            Assert.Equal(10, z.position.x, 3);
        }

        [Fact]
        public void Red_packet_swept_stops_time_and_its_panel_restarts_it()
        {
            Play();
            // isOpenRedPacket is set after Play, so the packet exists only in the level that
            // NextLv loads.
            Data.isOpenRedPacket = true;
            GameCol.NextLv();
            Engine.Step();
            var red = Find<RedPacketPanelCol>();
            // Sweeping the packet freezes time at 0 and opens its panel. btnClose restores
            // timeScale 1 and hides it.
            Drag(new Vector2(-200, 50), 40);
            Assert.Equal(0, Time.timeScale);
            Assert.True(Showing(red.gameObject));
            Click(red.btnClose);
            Assert.Equal(1, Time.timeScale);
            Assert.False(Showing(red.gameObject));
        }
    }
}
