/// <summary>
/// 语言, 与 LanguageConfig 的列名一致
/// </summary>
public enum LanguageType
{
    zh_cn,
    zh_tw,
    en,
}
