/*
 * Holds compile-time constants shared across the app: image file names, per-platform AdMob
 * identifiers, a notch pixel offset, settings keys with their language values, and timer and
 * speed-sampling counts. Because they are const, their values are copied into calling code at
 * compile time, so any assembly that uses them must be rebuilt after a change.
 */
namespace Velocity
{
    public static class Constants
    {
        //Pada el nombre del grupo de traces
        public const string NAMETAG = "[Velocity] ";


        //Formatos:
        public const string FILE_MENU_EN = "menu_english.png";
        public const string FILE_MENU_ES = "menu_spanish.png";
        public const string FILE_FILL = "fill.png";
        public const string FILE_RUFUS = "rufus.png";

        //-----------------------------------------------------------------
        //ANDROID

        public const string ADMOB_APPID_ANDROID = "ca-app-pub-0000000000000000~0000000000";
        /// <summary>
        /// Each platform has a pair of AdMob IDs: the app ID, which uses '~', and the banner ad
        /// unit ID, which uses '/'.
        /// </summary>
        public const string ADMOB_BANNERADID_ANDROID = "ca-app-pub-0000000000000000/0000000000";

        //-----------------------------------------------------------------
        //IOS

        public const string ADMOB_APPID_IOS = "ca-app-pub-0000000000000000~0000000000";
        public const string ADMOB_BANNERADID_IOS = "ca-app-pub-0000000000000000/0000000000";

        //-----------------------------------------------------------------

        public const int PIXELS_IPHONE_NOTCH = 20;


        //-----------------------------------------------------------------

        //Data correspond to settings.
        public const string KEY_LANGUAGE_SETTING = "language";
        /// <summary>
        /// These are the two values defined for KEY_LANGUAGE_SETTING. The distance and time keys
        /// below have no value constants here.
        /// </summary>
        public const string VALUE_ENGLISH_FLAG = "english";
        public const string VALUE_SPANISH_FLAG = "spanish";


        public const string KEY_DISTANCE_UNITS_SETTING = "distance";

       

        public const string KEY_TIME_UNITS_SETTING = "time";


        //-----------------------------------------------------------------

        public const int TIMER_INFOUPDATE_MS = 1000;


        /// <summary>
        /// Both counts are 5 and are kept separate, so either can be tuned without changing the
        /// other.
        /// </summary>
        public const int COUNT_SPEED_TIMEOUT = 5;
        public const int COUNT_SPEED_SAMPLES = 5;
    }
}
