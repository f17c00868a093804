/*
 * Holds the success and failure delegates for one user-center request and forwards
 * onSuccess(action, json) or onFailed(action, json, code) to them, skipping whichever delegate is
 * null.
 */
using System;

namespace AndroidInvoke
{
    public class UserCenterApiListener : IUserCenterApiListener
    {
        public Action<int, string> onSuccessCallback;
        public Action<int, string, int> onFailedCallback;
        
        public void onSuccess(int action, string json)
        {
            if (onSuccessCallback != null)
            {
                onSuccessCallback(action,json);
            }
        }

        public void onFailed(int action, string json, int code)
        {
            if (onFailedCallback != null)
            {
                onFailedCallback(action,json,code);
            }
        }
    }
}
