using LitJson;
using UnityEngine;

namespace ContainerCoreMain
{
    /// <summary>
    /// Strings and font of the channel's language, from Resources/I18N (English and Chinese). A key
    /// missing from the language falls back to English, then to the key itself.
    /// </summary>
    public static class I18N
    {
        private static JsonData mStrings;

        public static bool isChinese
        {
            get { return WJChannelUtils.GetLanguageByChannel() == SystemLanguage.Chinese; }
        }

        public static string Get(string key)
        {
            if (mStrings == null)
            {
                mStrings = JsonMapper.ToObject(Resources.Load<TextAsset>("I18N").text);
            }
            foreach (var language in new[] { isChinese ? "Chinese" : "English", "English" })
            {
                if (mStrings[language].Keys.Contains(key))
                {
                    return (string)mStrings[language][key];
                }
            }
            return key;
        }

        public static Font Font()
        {
            return Resources.Load<Font>(isChinese ? "Fonts/Chinese" : "Fonts/English");
        }
    }
}
