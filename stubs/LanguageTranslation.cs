// Replaces the maker's Torrimex.Toolkit.LanguageTranslation library: the text of a key in the
// running language. Only the default language is here, whose texts are the keys themselves.
namespace Torrimex.Toolkit.LanguageTranslation
{
    public static class LT
    {
        public static string Get(string key)
        {
            return key;
        }
    }
}
