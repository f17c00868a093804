namespace AndroidInvoke
{
    /// <summary>
    /// Receives the user-center results: the action code and JSON, and an error code on failure.
    /// </summary>
    public interface IUserCenterApiListener
    {
        void onSuccess(int action, string json);

        void onFailed(int action, string json, int code);
    }
}
