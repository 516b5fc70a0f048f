/*
 * Lists the string keys for the sample localized entries, plus the ISO 639-1 codes for Arabic,
 * Hebrew and Urdu.
 */
namespace LocalizationEditor
{
    public class LESampleKeys
    {
        public static string SampleTitle = "SampleTitle";
        public static string LangLabel = "LangLabel";
        public static string GUITextKey = "GUITextKey";
        public static string TextMeshKey = "TextMeshKey";
        public static string FromCodeKey = "FromCodeKey";
        /// <summary>
        /// Unlike the keys above, these three values are language codes, not entry keys.
        /// </summary>
        public static string ar = "ar";
        public static string he = "he";
        public static string ur = "ur";
    }
}
