/*
 * Holds localized strings keyed by id, together with the active LanguageType. GetString returns
 * the zh_cn, zh_tw or en field of the matching LanguageConfig. Assigning a different LanguageType
 * raises LANGUAGE_CHANGE through changeProperty; assigning the current value does nothing.
 */
using LitJson;
using System;
using System.Collections.Generic;

public class LanguageData : IData
{
    public static string LANGUAGE_CHANGE = "LanguageChange";
    /// <summary>
    /// Marked NonSerialized so serializers that honour the attribute leave the config table out.
    /// </summary>
    [NonSerialized]
    public Dictionary<string, LanguageConfig> languageConfigs;

    /// <summary>
    /// The starting language is taken from Config.LanguageType when the object is created.
    /// </summary>
    private LanguageType languageType = Config.LanguageType;

    private const string noLanguageType = "languageType {0} is not exist";

    private const string noID = "language id {0} is not exist";

    private const string noValue = "未赋值";


    public LanguageData(Dictionary<string, LanguageConfig> languageConfigs)
    {
        this.languageConfigs = languageConfigs;
    }

    public LanguageType LanguageType
    {
        get { return languageType; }
        set {
            if (value != languageType)
            {
                languageType = value;
                changeProperty(LANGUAGE_CHANGE, new object[] { });
            }
        }
    }

    public string GetString(string Id)
    {
        if (languageConfigs.ContainsKey(Id))
        {
            switch (languageType)
            {
                case LanguageType.zh_cn:
                    return languageConfigs[Id].zh_cn;
                case LanguageType.zh_tw:
                    return languageConfigs[Id].zh_tw;
                case LanguageType.en:
                    return languageConfigs[Id].en;
                default:
                    // Reached for any LanguageType value other than the three handled above.
                    throw new Exception(string.Format(noLanguageType, languageType.ToString()));
            }
        }
        else
        {
             
            // An unknown id is logged and answered with the fixed noValue text instead of an
            // exception.
            AppLog.Log(string.Format(noID, Id));
            return noValue;
        }
    }
}
