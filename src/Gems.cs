/// <summary>
/// The six gem product ids of the store and the diamonds each one gives.
/// </summary>
public static class Gems
{
    public const string BLUE_GEM = "blue_gem";
    public const string RED_GEM = "red_gem";
    public const string GREEN_GEM = "green_gem";
    public const string PINK_GEM = "pink_gem";
    public const string YELLOW_GEM = "yellow_gem";
    public const string PURPLE_GEM = "purple_gem";

    public static readonly string[] All = { BLUE_GEM, RED_GEM, GREEN_GEM, PINK_GEM, YELLOW_GEM, PURPLE_GEM };

    static readonly int[] DiamondCounts = { 10, 25, 50, 100, 250, 500 };

    public static int Diamonds(string id)
    {
        return DiamondCounts[System.Array.IndexOf(All, id)];
    }
}
