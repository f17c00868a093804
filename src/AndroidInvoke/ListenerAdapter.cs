/*
 * Lets Java call into C#: the base constructor names the Java interface this proxy implements, and
 * Java's CallBack(String) reaches the method below, which runs the callback field when set.
 */
using System;
using UnityEngine;

namespace AndroidInvoke
{
    public class ListenerAdapter : AndroidJavaProxy
    {
        public Action<string> callback;
        private readonly ICallAndroidListener listener;
        
        public ListenerAdapter(ICallAndroidListener listener): base("com.galvera.unityplayer.listen.RewardListener")
        {
            this.listener = listener;
        }

        public void CallBack(string parameter)
        {
            if(callback!=null)
            {
                callback(parameter);
            }
        }
    }
}
