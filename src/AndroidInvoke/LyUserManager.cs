/*
 * Drives a login flow through WelvaBex callbacks and caches the results on this instance.
 * BeginLogin asks WelvaBex to log in, and on success requests both the token/ssoid and the user
 * info. Each success callback parses its JSON with LitJson into GetTokenSsoid or GetUserInfo and
 * copies the fields onto this object. Failure callbacks only show a toast and leave the cached
 * fields unchanged. The fields keep their defaults until the matching success callback runs.
 */
using UnityEngine;
using LitJson;
namespace AndroidInvoke
{
    /// <summary>
    /// Token and ssoid.
    /// </summary>
    public class LyUserManager
    {
        /// <summary>
        /// Set only by __GetTokenAndSsoidSuccess; these stay null or zero until it runs.
        /// </summary>
        public string token;
        public string ssoid;
        public int channel;
        public string adId;
        
        /// <summary>
        /// Set only by __GetUserInfoSuccess from the user-info JSON.
        /// </summary>
        public string userName;
        public string email;
        public string mobile;
		


        /// <summary>
        /// Login
        /// </summary>
        public void BeginLogin()
        {
            __BeginLogin();
        }
		
		
		
        void __BeginLogin()
        {
            WelvaBex.DoLogin(__LoginSuccess, __LoginFailed);
        }

      /// <summary>
      /// The two follow-up requests start only after login succeeds; action and json are not read
      /// here.
      /// </summary>
      void __LoginSuccess(int action, string json)
        {
            __GetTokenAndSsoid();
            __GetUserInfo();
            Debug.Log("登录成功:");
        }

        void __LoginFailed(int action, string json, int code)
        {
            WelvaBex.ShowToast("LoginFailed");
        }



        void __GetTokenAndSsoid()
        {
            WelvaBex.DoGetTokenAndSsoid(__GetTokenAndSsoidSuccess, __GetTokenAndSsoidFailure);
        }

        void __GetTokenAndSsoidSuccess(int action, string json)
        {

            // A null result leaves the previous values in place, yet the log line below still
            // prints them.
            GetTokenSsoid data = JsonMapper.ToObject<GetTokenSsoid>(json);

            if (data != null)
            {
                token = data.token;
                ssoid = data.ssoid;
                channel = data.channel;
                adId = data.adId;
            }

            Debug.Log("GetTokenSuccess,ssoid:" + ssoid + "     channel:" + channel + "      adId:" + adId);
        }

        void __GetTokenAndSsoidFailure(int action, string json, int code)
        {
            WelvaBex.ShowToast("Get Token Failure");
        }




        void __GetUserInfo()
        {
            WelvaBex.DoGetUserInfo(__GetUserInfoSuccess, __GetUserInfoFailure);
        }

        void __GetUserInfoSuccess(int action, string json)
        {

            // Of the parsed fields only userName, email and mobile are copied; ssoid, channel and
            // adId from this JSON are not stored.
            GetUserInfo data = JsonMapper.ToObject<GetUserInfo>(json);

            if (data != null)
            {
                userName = data.userName;
                email = data.email;
                mobile = data.mobile;
            }

			Debug.Log("GetUserInfoSuccess,userName:" + userName + "   email:" + email + "     mobile:" + mobile);


        }

        void __GetUserInfoFailure(int action, string json, int code)
        {
            WelvaBex.ShowToast("Get UserInfo Failure");
        }



    }


    /// <summary>
    /// Login json.
    /// </summary>
    public class LoginJson
    {
        public string data;
        public int code;
    }


    /// <summary>
    /// Token and ssoid.
    /// </summary>
    public class GetTokenSsoid
    {
        public string token;
        public string ssoid;
        public int channel;
        public string adId;
    }

    /// <summary>
	/// User info.
	/// </summary>
	public class GetUserInfo
	{
		public string ssoid;
		public string userName;
		public string email;
		public string mobile;
		public int channel;
		public string adId;
	}


  

}
