/// <summary>
/// Holds one constant leaderboard identifier string, exposed as leaderboard_levels.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_levels = "YOUR_LEADERBOARD_ID";
}
