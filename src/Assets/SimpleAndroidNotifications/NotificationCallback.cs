/*
 * Holds an integer id and a string data payload as public fields.
 */
namespace Assets.SimpleAndroidNotifications
{
    public class NotificationCallback
    {
        #region Public fields

        public int Id;
        public string Data;

        #endregion
    }
}
