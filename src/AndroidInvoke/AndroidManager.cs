/*
 * Bridges Unity code to methods on the Android activity hosting the player, calling them by string
 * name through AndroidJavaObject. Start must run first: it keeps the object across scenes, renames
 * it, fetches the activity into AUM, registers itself as WelvaBex.manager and then starts login.
 * Each public method hands off to a private double-underscore twin, which makes the Java call or,
 * while AUM is null, logs and does nothing. Reward-ad and user-center requests wrap C# delegates
 * in AndroidJavaProxy objects so Java can call back with results.
 */
using UnityEngine;
using System;

namespace AndroidInvoke
{
    /// <summary>
    /// 安卓字段生命挂载
    /// </summary>
    public class AndroidManager : MonoBehaviour
    {
        //关键实例，用于调用Java方法
        private AndroidJavaObject AUM;

        /// <summary>
        /// 提供给安卓回调调用
        /// </summary>
        public void AndroidToUnity()
        {
            // Android code that addresses this object by GameObject name finds it only under the
            // name Start assigns; the work here is a single log line.
            __AndroidToUnity();
        }

        /// <summary>
        /// 提供给安卓回调调用
        /// </summary>
        public void AndroidToUnityParameter(string str)
        {
            // The string from Android is logged as-is; a null argument concatenates as an empty
            // string.
            __AndroidToUnityParameter(str);
        }

        /// <summary>
        /// Makes the same Java reward-video call as OpenAd; the two differ only in which listener
        /// class the adapter wraps.
        /// </summary>
        public void InvokeAndroidCallBack(Action<string> action)
        {
            __InvokeAndroidCallBack(action);
        }

        /// <summary>
        /// Unity调用安卓观看视频接口
        /// </summary>
        /// <param name="action">将参数封装成一个事件action通过回调方法返回，参数要写出String类型</param>
        public void OpenAd(Action<string> action)
        {
            // Returns before any result exists; the action runs later, when Java calls back with a
            // string, or never if AUM is null.
            __OpenAd(action);
        }

        public void OpenAdBanner()
        {
            __OpenAdBanner();
        }

        /// <summary>
        /// percentHeight goes to Java unchanged with no range check. WelvaBex defaults it to 100.
        /// </summary>
        public void OpenAdNativeBanner(int percentHeight)
        {
            __OpenAdNativeBanner(percentHeight);
        }

        public void CloseAdBanner()
        {
            // Java method names here are case-sensitive strings, so closeBannerAd's lower-case
            // start must stay as written.
            __CloseAdBanner();
        }
        
        public void OpenAdInters()
        {
            // No callback is passed, so Unity gets no notice from this call when the interstitial
            // ends.
            __OpenAdInters();
        }

        public void OpenAdNativeInters()
        {
            __OpenAdNativeInters();
        }

        

        public void OpenAdSplash()
        {
            __OpenAdSplash();
        }

        public void OpenAdExpress(int percentTop, int percentLeft, int percentWidth, int percentHeight)
        {
            // The four ints reach Java in top, left, width, height order with no range check; for
            // example (10, 0, 100, 30) arrives at ShowNativeAd as exactly those numbers.
            __OpenAdExpress(percentTop, percentLeft, percentWidth, percentHeight);
        }

        public void OpenAdExpressV2(int percentTop, int percentLeft, int percentWidth, int percentHeight)
        {
            __OpenAdExpressV2(percentTop, percentLeft, percentWidth, percentHeight);
        }

        public void ClostExpressAd()
        {
            // WelvaBex calls this method by its current spelling, so a rename has to change both
            // classes.
            __ClostExpressAd();
        }

        public void ShowToast(string msg)
        {
            __ShowToast(msg);
        }

        public void Shock(int time, int size)
        {
            // Parameters arrive as time, size; the private twin hands them to Java in the other
            // order.
            __Shock(time, size);
        }
        
        public bool IsAdReady()
        {
            // A false result can mean either that Java reports no ad ready or that AUM is still
            // null before Start.
            return __IsAdReady();
        }

        public void DoLogin(Action<int, string> success, Action<int, string, int> failure)
        {
            // success gets (action, json) and failure gets (action, json, code), exactly as Java
            // passes them to the proxy from CreateLoginAdapter.
            __DoLogin(success, failure);
        }

        public void DoGetTokenAndSsoid(Action<int, string> success, Action<int, string, int> failure)
        {
            // Same callback shapes as DoLogin; only the Java method name differs, as with
            // DoGetUserInfo and DoExit.
            __DoGetTokenAndSsoid(success, failure);
        }

        public void DoGetUserInfo(Action<int, string> success, Action<int, string, int> failure)
        {
            __DoGetUserInfo(success, failure);
        }

        public void DoExit(Action<int, string> success, Action<int, string, int> failure)
        {
            __DoExit(success, failure);
        }

        public void JumpLeisureSubject()
        {
            // This and the next two methods take no arguments and return nothing; each only names
            // a Java method on the activity.
            __JumpLeisureSubject();
        }

        public void ShowPrivacyPolicy()
        {
            __ShowPrivacyPolicy();
        }

        public void ShowUserAgreement()
        {
            __ShowUserAgreement();
        }
        
        //获取生命实例的关键方法
        private void Start()
        {
            // DontDestroyOnLoad acts on the whole GameObject, which must be a root object, and
            // keeps AUM and the WelvaBex.manager reference valid across scene loads.
            DontDestroyOnLoad(this);
            //配合调用unity的游戏对象取名为AndroidManaager
            name = "AndroidManaager";
            // UnityPlayer's static currentActivity holds the activity running the Unity player;
            // every Java call in this class targets it.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            //获取对象实例
            AUM = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The manager is registered with WelvaBex before BeginLogin, so WelvaBex calls reached
            // from the login flow find it instead of logging null.
            WelvaBex.manager = this;
            // Each AndroidManager that starts overwrites WelvaBex.manager and calls BeginLogin
            // again, so the last one started receives the static calls.
            WelvaBex.BeginLogin();
        }

        //实际方法执行类-----------------------------------------------------------------------

        private void __AndroidToUnity()
        {
            Debug.Log ("Invoke AndroidToUnity");
        }

        private void __AndroidToUnityParameter(string str)
        {
            Debug.Log ("Invoke AndroidToUnityParameter:" + str);
        }

        private void __InvokeAndroidCallBack(Action<string> action)
        {
            // With AUM null the action is never invoked, so a caller waiting on it gets no
            // callback at all.
            if (AUM != null)
            {
                //控制安卓显示信息
                var listen = new ListenerAdapter(new InvokeAndroidListener {callback = action});
                // ListenerAdapter.CallBack reads its own callback field rather than the wrapped
                // listener, so this assignment is what makes the action run when Java calls back.
                listen.callback = action;
                // Java receives the proxy as an instance of the interface named in
                // ListenerAdapter's base constructor and calls CallBack on it with a string.
                AUM.Call ("ShowRewardVideoAd",listen);
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private void __OpenAd(Action<string> action)
        {
            if (AUM != null)
            {
                //控制安卓显示信息
                var listen = new ListenerAdapter(new OpenAdListener {callback = action});
                listen.callback = action;
                AUM.Call ("ShowRewardVideoAd",listen);
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private void __OpenAdBanner()
        {
            if (AUM != null)
            {
                AUM.Call ("ShowBannerAd");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
        
        private void __OpenAdNativeBanner(int percentHeight)
        {
            if (AUM != null)
            {
                AUM.Call ("ShowNativeBannerAd", percentHeight);
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
        
        private void __CloseAdBanner()
        {
            if (AUM != null)
            {
                AUM.Call ("closeBannerAd");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
        
        private void __OpenAdInters()
        {
            if (AUM != null)
            {
                AUM.Call ("ShowInterstitialAd");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
        
        private void __OpenAdNativeInters()
        {
            if (AUM != null)
            {
                AUM.Call ("ShowNativeInterstitialAd");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private void __OpenAdSplash()
        {
            if (AUM != null)
            {
                AUM.Call ("ShowSplashAd");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private void __OpenAdExpressV2(int percentTop, int percentLeft, int percentWidth, int percentHeight)
        {
            if (AUM != null)
            {
                AUM.Call ("ShowNativeAdV2", percentTop, percentLeft, percentWidth, percentHeight);
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
        
        private void __OpenAdExpress(int percentTop, int percentLeft, int percentWidth, int percentHeight)
        {
            if (AUM != null)
            {
                AUM.Call ("ShowNativeAd", percentTop, percentLeft, percentWidth, percentHeight);
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private void __ClostExpressAd()
        {
            if (AUM != null)
            {
                AUM.Call ("closeNativeAd");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
        
        private void __ShowToast(string msg)
        {
            if (AUM != null)
            {
                AUM.Call ("showToast", msg);
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
        
        private void __Shock(int time, int size)
        {
            if (AUM != null)
            {
                // Java's shock receives size first and time second, the reverse of this method's
                // parameter order; keep both sides aligned when either changes.
                AUM.Call ("shock", size, time);
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private bool __IsAdReady()
        {
            if (AUM != null)
            {
                return AUM.Call<bool>("isReady");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
                return false;
            }
        }

        private void __DoLogin(Action<int, string> success, Action<int, string, int> failure)
        {
            if (AUM != null)
            {
                // A fresh proxy is built for each request, so each call's delegates answer only
                // that request.
                AUM.Call ("doLogin", CreateLoginAdapter(success,failure));
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private void __DoGetTokenAndSsoid(Action<int, string> success, Action<int, string, int> failure)
        {
            if (AUM != null)
            {
                AUM.Call ("doGetTokenAndSsoid", CreateLoginAdapter(success,failure));
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private void __DoGetUserInfo(Action<int, string> success, Action<int, string, int> failure)
        {
            if (AUM != null)
            {
                AUM.Call ("doGetUserInfo", CreateLoginAdapter(success,failure));
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
        
        private void __DoExit(Action<int, string> success, Action<int, string, int> failure)
        {
            if (AUM != null)
            {
                AUM.Call ("doExit", CreateLoginAdapter(success,failure));
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
        
        /// <summary>
        /// LoginAdapter's onSuccess and onFailed read its own two fields, so those are set here as
        /// well as on the wrapped UserCenterApiListener.
        /// </summary>
        private LoginAdapter CreateLoginAdapter(Action<int, string> success, Action<int, string, int> failure)
        {
            var listen = new LoginAdapter(new UserCenterApiListener {onSuccessCallback = success,onFailedCallback = failure});
            listen.onSuccessCallback = success;
            listen.onFailedCallback = failure;
            return listen;
        }

        private void __JumpLeisureSubject()
        {
            if (AUM != null)
            {
                AUM.Call ("jumpLeisureSubject");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private void __ShowPrivacyPolicy()
        {
            if (AUM != null)
            {
                AUM.Call ("showPrivacyPolicy");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }

        private void __ShowUserAgreement()
        {
            if (AUM != null)
            {
                AUM.Call ("showUserAgreement");
            }else{
                Debug.Log("!!!AndroidManager AUM is null");
            }
        }
    }
}
