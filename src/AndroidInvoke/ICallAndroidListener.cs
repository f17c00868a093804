namespace AndroidInvoke
{
    /// <summary>
    /// Receives the string a Java callback reports.
    /// </summary>
    public interface ICallAndroidListener
    {
        void CallBack(string parameter);
    }
}
