/*
 * Exposes the Android bridge as static methods so game code can reach it without a reference to
 * the scene object. Every static call except BeginLogin forwards to the AndroidManager in the
 * static manager field, which AndroidManager.Start or SetMono fills; while that field is null each
 * call logs a line and does nothing, and IsAdReady returns false. BeginLogin does not use manager:
 * it lazily creates one LyUserManager, keeps it in userManger and calls its BeginLogin each time.
 */
using System;
using UnityEngine;

namespace AndroidInvoke
{
    public class WelvaBex
    {
        /// <summary>
        /// Shared by all callers; whichever AndroidManager last ran Start, or was last passed to
        /// SetMono, receives every forwarded call.
        /// </summary>
        public static AndroidManager manager;
        /// <summary>
        /// Created on the first BeginLogin and reused afterwards; nothing here resets it.
        /// </summary>
        public static LyUserManager userManger;
        /// <summary>
        /// An instance method that writes the static field, so any WelvaBex object can replace the
        /// manager for every static caller; passing null turns each later forwarded call into a log
        /// line.
        /// </summary>
        public void SetMono(AndroidManager mono)
        {
            manager = mono;
        }

        /// <summary>
        /// The action passes through untouched; with no manager it is never invoked, so code
        /// awaiting the reward result gets no callback.
        /// </summary>
        public static void OpenAd(Action<string> action)
        {
            __OpenAd(action);
        }

        public static void OpenAdBanner()
        {
            __OpenAdBanner();
        }

        /// <summary>
        /// The default of 100 is filled in at each call site by the compiler, so callers that omit
        /// the argument use the value present when they were compiled.
        /// </summary>
        public static void OpenAdNativeBanner(int percentHeight = 100)
        {
            __OpenAdNativeBanner(percentHeight);
        }

        public static void CloseAdBanner()
        {
            __CloseAdBanner();
        }

        public static void OpenAdInters()
        {
            __OpenAdInters();
        }

        public static void OpenAdNativeInters()
        {
            __OpenAdNativeInters();
        }

        public static void OpenAdSplash()
        {
            __OpenAdSplash();
        }

        /// <summary>
        /// The four percentages pass through both layers unchanged and unchecked, in top, left,
        /// width, height order.
        /// </summary>
        public static void OpenAdExpress(int percentTop, int percentLeft, int percentWidth, int percentHeight)
        {
            __OpenAdExpress(percentTop, percentLeft, percentWidth, percentHeight);
        }

        public static void OpenAdExpressV2(int percentTop, int percentLeft, int percentWidth, int percentHeight)
        {
            __OpenAdExpressV2(percentTop, percentLeft, percentWidth, percentHeight);
        }

        /// <summary>
        /// Keeps the same spelling as AndroidManager.ClostExpressAd, which it calls by name.
        /// </summary>
        public static void ClostExpressAd()
        {
            __ClostExpressAd();
        }

        public static void ShowToast(string msg)
        {
            __ShowToast(msg);
        }

        /// <summary>
        /// Passes time and size in this order; only AndroidManager's Java call swaps them.
        /// </summary>
        public static void Shock(int time, int size)
        {
            __Shock(time, size);
        }

        /// <summary>
        /// Callers cannot tell a missing manager from an ad that is not ready, since both yield
        /// false.
        /// </summary>
        public static bool IsAdReady()
        {
            return __IsAdReady();
        }

        /// <summary>
        /// The two delegates travel unchanged to AndroidManager, which wraps them in a new Java
        /// proxy per call.
        /// </summary>
        public static void DoLogin(Action<int, string> success, Action<int, string, int> failure)
        {
            __DoLogin(success, failure);
        }

        public static void DoGetTokenAndSsoid(Action<int, string> success, Action<int, string, int> failure)
        {
            __DoGetTokenAndSsoid(success, failure);
        }

        public static void DoGetUserInfo(Action<int, string> success, Action<int, string, int> failure)
        {
            __DoGetUserInfo(success, failure);
        }

        public static void DoExit(Action<int, string> success, Action<int, string, int> failure)
        {
            __DoExit(success, failure);
        }
        
        /// <summary>
        /// Unlike the other static methods this works before any AndroidManager exists, since it
        /// needs only the lazily made LyUserManager.
        /// </summary>
        public static void BeginLogin()
        {
            __BeginLogin();
        }

        public static void JumpLeisureSubject()
        {
            __JumpLeisureSubject();
        }

        public static void ShowPrivacyPolicy()
        {
            __ShowPrivacyPolicy();
        }

        public static void ShowUserAgreement()
        {
            __ShowUserAgreement();
        }
        
        /// <summary>
        /// Every private twin follows this pattern: null-check manager, then call the same-named
        /// public AndroidManager method, so a missing manager never causes an exception here.
        /// </summary>
        private static void __OpenAd(Action<string> action)
        {
            if (manager != null)
            {
                manager.OpenAd(action);
            }else{
                Debug.Log("WelvaBex __OpenAd manager is null");
            }
        }

        private static void __OpenAdBanner()
        {
            if (manager != null)
            {
                manager.OpenAdBanner();
            }else{
                Debug.Log("WelvaBex __OpenAd manager is null");
            }
        }


        private static void __OpenAdNativeBanner(int percentHeight)
        {
            if (manager != null)
            {
                manager.OpenAdNativeBanner(percentHeight);
            }else{
                Debug.Log("WelvaBex __OpenAd manager is null");
            }
        }

        private static void __CloseAdBanner()
        {
            if (manager != null)
            {
                manager.CloseAdBanner();
            }else{
                Debug.Log("WelvaBex __CloseAdBanner manager is null");
            }
        }
        
        private static void __OpenAdInters()
        {
            if (manager != null)
            {
                manager.OpenAdInters();
            }else{
                Debug.Log("WelvaBex __OpenAd manager is null");
            }
        }
        
        private static void __OpenAdNativeInters()
        {
            if (manager != null)
            {
                manager.OpenAdNativeInters();
            }else{
                Debug.Log("WelvaBex __OpenAd manager is null");
            }
        }

        private static void __OpenAdSplash()
        {
            if (manager != null)
            {
                manager.OpenAdSplash();
            }else{
                Debug.Log("WelvaBex __OpenAd manager is null");
            }
        }

        private static void __OpenAdExpress(int percentTop, int percentLeft, int percentWidth, int percentHeight)
        {
            if (manager != null)
            {
                manager.OpenAdExpress(percentTop, percentLeft, percentWidth, percentHeight);
            }else{
                Debug.Log("WelvaBex __OpenAd manager is null");
            }
        }

        private static void __OpenAdExpressV2(int percentTop, int percentLeft, int percentWidth, int percentHeight)
        {
            if (manager != null)
            {
                manager.OpenAdExpressV2(percentTop, percentLeft, percentWidth, percentHeight);
            }else{
                Debug.Log("WelvaBex __OpenAd manager is null");
            }
        }

        private static void __ClostExpressAd()
        {
            if (manager != null)
            {
                manager.ClostExpressAd();
            }else{
                Debug.Log("WelvaBex __ClostNativeAd manager is null");
            }
        }

        private static void __ShowToast(string msg)
        {
            if (manager != null)
            {
                manager.ShowToast(msg);
            }else{
                Debug.Log("WelvaBex __ShowToast manager is null");
            }
        }

        private static void __Shock(int time, int size)
        {
            if (manager != null)
            {
                manager.Shock(time, size);
            }else{
                Debug.Log("WelvaBex __Shock manager is null");
            }
        }

        private static bool __IsAdReady()
        {
            if (manager != null)
            {
                return manager.IsAdReady();
            }else{
                Debug.Log("WelvaBex __IsAdReady manager is null");
                return false;
            }
        }

        /// <summary>
        /// With no manager neither delegate ever runs, so login callers get neither success nor
        /// failure.
        /// </summary>
        private static void __DoLogin(Action<int, string> success, Action<int, string, int> failure)
        {
            if (manager != null)
            {
                manager.DoLogin(success,failure);
            }else{
                Debug.Log("WelvaBex __DoLogin manager is null");
            }
        }

        private static void __DoGetTokenAndSsoid(Action<int, string> success, Action<int, string, int> failure)
        {
            if (manager != null)
            {
                manager.DoGetTokenAndSsoid(success,failure);
            }else{
                Debug.Log("WelvaBex __DoGetTokenAndSsoid manager is null");
            }
        }

        private static void __DoGetUserInfo(Action<int, string> success, Action<int, string, int> failure)
        {
            if (manager != null)
            {
                manager.DoGetUserInfo(success,failure);
            }else{
                Debug.Log("WelvaBex __DoGetUserInfo manager is null");
            }
        }
        
        private static void __DoExit(Action<int, string> success, Action<int, string, int> failure)
        {
            if (manager != null)
            {
                manager.DoExit(success,failure);
            }else{
                Debug.Log("WelvaBex __DoExit manager is null");
            }
        }
        
        private static void __BeginLogin()
        {
            if (userManger == null)
            {
                userManger = new LyUserManager();
            }
            // The null check above makes the first call create the instance and every later call
            // reuse it, so repeated BeginLogin calls all reach one LyUserManager.
            userManger.BeginLogin();
        }

        /// <summary>
        /// This and the two forwarders after it take no arguments and return nothing, so their only
        /// outcomes are the Java call or the log line.
        /// </summary>
        private static void __JumpLeisureSubject()
        {
            if (manager != null)
            {
                manager.JumpLeisureSubject();
            }else{
                Debug.Log("WelvaBex __JumpLeisureSubject manager is null");
            }
        }

        private static void __ShowPrivacyPolicy()
        {
            if (manager != null)
            {
                manager.ShowPrivacyPolicy();
            }else{
                Debug.Log("WelvaBex __ShowPrivacyPolicy manager is null");
            }
        }

        private static void __ShowUserAgreement()
        {
            if (manager != null)
            {
                manager.ShowUserAgreement();
            }else{
                Debug.Log("WelvaBex __ShowUserAgreement manager is null");
            }
        }
    }
}
