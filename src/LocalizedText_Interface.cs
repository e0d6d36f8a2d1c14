using System;
using CompleteProject;

/// <summary>
/// A localization key set in the inspector, read in the current language on each call.
/// </summary>
[Serializable]
public class LocalizedText_Interface
{
    public string LocaleKey = string.Empty;

    /// <summary>
    /// An empty key gives empty text, and a key that fails to localize gives the key itself.
    /// </summary>
    public string LocalizedString()
    {
        return GlobalConst.TryLocalizeString(LocaleKey);
    }
}
