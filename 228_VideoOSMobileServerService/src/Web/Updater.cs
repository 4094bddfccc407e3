/*
 * Updater has only an empty constructor, with no state or behavior.
 */
namespace VideoOS.Mobile.Server.Service.Web
{
    public class Updater
    {
        public Updater()
        {
        }
    }
}
