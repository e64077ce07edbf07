/*
 * The child's inventory shared between the company's games. This game keeps its items (launchers,
 * skippers, gold) in pair data, so Init, called after a child logs in, has nothing to fetch.
 */
public static class CommonInventoryData
{
    public static void Init()
    {
    }
}
