/*
 * Localisation row keyed by ID, with zh_cn, zh_tw and en text properties that each have an
 * initialiser.
 */
using System;

[Serializable]
public class LanguageConfig
{
    public string ID { get; set; } = "";
    public string zh_cn { get; set; } = "";
    public string zh_tw { get; set; } = "";
    public string en { get; set; } = "";
}
