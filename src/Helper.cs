/*
 * Static holder for the main window, assigned by MainForm's constructor.
 */
namespace MailCommander
{
    static class Helper
    {
        public static MainForm MainForm;
    }
}
