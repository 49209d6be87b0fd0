/*
 * Supplies the app's user-visible text in English or Spanish, looked up by an enum id. Two fixed
 * dictionaries hold the texts for each language, and a third static field points at whichever one
 * is active. GetString chooses the active table on its first call by way of InitLanguage, which
 * reads the language setting from the Xamarin.Forms application properties. After that the choice
 * stays fixed until InitLanguage is called again, so a caller changes language by storing a new
 * setting and then calling InitLanguage before fetching strings.
 */
namespace Velocity
{
    public static class Locale {

        /// <summary>
        /// English texts keyed by STRINGID. This is also the table used whenever the stored setting
        /// is anything other than the Spanish flag. Entries are matched by enum value, so their
        /// order here does not matter, but an id missing from this table makes GetString throw
        /// while English is active. Longer help texts are built by joining string constants with +,
        /// using \n\n as a paragraph break.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<STRINGID, string> tableEnglish = new System.Collections.Generic.Dictionary<STRINGID, string>()
        { 
            {STRINGID.TABLE_LANGUAGE, "English" },
            {STRINGID.LANGUAGE_CODE, "EN"},
            {STRINGID.PROGRAM_NAME, "Speed, What?"},
            {STRINGID.EMPTY_STRING, "" },
            {STRINGID.SYMBOL_LEADING_QUESTION, "" },
            {STRINGID.SYMBOL_LEADING_EXCLAMATION, "" },
            {STRINGID.MSG_VROOM, "<Calculating>" },
            { STRINGID.PERMISSIONS_DENIED_TITLE, "App Can't Run!" },
            { STRINGID.PERMISSIONS_DENIED_BODY, "This App needs to know your location. Without it, you'd just be staring at a bunch of pretty pixels.\n\nPlease close/reopen or re-install this app and allow the requested permissions."},
            { STRINGID.MENU_LANGUAGE, "Language"},
            { STRINGID.MENU_ENGLISH, "English"},
            { STRINGID.MENU_SPANISH, "Español"},
            { STRINGID.MENU_DISTANCE_UNITS, "Distance Units"},
            { STRINGID.MENU_DISTANCE_PLACEHOLDER, "Distance Placeholder"},
            { STRINGID.MENU_TIME_UNITS, "Time Units"},
            { STRINGID.MENU_TIME_PLACEHOLDER, "Time Placeholder"},
            { STRINGID.MENU_ABOUT, "About"},
            { STRINGID.MENU_HELP, "Help"},
            { STRINGID.BUTTON_OK, "OK"},
            { STRINGID.UNIT_PER, "Per"},
            { STRINGID.UNIT_METERS, "Meters"},
            { STRINGID.UNIT_FEET, "Feet"},
            { STRINGID.UNIT_MILES, "Miles"},
            { STRINGID.UNIT_KILOMETERS, "Kilometers"},
            { STRINGID.UNIT_NAUTICAL_MILES, "Nautical Miles"},
            { STRINGID.UNIT_YARDS, "Yards"},
            { STRINGID.UNIT_INCHES, "Inches"},
            { STRINGID.UNIT_CENTIMETERS, "Centimeters"},
            { STRINGID.UNIT_FURLONGS, "Furlongs"},
            { STRINGID.UNIT_CUBITS, "Cubits"},
            { STRINGID.UNIT_LEAGUES, "Leagues"},
            { STRINGID.UNIT_PARSECS, "Parsecs"},
            { STRINGID.UNIT_SECONDS, "Second"},
            { STRINGID.UNIT_MINUTES, "Minute"},
            { STRINGID.UNIT_HOURS, "Hour"},
            { STRINGID.UNIT_DAYS, "Day"},
            { STRINGID.UNIT_WEEKS,  "Week"},
            { STRINGID.UNIT_FORTNIGHTS, "Fortnight"},
            { STRINGID.UNIT_YEARS, "Year"},
            { STRINGID.UNIT_YAHRENS, "Yahren"},
            { STRINGID.UNIT_MPH, "MPH"},
            { STRINGID.UNIT_KPH, "KM/H"},
            { STRINGID.ABOUT_VERSION, "Version"},
            { STRINGID.ABOUT_COPYRIGHT, "Copyright © 2020 Taltania Robot, Inc."},
            { STRINGID.ABOUT_ALLRIGHTS, "All Rights Reserved."},
            { STRINGID.ABOUT_MANAGEMENT_BY, "Miss Management: Dana Whitfield"},
            { STRINGID.ABOUT_WRITTEN_BY, "Written by: Sam Porter"},
            { STRINGID.ABOUT_ARTWORK_BY, "Artwork by: Dana Whitfield"},
            { STRINGID.ABOUT_TESTING_BY, "Testing: Dana Whitfield"},
            { STRINGID.ABOUT_LOCALIZATION, "Localization: Nina Porter"},
            { STRINGID.ABOUT_SPECIAL_THANKS, "Special Thanks To:"},
            { STRINGID.ABOUT_THANKS_LINE1, "    Ted Whitfield (Caterer to the stars)\n    Mark Lindqvist (C# consultation)\n    Carla Benton (Taltania images and conceptualization)\n    Irene Holloway (Art consultation and icons)\n    Owen Maddox (UI consultation)\n    Victor Reyes (Ancient Astronaut Theorist)\n    Gil Norton (Liquid Culture)\n    Pip and Tuck (Warm fuzzies)\n    Gus (Virtually there)"},
            { STRINGID.ABOUT_NO_HUMANS, "No humans were harmed in the making of this app."},
            { STRINGID.TITLE_CHOOSE_DISTANCE_UNIT, "Choose a Unit of Distance" },
            { STRINGID.TITLE_CHOOSE_TIME_UNIT, "Choose a Unit of Time" },
            { STRINGID.HELP_DISCLAIMER, 
                "Disclaimer: This app uses GPS to determine your speed.\n" +
                "\n" +
                "Phones and tablets use consumer grade GPS to determine location.\n" +
                "\n" +
                "Consumer grade GPS is not as accurate as military grade GPS, only accurate to about 5-10 meters, or worse.\n" +
                "\n" +
                "TL;DR: Speeds shown are limited by the accuracy of your phone." },
            { STRINGID.HELP_TITLE_HOWTO, "How To Use This App" },
            { STRINGID.HELP_BODY_HOWTO,
                "This app starts working immediately, just start moving and your speed will be shown on the main screen.\n\n" +
                "Remember that speed is measured in units of distance per unit of time, like miles per hour or kilometers per hour.\n\n" +
                "Change your velocity units by tapping the menu and then tapping the yellow units under \"Distance Units\" or under \"Time Units\"." },
            { STRINGID.HELP_TITLE_ISSUES, "Common Issues" },
            { STRINGID.HELP_BODY_ISSUES, "This app requires motion to measure speed. Try using it while running, bicycling, or [having someone else] drive." +
                "\n\nSome unit combinations may be too small to measure, like Parsecs per Second, in which any significant value would exceed the speed of light." +
                "\n\nUse the MPH or KPH at the bottom of the screen as a useful reference point."},

        };

        /// <summary>
        /// Spanish texts under the same keys as the English table. MENU_ENGLISH and MENU_SPANISH
        /// hold the same text in both tables, so each language's menu entry reads in its own
        /// language whichever table is active. The placeholder entries, BUTTON_OK and the MPH and
        /// KM/H abbreviations are also identical in both tables.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<STRINGID, string> tableSpanish = new System.Collections.Generic.Dictionary<STRINGID, string>()
        {
            {STRINGID.TABLE_LANGUAGE, "Español" },
            {STRINGID.LANGUAGE_CODE, "ES"},
            {STRINGID.PROGRAM_NAME, "¿Veloz, Que?"},
            {STRINGID.EMPTY_STRING, "" },
            {STRINGID.SYMBOL_LEADING_QUESTION, "¿" },
            {STRINGID.SYMBOL_LEADING_EXCLAMATION, "¡" },
            {STRINGID.MSG_VROOM, "<Calcular>" },
            { STRINGID.PERMISSIONS_DENIED_TITLE, "¡El App no puede correr!" },
            { STRINGID.PERMISSIONS_DENIED_BODY, "Este App necesita saber su ubicación. Sin ella usted sólo estará mirando a un montón de pixeles bonitos.\n\nPor favor cierre/reabra o reinstale este app y autorice los permisos solicitados."},
            { STRINGID.MENU_LANGUAGE, "Lenguaje"},
            { STRINGID.MENU_ENGLISH, "English"},
            { STRINGID.MENU_SPANISH, "Español"},
            { STRINGID.MENU_DISTANCE_UNITS, "Elija Distancia"},
            { STRINGID.MENU_DISTANCE_PLACEHOLDER, "Distance Placeholder"},
            { STRINGID.MENU_TIME_UNITS, "Elija Tiempo"},
            { STRINGID.MENU_TIME_PLACEHOLDER, "Time Placeholder"},
            { STRINGID.MENU_ABOUT, "Hacerca de"},
            { STRINGID.MENU_HELP, "Ayuda"},
            { STRINGID.BUTTON_OK, "OK"},
            { STRINGID.UNIT_PER, "Por"},
            { STRINGID.UNIT_METERS, "Metros"},
            { STRINGID.UNIT_FEET, "Pies"},
            { STRINGID.UNIT_MILES, "Millas"},
            { STRINGID.UNIT_KILOMETERS, "Kilómetros"},
            { STRINGID.UNIT_NAUTICAL_MILES, "Millas Náuticas"},
            { STRINGID.UNIT_YARDS, "Yardas"},
            { STRINGID.UNIT_INCHES, "Pulgadas"},
            { STRINGID.UNIT_CENTIMETERS, "Centímetros"},
            { STRINGID.UNIT_FURLONGS, "Furlongs"},
            { STRINGID.UNIT_CUBITS, "Cúbits"},
            { STRINGID.UNIT_LEAGUES, "Leguas"},
            { STRINGID.UNIT_PARSECS, "Pársecs"},
            { STRINGID.UNIT_SECONDS, "Segundo"},
            { STRINGID.UNIT_MINUTES, "Minuto"},
            { STRINGID.UNIT_HOURS, "Hora"},
            { STRINGID.UNIT_DAYS, "Día"},
            { STRINGID.UNIT_WEEKS,  "Semana"},
            { STRINGID.UNIT_FORTNIGHTS, "Quincena"},
            { STRINGID.UNIT_YEARS, "Año"},
            { STRINGID.UNIT_YAHRENS, "Yahren"},
            { STRINGID.UNIT_MPH, "MPH"},
            { STRINGID.UNIT_KPH, "KM/H"},
            { STRINGID.ABOUT_VERSION, "Versión"},
            { STRINGID.ABOUT_COPYRIGHT, "Copyright © 2020 Taltania Robot, Inc."},
            { STRINGID.ABOUT_ALLRIGHTS, "All Rights Reserved."},
            { STRINGID.ABOUT_MANAGEMENT_BY, "Dama encargada: Dana Whitfield"},
            { STRINGID.ABOUT_WRITTEN_BY, "Programador: Sam Porter"},
            { STRINGID.ABOUT_ARTWORK_BY, "Trabajo artístico: Dana Whitfield"},
            { STRINGID.ABOUT_TESTING_BY, "Garantía de calidad: Dana Whitfield"},
            { STRINGID.ABOUT_LOCALIZATION, "Localización: Nina Porter"},
            { STRINGID.ABOUT_SPECIAL_THANKS, "Gracias especiales a:"},
            { STRINGID.ABOUT_THANKS_LINE1, "    Ted Whitfield (Proveedor de las estrellas)\n    Mark Lindqvist (Consulta de C#)\n    Carla Benton (Taltania imágenes y conceptualización)\n    Irene Holloway (Consulta de arte y íconos)\n    Owen Maddox (Consulta de interfaz de usuario)\n    Victor Reyes (Profesor de Extraterrestres Antiguos)\n    Gil Norton (Cultura de hidratación)\n    Pip and Tuck (Buena espina)\n    Gus (Prácticamente allí)"},
            { STRINGID.ABOUT_NO_HUMANS, "Ningún humano fue lastimado en la realización de este app."},
            { STRINGID.TITLE_CHOOSE_DISTANCE_UNIT, "Elija una Unidad de Distancia" },
            { STRINGID.TITLE_CHOOSE_TIME_UNIT, "Elija una Unidad de Tiempo" },
            { STRINGID.HELP_DISCLAIMER,
                "Descargo de Responsabilidad: Este app utiliza GPS para determinar su velocidad.\n" +
                "\n" +
                "Los Teléfonos y las tabletas utilizan GPS de consumo para determinar la ubicación.\n" +
                "\n" +
                "GPS de calidad del consumidor no es tan precisa como calidad militar, solamente es precisa hasta 10 metros o peor.\n" +
                "\n" +
                "RPF: Las velocidades mostradas están limitadas por la precisión de su teléfono." },
            { STRINGID.HELP_TITLE_HOWTO, "Como Utilizar Este App" },
            { STRINGID.HELP_BODY_HOWTO,
                "Este app empieza a trabajar inmediatamente, sólo tiene que empezar a moverse y su velocidad se mostrará en la pantalla principal.\n\n" +
                "Recuerde que la velocidad se mide en unidades de distancia  por unidad de tiempo, como millas por hora o kilómetros por hora.\n\n" +
                "Cambia tus unidades de velocidad tocando el menú y luego tocando las unidades amarillas bajo unidades de distancia o bajo unidades de tiempo." },
            { STRINGID.HELP_TITLE_ISSUES, "Problemas Comunes" },
            { STRINGID.HELP_BODY_ISSUES,
              "Este app requiere movimiento. Trate de usarlo mientras corre, monta en bicicleta, o (alguien más) maneja su vehículo." +
              "\n\nAlgunas combinaciones de unidades pueden ser muy pequeñas para medir, como Pársecs por Segundo, en el que cualquier valor significativo excedería la velocidad de luz." +
              "\n\nUse las MPH o KPH en la parte inferior de la pantalla como punto de referencia útil."},
        };

        /// <summary>
        /// The active table. It is null until InitLanguage first runs, and afterwards it refers to
        /// tableEnglish or tableSpanish itself rather than to a copy.
        /// </summary>
        private static System.Collections.Generic.Dictionary<STRINGID, string> tableStrings = null;


        /// <summary>
        /// Reads the language setting again and repoints tableStrings. Calling it after the setting
        /// changes is what switches the language seen by later GetString calls.
        /// </summary>
        public static void InitLanguage() {
            // The value is read through the Properties indexer, so the setting key must already be
            // stored before this runs. The value comes back typed as object.
            object language = Xamarin.Forms.Application.Current.Properties[Constants.KEY_LANGUAGE_SETTING];
            // The cast to string makes == a string value comparison rather than a reference
            // comparison. A null setting casts to null and selects English, while a stored value
            // that is not a string makes the cast throw. Example: a setting equal to
            // Constants.VALUE_SPANISH_FLAG selects tableSpanish, so GetString(UNIT_HOURS) returns
            // "Hora"; any other string gives "Hour".
            tableStrings = (string)language == Constants.VALUE_SPANISH_FLAG ? tableSpanish : tableEnglish;
        }

        /// <summary>
        /// Returns the text for id in the active language, choosing the language first if no table
        /// has been chosen yet.
        /// </summary>
        public static string GetString(STRINGID id) {
            // Lazy initialization means only calls made while tableStrings is still null read the
            // setting. Later calls reuse the chosen table even if the stored setting has changed
            // since then.
            if (tableStrings == null) {
                Locale.InitLanguage();
            }
            // Uses the Dictionary indexer, so an id absent from the active table throws
            // KeyNotFoundException rather than returning null or an empty string.
            return tableStrings[id];
        }

        /// <summary>
        /// Keys shared by both tables. Code refers to each text by its name here, and this class
        /// never uses the numeric values.
        /// </summary>
        public enum STRINGID
        {
            /// <summary>
            /// TABLE_LANGUAGE and LANGUAGE_CODE hold the table's own language ("English"/"EN" or
            /// "Español"/"ES"), so a caller can tell which table is active.
            /// </summary>
            TABLE_LANGUAGE,
            LANGUAGE_CODE,
            PROGRAM_NAME,
            EMPTY_STRING,
            /// <summary>
            /// English maps the leading question and exclamation symbols to empty strings and
            /// Spanish maps them to ¿ and ¡. A caller can therefore prepend them to a sentence with
            /// the same code in either language.
            /// </summary>
            SYMBOL_LEADING_QUESTION,
            SYMBOL_LEADING_EXCLAMATION,
            MSG_VROOM,
            PERMISSIONS_DENIED_TITLE,
            PERMISSIONS_DENIED_BODY,
            MENU_LANGUAGE,
            MENU_ENGLISH,
            MENU_SPANISH,
            MENU_DISTANCE_UNITS,
            /// <summary>
            /// Both placeholder ids map to the same English text in both tables.
            /// </summary>
            MENU_DISTANCE_PLACEHOLDER,
            MENU_TIME_UNITS,
            MENU_TIME_PLACEHOLDER,
            MENU_ABOUT,
            MENU_HELP,
            BUTTON_OK,
            UNIT_PER,
            UNIT_METERS,
            UNIT_FEET,
            UNIT_MILES,
            UNIT_KILOMETERS,
            UNIT_NAUTICAL_MILES,
            UNIT_YARDS,
            UNIT_INCHES,
            UNIT_CENTIMETERS,
            UNIT_FURLONGS,
            UNIT_CUBITS,
            UNIT_LEAGUES,
            UNIT_PARSECS,
            /// <summary>
            /// Time unit texts are singular ("Second", "Hour"), while distance unit texts are
            /// plural ("Miles", "Meters"). Combined with UNIT_PER this reads as, for example,
            /// "Miles Per Hour".
            /// </summary>
            UNIT_SECONDS,
            UNIT_MINUTES,
            UNIT_HOURS,
            UNIT_DAYS,
            UNIT_WEEKS,
            UNIT_FORTNIGHTS,
            UNIT_YEARS,
            UNIT_YAHRENS,
            /// <summary>
            /// UNIT_MPH and UNIT_KPH have the same text, "MPH" and "KM/H", in both tables.
            /// </summary>
            UNIT_MPH,
            UNIT_KPH,
            ABOUT_VERSION,
            ABOUT_COPYRIGHT,
            ABOUT_ALLRIGHTS,
            ABOUT_MANAGEMENT_BY,
            ABOUT_WRITTEN_BY,
            ABOUT_ARTWORK_BY,
            ABOUT_TESTING_BY,
            ABOUT_LOCALIZATION,
            ABOUT_SPECIAL_THANKS,
            ABOUT_THANKS_LINE1,
            ABOUT_NO_HUMANS,
            TITLE_CHOOSE_DISTANCE_UNIT,
            TITLE_CHOOSE_TIME_UNIT,
            HELP_DISCLAIMER,
            HELP_TITLE_HOWTO,
            HELP_BODY_HOWTO,
            HELP_TITLE_ISSUES,
            HELP_BODY_ISSUES,
        };

    }
   
}
