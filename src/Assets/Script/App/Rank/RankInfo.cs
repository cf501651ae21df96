/*
 * Holds one leaderboard entry. Setting Rank or RewardState raises a named property event through
 * changeProperty, and config is left out of JSON.
 */
using Newtonsoft.Json;

public class RankInfo : IData
{
    public const string RANK_CHANGE = "rank-change";

    private int rank;
    public int Rank
    {
        get { return rank; }
        set
        {
            // Rank raises RANK_CHANGE only when the value differs, so assigning the same rank is
            // silent.
            if (rank != value)
            {
                rank = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }
    public int KillCount;
    public int WinCount;
    public int InitParam;
    public string Name;
    public int Dan;
    
    public const string REWARD_CHANGE = "reward-change";

    private int rewardState;

    public int RewardState
    {
        get
        {
            return rewardState;
        }
        set
        {
            // Unlike Rank, RewardState raises REWARD_CHANGE on every assignment, even when the
            // value is unchanged.
            rewardState = value;
            changeProperty(REWARD_CHANGE);
        }
    }

    public int LastRewardId;

    public int PreviewReward;

    public int AIConfigID;

    [JsonIgnore]
    public RankAIConfig config;
}
