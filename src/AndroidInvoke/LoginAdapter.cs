/*
 * Serves as the Java user-center listener for login, token, user-info and exit requests. Unity
 * routes Java's onSuccess(action, json) and onFailed(action, json, code) to the same-named methods
 * below, which run the matching delegate field or do nothing if it is null.
 */
using System;
using UnityEngine;

namespace AndroidInvoke
{
    public class LoginAdapter : AndroidJavaProxy
    {
        public Action<int, string> onSuccessCallback;
        public Action<int, string, int> onFailedCallback;
        private readonly IUserCenterApiListener listener;
        
        public LoginAdapter(IUserCenterApiListener listener): base("com.galvera.unityplayer.listen.UserCenterApiListener")
        {
            this.listener = listener;
        }

        public void onSuccess(int action, string json)
        {
            if(onSuccessCallback!=null)
            {
                onSuccessCallback(action,json);
            }
        }

        public void onFailed(int action, string json, int code)
        {
            if(onFailedCallback!=null)
            {
                onFailedCallback(action,json,code);
            }
        }
    }
}
