// Stand-in for the game's Java side: the Android activity that AndroidManager reaches through
// com.unity3d.player.UnityPlayer.currentActivity, with the ad and sign-in SDK behind it. It shows
// no ads and signs in a stand-in guest account; every call is logged with its arguments.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>
        /// In this stub, currentActivity is a new object created here on first use of the class. In
        /// Unity's Android player, UnityPlayer.currentActivity is the running activity, set by the
        /// engine.
        /// </summary>
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        /// <summary>False: no ad to show (reward "fail", isReady false).</summary>
        public bool adFill = true;
        /// <summary>True: the sign-in calls answer onFailed.</summary>
        public bool loginFails;
        public readonly List<string> calls = new List<string>();

        void Log(string method, params object[] args)
        {
            var call = method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaProxy p ? p.javaInterface : a)) + ")";
            calls.Add(call);
            Debug.Log("Java: " + call);
        }

        public void ShowRewardVideoAd(AndroidJavaProxy listener)
        {
            Log("ShowRewardVideoAd", listener);
            listener.Invoke("CallBack", new object[] { adFill ? "success" : "fail" });
        }

        public bool isReady()
        {
            Log("isReady");
            return adFill;
        }

        void Answer(string method, AndroidJavaProxy listener, int action, string json)
        {
            Log(method, listener);
            if (loginFails) listener.Invoke("onFailed", new object[] { action, "{\"code\":-1}", -1 });
            else listener.Invoke("onSuccess", new object[] { action, json });
        }

        public void doLogin(AndroidJavaProxy listener) => Answer("doLogin", listener, 1, "{\"code\":0,\"data\":\"guest\"}");
        public void doGetTokenAndSsoid(AndroidJavaProxy listener) =>
            Answer("doGetTokenAndSsoid", listener, 2, "{\"token\":\"guest-token\",\"ssoid\":\"guest\",\"channel\":1,\"adId\":\"guest-ad\"}");
        public void doGetUserInfo(AndroidJavaProxy listener) =>
            Answer("doGetUserInfo", listener, 3, "{\"ssoid\":\"guest\",\"userName\":\"Guest\",\"email\":\"guest@localhost\",\"mobile\":\"\",\"channel\":1,\"adId\":\"guest-ad\"}");
        public void doExit(AndroidJavaProxy listener) => Answer("doExit", listener, 4, "{\"code\":0}");

        public void ShowBannerAd() => Log("ShowBannerAd");
        public void ShowNativeBannerAd(int percentHeight) => Log("ShowNativeBannerAd", percentHeight);
        public void closeBannerAd() => Log("closeBannerAd");
        public void ShowInterstitialAd() => Log("ShowInterstitialAd");
        public void ShowNativeInterstitialAd() => Log("ShowNativeInterstitialAd");
        public void ShowSplashAd() => Log("ShowSplashAd");
        public void ShowNativeAd(int percentTop, int percentLeft, int percentWidth, int percentHeight) => Log("ShowNativeAd", percentTop, percentLeft, percentWidth, percentHeight);
        public void ShowNativeAdV2(int percentTop, int percentLeft, int percentWidth, int percentHeight) => Log("ShowNativeAdV2", percentTop, percentLeft, percentWidth, percentHeight);
        public void closeNativeAd() => Log("closeNativeAd");
        public void showToast(string msg) => Log("showToast", msg);
        public void shock(int size, int time) => Log("shock", size, time);
        public void jumpLeisureSubject() => Log("jumpLeisureSubject");
        public void showPrivacyPolicy() => Log("showPrivacyPolicy");
        public void showUserAgreement() => Log("showUserAgreement");
    }
}
