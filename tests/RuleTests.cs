/*
 * Pins down the game's numeric rules and fallbacks: star thresholds, the unlock meter, replay past
 * the last level, the guard's view cone and turnarounds, shop prices, expiring trial skins,
 * missing ad fill, a failed login and the order of trial offers. Each test sets Data or java
 * bridge flags before Boot or Play, then drives frames and input and asserts on the resulting
 * state. Several checks use Engine.RunUntil with a frame budget, so the frame counts are part of
 * the rule checked.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class RuleTests : World
    {
        [Fact]
        public void Stars_come_at_60_80_and_95_percent()
        {
            Play();
            // A total of 100 makes each score read directly as a percent.
            GameCol.CurrentLvAllScore = 100;
            var stars = Hud.ImgStars.transform;
            // The pairs bracket each threshold at 59/60, 79/80 and 94/95. The final (10, 0) checks
            // that stars are taken back when the score drops.
            foreach (var (score, count) in new[] { (59, 0), (60, 1), (79, 1), (80, 2), (94, 2), (95, 3), (100, 3), (10, 0) })
            {
                GameCol.CurrentScore = score;
                Engine.Step(2);
                Assert.Equal(count, Hud.StarNum);
                // Each star's first child is its lit image. The number shown must equal StarNum.
                Assert.Equal(count, Enumerable.Range(0, 3).Count(i => Showing(stars.GetChild(i).GetChild(0).gameObject)));
            }
        }

        /// <summary>
        /// Passing adds 12 to the meter. 87 becomes 99 and is kept, showing 99%. 88 reaches 100 and
        /// 95 would pass it, so both show 100%, open the unlock panel and reset the meter to 0.
        /// </summary>
        [Theory]
        [InlineData(87, "99%", false)]
        [InlineData(88, "100%", true)]
        [InlineData(95, "100%", true)]
        public void Meter_is_capped_at_100_where_the_unlock_panel_opens(int meter, string shown, bool unlock)
        {
            Data.currentLv = 2;
            Data.currentSld = meter;
            Play();
            GameCol.CurrentScore = GameCol.CurrentLvAllScore;
            // Full score followed by a backward drag to the cart passes level 2. Thirty more
            // frames pass before the pass panel is read.
            Drag(new Vector2(0, -200), 20);
            Engine.Step(30);
            Assert.Equal(shown, Hud.PassPanel.GetComponent<YLZJ_PassPanel>().txtSld.text);
            Assert.Equal(unlock, Showing(Find<YLZJ_PassUnlcokPanelCol>().gameObject));
            Assert.Equal(unlock ? 0 : meter + 12, Data.currentSld);
        }

        [Fact]
        public void Past_the_last_level_a_random_one_is_replayed()
        {
            // Starting above the three levels loaded here, with maxLV equal to
            // Example.Game.Levels, each NextLv picks a random level. Thirty loads should reach all
            // three, and currentLv stays at 9.
            Data.currentLv = 9;
            Boot();
            Assert.Equal(Example.Game.Levels, Const.Instance.maxLV);
            var seen = new System.Collections.Generic.HashSet<string>();
            for (int i = 0; i < 30; i++)
            {
                GameCol.NextLv();
                Engine.Step();
                seen.Add(GameCol.CurrentLVObj.name);
            }
            Assert.Equal(new[] { "Lv_1(Clone)", "Lv_2(Clone)", "Lv_3(Clone)" }, seen.OrderBy(n => n));
            Assert.Equal(9, Data.currentLv);
        }

        [Fact]
        public void Guard_sees_within_60_degrees_and_4_units_and_turns_at_each_end()
        {
            Play();
            var guard = GameCol.Enemys[0].GetComponent<YLZJ_EnemyCol>();
            var player = GameCol.player.transform;
            // Sees puts the player at the given angle off the guard's forward and at the given
            // distance, then asks UmbrellaAttact with a 60-degree cone and range 4. 20 and -29
            // degrees pass and 35 fails, so the cone is about 30 degrees either side. 4.1 units
            // fails on range.
            bool Sees(float degrees, float distance)
            {
                player.position = guard.transform.position + Quaternion.AngleAxis(degrees, Vector3.up) * guard.transform.forward * distance;
                return guard.UmbrellaAttact(guard.transform, player, 60, 4);
            }
            Assert.True(Sees(20, 3));
            Assert.True(Sees(-29, 3.9f));
            Assert.False(Sees(35, 3));
            Assert.False(Sees(0, 4.1f));
            // The player is sent far off so the patrol runs unbroken.
            player.position = new Vector3(-20, 0, 0);

            var route = guard.LXs;
            // At route point 2 the guard stops to turn with nextPathPointIndex 1. The turn takes
            // 146 to 155 frames and ends at y 180. It then walks back to point 0, where the index
            // is again 1, and turns to y 0 within 160 frames without ever finding the player.
            Assert.True(Engine.RunUntil(() => guard.isRotate, 600));
            Assert.InRange(Vector3.Distance(guard.transform.position, route.GetChild(2).position), 0, 0.3f);
            Assert.Equal(1, guard.nextPathPointIndex);
            Assert.False(Engine.RunUntil(() => !guard.isRotate, 145));
            Assert.True(Engine.RunUntil(() => !guard.isRotate, 10));
            Assert.Equal(180, guard.transform.eulerAngles.y, 0);
            Assert.True(Engine.RunUntil(() => guard.isRotate, 600));
            Assert.InRange(Vector3.Distance(guard.transform.position, route.GetChild(0).position), 0, 0.3f);
            Assert.Equal(1, guard.nextPathPointIndex);
            Assert.True(Engine.RunUntil(() => !guard.isRotate, 160));
            Assert.Equal(0, guard.transform.eulerAngles.y, 0);
            Assert.False(guard.isFindPlayer);
        }

        [Fact]
        public void Prices_short_by_one_coin_show_red_and_toast()
        {
            // At 999 and 2999 coins the car and player prices show red and clicking them toasts.
            // At exactly 2000 coins the pack's x2000 price is white, so equal coins count as
            // enough.
            Data.coinsCount = 999;
            Boot();
            Click(Find<YLZJ_MainPanelCol>().btnSkin);
            Engine.Step();
            var shop = Find<YLZJ_AllSkinPanelCol>();
            var cars = shop.CarPanel.GetComponent<YLZJ_CarPanelCol>();
            Assert.Equal(Color.red, cars.btnBuyCar.transform.GetChild(1).GetComponent<Text>().color);
            Click(cars.btnBuyCar);
            Assert.Equal("showToast(金币不足)", java.calls.Last());
            Data.coinsCount = 2999;
            Click(shop.btnPlayer);
            var players = shop.PlayerPanel.GetComponent<YLZJ_PlayerPanelCol>();
            Assert.Equal(Color.red, players.btnBuyPlayerSkin.transform.GetChild(1).GetComponent<Text>().color);
            Click(players.btnBuyPlayerSkin);
            Data.coinsCount = 2000;
            Click(shop.btnPack);
            var packs = shop.PackPanel.GetComponent<YLZJ_PackPanelCol>();
            Assert.Equal(Color.white, packs.btnBuyPack.transform.GetChild(1).GetComponent<Text>().color);
            Assert.Equal("x2000", packs.btnBuyPack.transform.GetChild(1).GetComponent<Text>().text);
            // Only the two unaffordable clicks toast, and each skin list still holds a single
            // owned entry.
            Assert.Equal(2, java.calls.Count(c => c == "showToast(金币不足)"));
            Assert.Single(Data.CarSkinList, true);
            Assert.Single(Data.PlayerSkinList, true);
        }

        [Fact]
        public void An_expired_trial_falls_back_to_skin_0()
        {
            Data.carID = 3;
            // The car trial expires two seconds ahead. The sleep waits 100 ms past expiry, then 61
            // frames let the expiry be handled. Afterwards carID is 0, the car is respawned as
            // Car_0, the item swaps child 3 for child 2, and the save file holds carID 0.
            Data.CarLimitTimeList[3] = DateTime.Now.AddSeconds(2).ToString();
            Boot();
            Assert.Equal("Car_3(Clone)", GameCol.Car.name);
            Click(Find<YLZJ_MainPanelCol>().btnSkin);
            Engine.Step();
            var item = Find<YLZJ_CarPanelCol>().CarGrids.GetChild(3);
            Assert.True(Showing(item.GetChild(3).gameObject));
            Thread.Sleep(DateTime.Parse(Data.CarLimitTimeList[3]) - DateTime.Now + TimeSpan.FromMilliseconds(100));
            Engine.Step(61);
            Assert.Equal(0, Data.carID);
            Assert.Equal("Car_0(Clone)", GameCol.Car.name);
            Assert.False(Showing(item.GetChild(3).gameObject));
            Assert.True(Showing(item.GetChild(2).gameObject));
            Assert.Contains("\"carID\":0", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "YLZJ_GameData.json")));
        }

        [Fact]
        public void With_no_ad_fill_rewards_toast_and_give_nothing()
        {
            // With adFill false, the level 2 boost offer is hidden and revive only toasts, leaving
            // play stopped. The fail panel's next button also keeps currentLv at 2.
            java.adFill = false;
            Data.currentLv = 2;
            Play();
            Assert.False(Showing(Hud.imgJiaSu));
            Player.GameFail();
            Click(Hud.RevivePanel.GetComponent<YLZJ_RevivePanel>().btnRevive);
            Engine.Step(10);
            Assert.Equal("showToast(暂无视频广告，请稍后再试)", java.calls.Last());
            Assert.True(Showing(Hud.RevivePanel));
            Assert.False(GameCol.IsPlaying);
            Engine.Step(120);
            Click(Hud.RevivePanel.GetComponent<YLZJ_RevivePanel>().btnClose);
            Click(Hud.FailPanel.GetComponent<YLZJ_FailPanel>().btnNext);
            Engine.Step(10);
            Assert.Equal(2, Data.currentLv);
            Assert.True(Showing(Hud.FailPanel));
        }

        [Fact]
        public void A_failed_login_shows_its_toast()
        {
            // With loginFails set, Boot toasts LoginFailed and leaves the user manager's token and
            // userName null.
            java.loginFails = true;
            Boot();
            Assert.Contains("showToast(LoginFailed)", java.calls);
            Assert.Null(AndroidInvoke.WelvaBex.userManger.token);
            Assert.Null(AndroidInvoke.WelvaBex.userManger.userName);
        }

        [Fact]
        public void Trial_offer_falls_from_cars_to_packs_to_players_not_on_trial()
        {
            // ChackSkin looks through cars, then packs, then players, skipping owned items and
            // live trials. With cars 0 to 5 and pack 1 owned, it offers pack 2. With every pack
            // owned and player 1 on trial, it offers player 2. Once players 2 to 5 are owned as
            // well, it offers nothing.
            Boot();
            var trial = Find<YLZJ_ShiYongSkinPanelCol>();
            for (int i = 0; i < 6; i++) Data.CarSkinList[i] = true;
            Data.PackSkinList[1] = true;
            Assert.True(trial.ChackSkin());
            Assert.Equal((SkinType.pack, 2), (trial.skinType, trial.index));
            Assert.True(trial.PackShow.activeSelf);
            for (int i = 0; i < 6; i++) Data.PackSkinList[i] = true;
            Data.PlayerLimitTimeList[1] = DateTime.Now.AddHours(1).ToString();
            Assert.True(trial.ChackSkin());
            Assert.Equal((SkinType.player, 2), (trial.skinType, trial.index));
            Assert.True(trial.RawImgPlayer.activeSelf);
            for (int i = 2; i < 6; i++) Data.PlayerSkinList[i] = true;
            Assert.False(trial.ChackSkin());
        }
    }
}
