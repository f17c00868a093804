using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PanelTests : World
    {
        /// <summary>With the level swept, the player walks back into the cart.</summary>
        void Pass()
        {
            // A full score meets the cart's progress requirement; 20 frames of dragging down reach
            // the cart from the start.
            GameCol.CurrentScore = GameCol.CurrentLvAllScore;
            Drag(new Vector2(0, -200), 20);
            Assert.True(Showing(Hud.PassPanel));
        }

        /// <summary>Caught by the guard, then the revive panel is declined.</summary>
        void Fail()
        {
            Player.BeZhua();
            Player.GameFail();
            Engine.Step(121);
            Click(Hud.RevivePanel.GetComponent<YLZJ_RevivePanel>().btnNoRevive);
            Engine.Step();
            Assert.True(Showing(Hud.FailPanel));
        }

        [Fact]
        public void Pass_panel_saves_the_level_fills_the_meter_shows_stars_and_banks_the_score()
        {
            // Level 2, meter 50 and 10 coins make the results exact: the meter reads 62% after one
            // pass, so a pass adds 12 here, and coins end at 10 + score.
            Data.currentLv = 2;
            Data.currentSld = 50;
            Data.coinsCount = 10;
            Play();
            Pass();
            var pass = Hud.PassPanel.GetComponent<YLZJ_PassPanel>();
            // The next level is saved as soon as the panel shows, before any button is pressed.
            Assert.Equal(3, YLZJ_DataManager.Instance.data.currentLv);
            Assert.True(Showing(pass.star2) && Showing(pass.star3));
            Assert.Equal("+" + GameCol.CurrentScore, pass.txtAddCoin.text);
            // 30 frames let the meter finish filling.
            Engine.Step(30);
            Assert.Equal("62%", pass.txtSld.text);
            Assert.Equal(0.62f, pass.imgSld.fillAmount, 3);
            // The triple button shows at once, but next level stays hidden; hence the 120 extra
            // frames before it is clicked.
            Assert.True(Showing(pass.btnSanBei.gameObject));
            Assert.False(Showing(pass.btnNextLv.gameObject));
            Engine.Step(120);
            int score = GameCol.CurrentScore;
            Click(pass.btnNextLv);
            Engine.Step(2);
            // Next level banks the score once, and the file holds the new total.
            Assert.Equal(10 + score, Data.coinsCount);
            Assert.Contains("\"coinsCount\":" + Data.coinsCount, System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "YLZJ_GameData.json")));
            Assert.Equal("Lv_3(Clone)", GameCol.CurrentLVObj.name);

            // On the second pass the trial panel opens after 30 frames.
            Pass();
            Engine.Step(30);
            Assert.True(Showing(pass.ShiYongPanel));
            int second = GameCol.CurrentScore;
            Click(pass.btnSanBei);
            Engine.Step(10);
            // Tripling by ad adds three times the second score and closes the panel.
            Assert.Equal(10 + score + 3 * second, Data.coinsCount);
            Assert.False(Showing(pass.gameObject));

            Pass();
            Engine.Step(150);
            // Going back also banks the single score before the main screen returns.
            int third = Data.coinsCount + GameCol.CurrentScore;
            Click(pass.btnBack);
            Engine.Step(2);
            Assert.Equal(third, Data.coinsCount);
            Assert.True(Showing(Find<YLZJ_MainPanelCol>().gameObject));
        }

        /// <summary>The level is passed with the meter at 95, which fills it and opens the unlock panel.</summary>
        YLZJ_PassUnlcokPanelCol Unlock()
        {
            // 95 + 12 reaches 100, so the meter fills, resets to 0 and the unlock panel opens.
            Data.currentSld = 95;
            Pass();
            Engine.Step(30);
            var unlock = Find<YLZJ_PassUnlcokPanelCol>();
            Assert.True(Showing(unlock.gameObject));
            Assert.Equal(0, Data.currentSld);
            // Close is hidden at first; callers wait 120 frames before using it.
            Assert.False(Showing(unlock.btnClose.gameObject));
            return unlock;
        }

        [Fact]
        public void Unlock_panel_resets_the_meter_and_gives_the_first_locked_pack_or_coins_by_ad()
        {
            Play();
            var unlock = Unlock();
            // Only pack 0 is owned by default, so pack 1 is offered.
            Assert.True(Showing(unlock.ImgPack));
            Click(unlock.btnVideoGet);
            Engine.Step(10);
            Assert.True(Data.PackSkinList[1]);
            Assert.False(Showing(unlock.gameObject));
            var pass = Hud.PassPanel.GetComponent<YLZJ_PassPanel>();
            Engine.Step(120);
            Assert.Equal("0%", pass.txtSld.text);
            Click(pass.btnNextLv);

            // With all six packs owned there is no pack to give, so the ad pays 300 coins instead.
            for (int i = 0; i < 6; i++) Data.PackSkinList[i] = true;
            Engine.Step(2);
            // The same panel object is reused, so the earlier reference still points at it.
            Unlock();
            Assert.True(Showing(unlock.ImgCoin) && !Showing(unlock.ImgPack));
            int coins = Data.coinsCount;
            Click(unlock.btnVideoGet);
            Engine.Step(10);
            Assert.Equal(coins + 300, Data.coinsCount);
            Engine.Step(120);
            Click(pass.btnNextLv);

            Engine.Step(2);
            Unlock();
            coins = Data.coinsCount;
            Engine.Step(120);
            // Closing without the ad gives no coins.
            Click(unlock.btnClose);
            Assert.False(Showing(unlock.gameObject));
            Assert.Equal(coins, Data.coinsCount);
        }

        [Fact]
        public void Trial_panel_offers_the_first_unowned_car_and_equips_it_for_an_hour_by_ad()
        {
            Play();
            Pass();
            Engine.Step(30);
            var trial = Find<YLZJ_ShiYongSkinPanelCol>();
            Assert.True(Showing(trial.gameObject));
            // Only car 0 is owned on a fresh save, so car 1 is the first unowned car.
            Assert.Equal(SkinType.car, trial.skinType);
            Assert.Equal(1, trial.index);
            Assert.True(Showing(trial.RawImgCar));
            Assert.Equal("Car_1(Clone)", trial.CarShow.transform.GetChild(2).GetChild(0).name);
            Click(trial.btnShiYong);
            Engine.Step(10);
            Assert.Equal(1, Data.carID);
            var left = DateTime.Parse(Data.CarLimitTimeList[1]) - DateTime.Now;
            // The trial runs one hour from now; a minute of slack covers the frames run since.
            Assert.InRange(left.TotalMinutes, 59, 60);
            Assert.False(Showing(trial.gameObject));
            Assert.Contains("\"carID\":1", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "YLZJ_GameData.json")));
        }

        [Fact]
        public void Fail_panel_places_the_express_ad_retries_and_skips_by_ad()
        {
            Data.currentLv = 2;
            Play();
            MeetGuard();
            // The frame caps end the test if the catch or the panel never comes.
            Assert.True(Engine.RunUntil(() => !GameCol.IsPlaying, 600));
            Assert.True(Engine.RunUntil(() => Showing(Hud.FailPanel), 700));
            var fail = Hud.FailPanel.GetComponent<YLZJ_FailPanel>();
            // The express ad is placed at this fixed rect, and the banner is closed last.
            Assert.Contains("ShowNativeAd(677, 500, 833, 266)", java.calls);
            Assert.Equal("closeBannerAd()", java.calls.Last());
            // The fail sound plays exactly once.
            Assert.Equal(1, Played(12));
            Click(fail.btnAgain);
            Engine.Step(2);
            Assert.Equal("Lv_2(Clone)", GameCol.CurrentLVObj.name);
            Assert.True(GameCol.IsPlaying && !Showing(Hud.RevivePanel));
            // After a retry the native ad is closed and the native banner reopens right after.
            Assert.Equal("ShowNativeBannerAd(100)", java.calls.SkipWhile(c => c != "closeNativeAd()").Skip(1).First());

            Fail();
            // Skipping by ad moves on to level 3 and loads it.
            Click(fail.btnNext);
            Engine.Step(10);
            Assert.Equal(3, Data.currentLv);
            Assert.Equal("Lv_3(Clone)", GameCol.CurrentLVObj.name);
            Assert.False(Showing(fail.gameObject));
        }

        [Fact]
        public void Revive_panel_counts_down_to_fail_and_revives_by_ad()
        {
            Play();
            Player.GameFail();
            var revive = Hud.RevivePanel.GetComponent<YLZJ_RevivePanel>();
            // The countdown runs on unscaled time. At 60 frames a second with timeScale 0, 61
            // frames show 9, 601 still leave the panel up, and 661 close it into the fail panel.
            Assert.Equal("10", revive.txtJiShi.text);
            Time.timeScale = 0;
            Engine.Step(61);
            Assert.Equal("9", revive.txtJiShi.text);
            Engine.Step(540);
            Assert.True(Showing(revive.gameObject));
            Engine.Step(60);
            Assert.False(Showing(revive.gameObject));
            Assert.True(Showing(Hud.FailPanel));
            Time.timeScale = 1;

            GameCol.NextLv();
            Engine.Step(2);
            Player.GameFail();
            // Revive removes every guard and leaves a "yan" object where the first guard stood.
            var guard = GameCol.Enemys[0].transform.position;
            Click(revive.btnRevive);
            Engine.Step(10);
            Assert.False(Showing(revive.gameObject));
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<YLZJ_EnemyCol>());
            Assert.Equal(guard, GameCol.CarPos.Find("yan(Clone)").position);
            Assert.True(GameCol.IsPlaying && Player._etcJoystick.activated && Showing(Hud.gameObject));
            // Gameplay music, clip 1, resumes.
            Assert.Equal(AudioManager.Instance.clips[1], AudioManager.Instance.musicSource.clip);
            Drag(new Vector2(0, 200), 10);
            // Control returns: 10 frames of forward drag move the player past z 2.
            Assert.True(GameCol.player.transform.position.z > 2);
        }

        [Fact]
        public void Pause_stops_time_and_continues_goes_back_or_replays()
        {
            Play();
            var pause = Hud.PausePanel.GetComponent<YLZJ_PausePanel>();
            Click(Hud.btnPause);
            Engine.Step();
            // Pausing stops time and shows an interstitial ad.
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("ShowInterstitialAd()", java.calls.Last());
            var z = GameCol.Enemys[0].transform.position.z;
            Engine.Step(30);
            // Guards stay still while time is stopped.
            Assert.Equal(z, GameCol.Enemys[0].transform.position.z);
            Click(pause.btnContinue);
            // Continue restores time without needing a frame.
            Assert.Equal(1, Time.timeScale);
            Assert.False(Showing(pause.gameObject));

            Click(Hud.btnPause);
            Engine.Step();
            var level = GameCol.CurrentLVObj;
            Click(pause.btnRePlay);
            Engine.Step(2);
            Assert.Equal(1, Time.timeScale);
            // Replay destroys the old level object, so it compares as false.
            Assert.False(level);
            Assert.True(Showing(Hud.gameObject));

            Click(Hud.btnPause);
            Engine.Step();
            Click(pause.btnBack);
            Engine.Step(2);
            Assert.True(Showing(Find<YLZJ_MainPanelCol>().gameObject));
            Assert.False(Showing(Hud.gameObject));
            Assert.False(GameCol.IsPlaying);
            Click(Find<YLZJ_MainPanelCol>().btnStart);
            // Start from the main screen resumes play at once.
            Assert.True(GameCol.IsPlaying);
        }

        [Fact]
        public void Settings_toggle_sound_music_and_vibration()
        {
            Boot();
            var main = Find<YLZJ_MainPanelCol>();
            Click(main.btnSet);
            var set = Find<YLZJ_SetPanelCol>();
            Engine.Step();
            // Child 0 of each button is its on icon and child 1 its off icon.
            Assert.True(Showing(set.btnYinLiang.transform.GetChild(0).gameObject));
            Assert.True(Showing(set.btnYinYue.transform.GetChild(0).gameObject));
            Assert.True(Showing(set.btnShake.transform.GetChild(0).gameObject));
            Click(set.btnYinLiang);
            Click(set.btnYinYue);
            Click(set.btnShake);
            // Muting sound saves 0 to PlayerPrefs, and both sources drop to 0.
            Assert.Equal(0, PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs));
            Assert.Equal(0, AudioManager.Instance.soundSource.volume);
            Assert.Equal(0, AudioManager.Instance.musicSource.volume);
            Assert.False(Data.isShake);
            Assert.True(Showing(set.btnYinLiang.transform.GetChild(1).gameObject));
            Click(set.btnClose);
            Click(main.btnSet);
            // Reopening the panel keeps the toggled state.
            Assert.True(Showing(set.btnYinYue.transform.GetChild(1).gameObject));
            Assert.True(Showing(set.btnShake.transform.GetChild(1).gameObject));
            Click(set.btnYinYue);
            Assert.Equal(1, AudioManager.Instance.musicSource.volume);
            // Vibration is kept in the JSON save.
            Assert.Contains("\"isShake\":false", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "YLZJ_GameData.json")));
        }

        [Fact]
        public void Skin_shop_shows_chooses_and_buys_car_player_and_pack_skins()
        {
            Data.coinsCount = 1500;
            // Car 2 owned and player 3 on a one-hour trial set up the owned, locked and timed
            // cases.
            Data.CarSkinList[2] = true;
            Data.PlayerLimitTimeList[3] = DateTime.Now.AddHours(1).ToString();
            Boot();
            var main = Find<YLZJ_MainPanelCol>();
            Click(main.btnSkin);
            Engine.Step();
            var shop = Find<YLZJ_AllSkinPanelCol>();
            Assert.Equal("1500", shop.txtCoin.text);
            var cars = shop.CarPanel.GetComponent<YLZJ_CarPanelCol>();
            var items = cars.CarGrids.Cast<Transform>().ToArray();
            Assert.Equal(6, items.Length);
            Assert.Equal("skin_Choose", items[0].GetComponent<Image>().sprite.name);
            // Child 2 of an item is its lock: shown for car 1, hidden for owned car 2.
            Assert.True(Showing(items[1].GetChild(2).gameObject));
            Assert.False(Showing(items[2].GetChild(2).gameObject));
            Click(items[1].GetComponent<Button>());
            // A locked item only shows a toast.
            Assert.Equal("showToast(暂未解锁)", java.calls.Last());
            Click(items[2].GetComponent<Button>());
            Engine.Step();
            Assert.Equal(2, Data.carID);
            Assert.Equal("Car_2(Clone)", GameCol.Car.name);
            Assert.Equal("Car_2(Clone)", cars.CarPos.GetChild(0).name);
            Assert.Equal("skin_Choose", items[2].GetComponent<Image>().sprite.name);
            Click(cars.btnBuyCar);
            Engine.Step();
            // A car costs 1000: 1500 leaves 500, shown on both coin labels.
            Assert.Equal(500, Data.coinsCount);
            Assert.Equal("500", main.txtCoin.text);
            Assert.Equal("500", shop.txtCoin.text);
            Assert.Equal(3, Data.CarSkinList.Count(owned => owned));
            // The bought car is an unowned one, so three cars are owned and the new one is
            // equipped.
            Assert.True(Data.CarSkinList[Data.carID] && Data.carID != 2);
            Click(cars.btnBuyCar);
            // 500 coins are too few for a second car.
            Assert.Equal("showToast(金币不足)", java.calls.Last());
            Click(cars.btnBuyCarVideo);
            Engine.Step(10);
            Assert.Equal(4, Data.CarSkinList.Count(owned => owned));

            Click(shop.btnPlayer);
            Engine.Step();
            var players = shop.PlayerPanel.GetComponent<YLZJ_PlayerPanelCol>();
            var trial = players.PlayerSkinGrids.GetChild(3);
            Assert.True(Showing(trial.GetChild(2).gameObject));
            // The trial label counts down from one hour, so it reads 00:59:5x a few frames in.
            Assert.StartsWith("00:59:5", trial.GetChild(2).GetChild(1).GetComponent<Text>().text);
            Click(trial.GetComponent<Button>());
            Engine.Step();
            Assert.Equal(3, Data.playerID);
            Assert.Equal("Player_3(Clone)", GameCol.player.name);
            Assert.Equal("PlayerSkin_3(Clone)", players.PlayerSkinPos.GetChild(0).name);

            Click(shop.btnPack);
            Engine.Step();
            var packs = shop.PackPanel.GetComponent<YLZJ_PackPanelCol>();
            Assert.True(Showing(packs.PackShow) && !Showing(packs.CarShow));
            Assert.Equal(6, packs.PackGrids.childCount);
            Assert.Equal("pack_4", packs.PackGrids.GetChild(4).GetChild(0).GetComponent<Image>().sprite.name);
            Click(packs.btnBuyPack);
            Assert.Equal("showToast(金币不足)", java.calls.Last());
            Data.coinsCount = 2000;
            Click(packs.btnBuyPack);
            Engine.Step();
            // A pack costs 2000: 500 is refused, and 2000 leaves 0.
            Assert.Equal(0, Data.coinsCount);
            Assert.NotEqual(0, Data.packID);
            Assert.Equal("Pack_" + Data.packID + "(Clone)", Player.packPos.GetChild(0).name);
            Assert.Equal("Pack_" + Data.packID + "(Clone)", packs.PackPos.GetChild(0).name);
            Click(packs.PackGrids.GetChild(0).GetComponent<Button>());
            Engine.Step();
            // Pack 0 is owned, so picking it equips it again on the player and in the preview.
            Assert.Equal(0, Data.packID);
            Assert.Equal("Pack_0(Clone)", Player.packPos.GetChild(0).name);
            Click(shop.btnClose);
            Assert.False(Showing(shop.gameObject));
        }

        [Fact]
        public void Sounds_and_music_play_by_index_at_the_stored_volumes()
        {
            Boot();
            // Volumes default to 1 when nothing is stored.
            Assert.Equal(1, PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs));
            Assert.Equal(1, PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs));
            AudioManager.Instance.PlaySound(4);
            AudioManager.Instance.PlaySound(5, 0.5f);
            AudioManager.Instance.PlayMusic(2, true);
            // Each one-shot is recorded with its volume; with no volume given it is 1.
            Assert.Equal(new[] { (AudioManager.Instance.clips[4], 1f), (AudioManager.Instance.clips[5], 0.5f) }, Sounds.oneShots);
            var music = AudioManager.Instance.musicSource;
            Assert.True(music.isPlaying && music.loop && music.clip == AudioManager.Instance.clips[2]);
            PlayerPrefs.SetFloat(AudioManager.Instance.musicVolumePrefs, 0);
            UnityEngine.SceneManagement.SceneManager.LoadScene(Example.Game.GameScene);
            Engine.Step(2);
            // Volumes are read from PlayerPrefs when the scene loads.
            Assert.Equal(0, AudioManager.Instance.musicSource.volume);
            Assert.Equal(1, AudioManager.Instance.soundSource.volume);
            var sfx = new GameObject("Sfx");
            // The object is created inactive so adding the component does not play a sound; each
            // activation then plays once, giving 2.
            sfx.SetActive(false);
            sfx.AddComponent<PlaySound>().index = 7;
            sfx.SetActive(true);
            sfx.SetActive(false);
            sfx.SetActive(true);
            Assert.Equal(2, Played(7));
        }
    }
}
