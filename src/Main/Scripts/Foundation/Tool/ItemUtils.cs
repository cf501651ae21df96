/*
 * Builds a pooled ItemInfo from a config id and fills in its quality and attribute entries along
 * one of three paths: fixed attributes with preset levels, rolled equipment attributes, or a plain
 * item at quality 1. Equipment then gets its skills set up and its attributes refreshed before
 * commit is called on the item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemUtils
{
    public static ItemInfo CreateItem(GameApp app, int id, int count, int level = 0, int quality = 0)
    {
        var i = app.configData.itemConfig[id];
        var item = ItemPool.Get();
        item.ID = id;
        item.count = count;
        item.config = i;
        item.state = false;
        item.level = level;
        // On the fixed path, Original[j] pairs with OriginalLevels[j], so OriginalLevels needs at
        // least as many entries as Original.
        if (i.OriginalLevels.Count > 0)
        {
            item.quality = i.Quality;
            for (int j = 0; j < item.config.Original.Count; j++)
            {
                AttributeInfo attributeInfo = new AttributeInfo();
                attributeInfo.id = item.config.Original[j];
                attributeInfo.level = item.config.OriginalLevels[j];
                item.attributes.Add(attributeInfo);
            }
        }
        else if (level > 0 && i.Type == ItemType.Equip)
        {
            item.quality = quality;
            if (item.config.Randoms.Count < quality)
            {
                AppLog.Log("装备品阶与属性条目不对应");
            }
            for (int j = 0; j < item.config.Original.Count; j++)
            {
                AttributeInfo attributeInfo = new AttributeInfo();
                attributeInfo.id = item.config.Original[j];
                item.attributes.Add(attributeInfo);
            }

            List<string> temp = new List<string>();
            // Capping the count at the number of distinct entries keeps the loop finite. For
            // example, Randoms [a, a, b] with quality 3 gives randomCount 2, so exactly a and b
            // are added and repeat draws are rerolled.
            int randomCount = Mathf.Min(quality, item.config.Randoms.Distinct().Count());
            while (temp.Count < randomCount)
            {
                string skillId = item.config.Randoms.GetRandomInList();
                if (temp.IndexOf(skillId) < 0)
                {
                    temp.Add(skillId);
                    AttributeInfo attributeInfo = new AttributeInfo();
                    attributeInfo.id = skillId;
                    item.attributes.Add(attributeInfo);
                }

            }

            // Each level-table row whose Skill matches an attribute on the item rolls that
            // attribute's level within Range[0]..Range[1]. Attributes without a matching row keep
            // their default level.
            List<AttributeConfig> attributeConfigs = app.configData.attributeByLevel[level];
            for (int j = 0; j < attributeConfigs.Count; j++)
            {
                AttributeInfo attributeInfo = item.GetAttributeInfoById(attributeConfigs[j].Skill);
                if (attributeInfo != null)
                {
                    attributeInfo.level = Utils.CountRoundRandom(attributeConfigs[j].Range[0], attributeConfigs[j].Range[1]);
                }
            }
        }
        else
        {
            item.quality = 1;
        }

        if (item.config.Type == ItemType.Equip)
        {
            SkillUtils.InitItemSkills(app, item);
            AttributeUtils.RefreshSingleAttribute(item);
        }

        item.commit();
        return item;
    }
}
