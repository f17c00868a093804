using AndroidInvoke;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AndroidTests : World
    {
        [Fact]
        public void Ad_calls_reach_the_java_activity_by_their_exact_names()
        {
            // Before Boot no manager exists, so calls are dropped, IsAdReady gives false and a
            // "manager is null" line is logged.
            WelvaBex.ShowToast("early");
            Assert.False(WelvaBex.IsAdReady());
            Assert.Contains("WelvaBex __ShowToast manager is null", log.ToString());
            Boot();
            // Boot itself calls the activity; clearing here leaves only the calls below in the
            // expected list.
            java.calls.Clear();
            string answer = null;
            WelvaBex.OpenAd(s => answer = s);
            WelvaBex.OpenAdBanner();
            WelvaBex.OpenAdNativeBanner();
            WelvaBex.CloseAdBanner();
            WelvaBex.OpenAdInters();
            WelvaBex.OpenAdNativeInters();
            WelvaBex.OpenAdSplash();
            WelvaBex.OpenAdExpress(1, 2, 3, 4);
            WelvaBex.OpenAdExpressV2(5, 6, 7, 8);
            WelvaBex.ClostExpressAd();
            WelvaBex.ShowToast("hi");
            WelvaBex.Shock(10, 20);
            Assert.True(WelvaBex.IsAdReady());
            WelvaBex.JumpLeisureSubject();
            WelvaBex.ShowPrivacyPolicy();
            WelvaBex.ShowUserAgreement();
            Assert.Equal("success", answer);
            // Order and names must match the activity exactly; Shock(10, 20) arrives as shock(20,
            // 10), and the native banner always carries 100.
            Assert.Equal(new[] {
                "ShowRewardVideoAd(com.galvera.unityplayer.listen.RewardListener)", "ShowBannerAd()", "ShowNativeBannerAd(100)",
                "closeBannerAd()", "ShowInterstitialAd()", "ShowNativeInterstitialAd()", "ShowSplashAd()", "ShowNativeAd(1, 2, 3, 4)",
                "ShowNativeAdV2(5, 6, 7, 8)", "closeNativeAd()", "showToast(hi)", "shock(20, 10)", "isReady()",
                "jumpLeisureSubject()", "showPrivacyPolicy()", "showUserAgreement()" }, java.calls);
            // A new callback is called with the same "success" answer, not the one stored earlier.
            Find<AndroidManager>().InvokeAndroidCallBack(s => answer = "again " + s);
            Assert.Equal("again success", answer);
        }

        [Fact]
        public void Login_fills_the_user_manager_from_the_json()
        {
            Boot();
            var user = WelvaBex.userManger;
            Assert.Equal("guest-token", user.token);
            Assert.Equal("guest", user.ssoid);
            Assert.Equal(1, user.channel);
            Assert.Equal("guest-ad", user.adId);
            Assert.Equal("Guest", user.userName);
            Assert.Equal("guest@localhost", user.email);
            Assert.Contains("登录成功", log.ToString());
        }

        [Fact]
        public void Messages_from_java_are_logged()
        {
            Boot();
            var manager = GameObject.Find("AndroidManaager");
            // SendMessage finds the handler by method name on this object, whose name must match
            // as it stands.
            manager.SendMessage("AndroidToUnity");
            manager.SendMessage("AndroidToUnityParameter", "paid=0");
            Assert.Contains("Invoke AndroidToUnity\n", log.ToString().Replace("\r", ""));
            Assert.Contains("Invoke AndroidToUnityParameter:paid=0", log.ToString());
        }
    }
}
