/*
 * Application title, kept as a compile-time constant for the app.
 */
namespace Talnelia.A
{
    public static class StringConstants
    {
        public const string APP_TITLE = "LevelUp";
    }
}
