/*
 * Drives the menu popup through a PhoneSession: its items, the language switch, the distance and
 * time unit pages, the help and about pages, and back. Two tests open a second PhoneSession on the
 * first one's DataFolder to check that the chosen language and units are kept across a restart.
 * Speeds are fed as GPS fixes and read after a wait.
 */
using Xunit;

namespace Velocity.Tests
{
    public class MenuTests
    {
        [Fact]
        public void MenuShowsLanguagesAndCurrentUnitsAndAHeadingOnlyClosesIt()
        {
            using var phone = new PhoneSession();
            string screen = phone.Type("tap menu_english.png");
            Assert.Contains("-- popup MenuView --\nLanguage\n[language]\n      English\n[english]\n      Español\n[spanish]\n" +
                "Distance Units\n[distance]\n      Miles\n[distance units]\nTime Units\n[time]\n      Hour\n[time units]\n" +
                "Help\n[help]\nAbout\n[about]\n", screen);
            // Tapping the Language heading, not a language under it, only closes the popup.
            screen = phone.Type("tap language");
            Assert.StartsWith("== MainPage", screen);
            Assert.DoesNotContain("-- popup", screen);
        }

        [Fact]
        public void LanguageSwitchRebuildsMainPageLastsAndSwitchesBack()
        {
            using var phone = new PhoneSession();
            phone.Type("allow", "tap menu_english.png");
            Assert.Contains("¿Veloz, Que?\n[menu_spanish.png]\n<Calcular>", phone.Type("tap spanish"));
            // The rebuilt page's own timer shows the speed.
            Assert.Contains("22.4\nMillas\nPor\nHora", phone.Type("gps 51.5 -0.12 10", "wait 2"));
            // Back on the main page ends this session's app before a second session opens on the
            // same DataFolder.
            phone.Type("back");

            using var restarted = new PhoneSession(phone.DataFolder);
            Assert.Contains("¿Veloz, Que?\n[menu_spanish.png]", restarted.Screen);
            restarted.Type("tap menu_spanish.png");
            Assert.Contains("Speed, What?\n[menu_english.png]", restarted.Type("tap english"));
        }

        [Fact]
        public void UnitChoicesConvertTheSpeedAndLast()
        {
            using var phone = new PhoneSession();
            phone.Type("allow", "tap menu_english.png");
            string screen = phone.Type("tap distance units");
            Assert.StartsWith("== UnitSelectionPage: Choose a Unit of Distance ==\nMiles\nKilometers\nNautical Miles\n", screen);
            Assert.Contains("Cubits\nLeagues\nParsecs\n", screen);
            phone.Type("tap Kilometers", "gps 51.5 -0.12 10");
            // A GPS speed of 10 m/s is 10 × 3.6 = 36 kilometers per hour.
            Assert.Contains("36\nKilometers\nPer\nHour", phone.Type("wait 2"));

            phone.Type("tap menu_english.png");
            Assert.Contains("Choose a Unit of Time ==\nHour\nSecond\nMinute\nDay\nWeek\nFortnight\nYear\nYahren\n", phone.Type("tap time units"));
            phone.Type("tap Second");
            // The same 10 m/s is 36 / 3600 = 0.01 kilometers per second.
            Assert.Contains("0.01\nKilometers\nPer\nSecond", phone.Type("wait 2"));
            phone.Type("back");

            using var restarted = new PhoneSession(phone.DataFolder);
            // The wait gives the restarted page time to show a speed line with the kept units.
            Assert.Contains("Kilometers\nPer\nSecond", restarted.Type("wait 1.5"));
        }

        [Fact]
        public void SpanishPhoneStartsInSpanish()
        {
            // The language argument sets the phone's locale; with an es_ES locale and no earlier
            // choice the app starts in Spanish.
            using var phone = new PhoneSession(language: "es_ES.UTF-8");
            Assert.Contains("¿Veloz, Que?\n[menu_spanish.png]\n<Calcular>", phone.Screen);
        }

        [Fact]
        public void HelpShowsItsTextsAndATapClosesIt()
        {
            using var phone = new PhoneSession();
            phone.Type("tap menu_english.png");
            string screen = phone.Type("tap help");
            Assert.StartsWith("== HelpPage: Help ==\nDisclaimer: This app uses GPS", screen);
            Assert.Contains("\nHow To Use This App\nThis app starts working immediately", screen);
            Assert.Contains("\nCommon Issues\nThis app requires motion", screen);
            // Tapping text on the help page, here a heading, closes it and returns to the main
            // page.
            Assert.StartsWith("== MainPage", phone.Type("tap How To Use This App"));
        }

        [Fact]
        public void AboutShowsVersionAndCreditsAndATapClosesIt()
        {
            using var phone = new PhoneSession();
            phone.Type("tap menu_english.png");
            string screen = phone.Type("tap about");
            Assert.StartsWith("== AboutPage: About ==\nSpeed, What?\nVersion 1.0\nCopyright", screen);
            Assert.Contains("\nWritten by: Sam Porter\n", screen);
            // As with help, tapping any line of the about page closes it.
            Assert.StartsWith("== MainPage", phone.Type("tap Special Thanks To:"));
        }

        [Fact]
        public void BackClosesPopupThenLeavesPushedPage()
        {
            using var phone = new PhoneSession();
            phone.Type("tap menu_english.png");
            // Back first closes an open popup; with a page pushed over the main page, back pops
            // that page.
            Assert.DoesNotContain("-- popup", phone.Type("back"));
            phone.Type("tap menu_english.png", "tap help");
            Assert.StartsWith("== MainPage", phone.Type("back"));
        }
    }
}
