/// <summary>
/// Exposes one compile-time string constant used as a leaderboard identifier.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_score = "LEADERBOARD_ID_PLACEHOLDER";
}
