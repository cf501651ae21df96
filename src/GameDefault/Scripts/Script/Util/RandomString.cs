/*
 * Builds nicknames by joining a random adjective and a random noun from two fixed 16-entry tables.
 * getRandomNames keeps drawing until it has count names and skips repeats.
 */
using System.Collections.Generic;

/// <summary>
/// 随机昵称（AI 玩家、排行榜）：形容词 + 名词
/// </summary>
public static class RandomString
{
    private static readonly string[] FIRST = { "快乐的", "勇敢的", "沉默的", "无敌", "疯狂的", "孤独的", "暴躁的", "可爱的", "神秘的", "冷酷的", "机智的", "逍遥", "霸气", "飞天", "迷路的", "爱笑的" };

    private static readonly string[] LAST = { "小王子", "剑客", "大侠", "猎手", "少年", "战神", "小熊", "骑士", "刺客", "法师", "枪手", "浪人", "老虎", "船长", "胖虎", "阿飞" };

    public static string GetRandomName()
    {
        return FIRST[UnityEngine.Random.Range(0, FIRST.Length)] + LAST[UnityEngine.Random.Range(0, LAST.Length)];
    }

    /// <summary>
    /// count 个互不相同的昵称
    /// </summary>
    public static List<string> getRandomNames(int count)
    {
        List<string> names = new List<string>();
        int maxCount = FIRST.Length * LAST.Length;
        while (names.Count < count)
        {
            string name = GetRandomName();
            // Once the list holds as many names as there are table pairs, repeats are accepted;
            // this lets the loop end when count is larger than the number of pairs.
            if (!names.Contains(name) || names.Count >= maxCount)
            {
                names.Add(name);
            }
        }
        return names;
    }
}
