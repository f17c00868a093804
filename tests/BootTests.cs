using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BootTests : World
    {
        [Fact]
        public async Task Boot_counts_to_100_clears_the_red_packet_and_opens_the_game()
        {
            // The flag is saved as true first, so the test shows that boot clears it and writes it
            // back.
            Data.isOpenRedPacket = true;
            YLZJ_DataManager.Instance.SaveByJson();
            SceneManager.LoadScene(Game.BootScene);
            Engine.Step(2);
            var loader = Find<YLZJ_GameLoder>();
            var text = GameObject.Find("txtLoad").GetComponent<Text>();
            var slider = GameObject.Find("Slider").GetComponent<Slider>();
            Assert.Equal("加载中。。。0%", text.text);
            var seen = new System.Collections.Generic.List<float>();
            // The frame loop runs on a worker task, so a stalled load fails after 20 seconds
            // instead of hanging the run. It stops once the slider is gone.
            var loading = Task.Run(() => { while (GameObject.Find("Slider")) { seen.Add(slider.value); Engine.Step(); } });
            Assert.True(loading == await Task.WhenAny(loading, Task.Delay(20000)), "the frame loop froze while loading");
            Assert.Equal(0, seen.First(), 2);
            Assert.Equal(1, seen.Last(), 2);
            // The slider must never move backwards between frames.
            Assert.Equal(seen.OrderBy(v => v), seen);
            Assert.Equal("加载中。。。100%", text.text);
            Assert.False(YLZJ_GameLoder.isOpenRedPacket);
            Assert.Contains("\"isOpenRedPacket\":false", File.ReadAllText(Path.Combine(Application.persistentDataPath, "YLZJ_GameData.json")));
            // The game controller appears one frame after the loading screen goes.
            Engine.Step();
            Assert.NotNull(Find<YLZJ_GameCol>());
            Input.PressKey(KeyCode.Escape);
            Engine.Step();
            Assert.True(Engine.quit);
            // The loader object survives the scene change.
            Assert.True(loader);
        }

        [Fact]
        public void Saved_game_is_written_as_json_and_read_on_the_next_start()
        {
            // Fresh-save defaults: level 1, shake on, only car 0 owned, and a fixed past time in
            // the limit lists.
            Assert.Equal(1, Data.currentLv);
            Assert.True(Data.isShake);
            Assert.Equal(new[] { true, false, false, false, false, false }, Data.CarSkinList);
            Assert.Equal("2000/1/1 10:10:10", Data.PlayerLimitTimeList[5]);
            Data.currentLv = 7;
            Data.coinsCount = 420;
            Data.isShake = false;
            Data.PackSkinList[3] = true;
            Data.CarLimitTimeList[2] = "2030/5/6 07:08:09";
            YLZJ_DataManager.Instance.SaveByJson();
            // Clearing the singleton's private static field makes the reads below go through a new
            // manager built from the JSON file.
            typeof(Singleton<YLZJ_DataManager>).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Assert.Equal(7, Data.currentLv);
            Assert.Equal(420, Data.coinsCount);
            Assert.False(Data.isShake);
            Assert.True(Data.PackSkinList[3]);
            Assert.Equal(6, Data.PackSkinList.Count);
            Assert.Equal("2030/5/6 07:08:09", Data.CarLimitTimeList[2]);
        }

        [Fact]
        public void Resource_loaders_return_the_asset_at_their_path_and_a_missing_config_logs()
        {
            var res = YLZJ_ResManager.Instance;
            Assert.Same(Resources.Load<GameObject>("Player/Player_2"), res.LoadPlayer(2));
            Assert.Same(Resources.Load<GameObject>("Car/Car_3"), res.LoadCarSkin(3));
            Assert.Same(Resources.Load<GameObject>("Pack/Pack_4"), res.LoadPackSkin(4));
            Assert.Same(Resources.Load<GameObject>("PlayerSkin/PlayerSkin_5"), res.LoadPlayerSkin(5));
            Assert.Same(Resources.Load<GameObject>("Enemy/Enemy"), res.LoadeGameObjectPrefabs("Enemy/Enemy"));
            Assert.Same(Resources.Load<GameObject>("UI/CarItem"), res.LoadSkinUIItem("CarItem"));
            Assert.Same(Resources.Load<Sprite>("UI/skin_Choose"), res.LoadImg("skin_Choose"));
            Assert.Same(Resources.Load<Sprite>("UI/skin_NoChoose"), res.LoadSprits("skin_NoChoose"));
            Assert.Equal("pack_1", res.LoadPackSprits()[1].name);
            Assert.Equal(6, res.LoadCarSprits().Length);
            Assert.Equal("player_5", res.LoadPlayerSprits()[5].name);
            // No asset exists under these names, so both loaders give null.
            Assert.Null(res.LoadSkin("PlayerSkin_0"));
            Assert.Null(res.LoadeMaterial("LXMat"));
            Engine.AddAsset("Config/lv", new TextAsset("{\"lv\":1}"));
            Assert.Equal("{\"lv\":1}", System.Text.Encoding.UTF8.GetString(res.LoadDataConfig("Config/lv")));
            // A missing config gives null and logs both messages checked below.
            Assert.Null(res.LoadDataConfig("Config/none"));
            Assert.Contains("Cannot find data config, path: Config/none", log.ToString());
            Assert.Contains("Cannot find data in path: Config/none", log.ToString());
        }
    }
}
