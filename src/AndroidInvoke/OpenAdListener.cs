/*
 * Forwards the string given to CallBack to its action, or ignores it when no action is set.
 */
using System;

namespace AndroidInvoke
{
    public class OpenAdListener : ICallAndroidListener
    {
        public Action<string> callback;
        
        public void CallBack(string parameter)
        {
            if (callback != null)
            {
                callback(parameter);
            }
        }
    }
}
