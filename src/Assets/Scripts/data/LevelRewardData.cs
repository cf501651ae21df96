/*
 * Wraps the level reward list that is saved and loaded as JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class LevelRewardData {
     public List<LevelRewardInfo> list = new List<LevelRewardInfo>();
}
