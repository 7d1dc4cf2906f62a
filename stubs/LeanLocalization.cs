// Stand-in for the Lean Localization plug-in: the current language the game switches to and the
// flag the settings screen clears so localized texts read their language again.
namespace Lean.Localization
{
    public static class LeanLocalization
    {
        public static int CurrentLanguage = -1;

        // Makes the language MyGameSaver stored the current one.
        public static void SetCGL() { CurrentLanguage = MyLocalization.cgl; }
    }

    public static class LeanLocalizedText
    {
        public static bool init;
    }
}
