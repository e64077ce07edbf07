/*
 * The product's per-user data that the framework can cache from the server. This game keeps its
 * progress in pair data instead, so nothing is cached and Destroy, called when the game settings
 * start over, has nothing to drop.
 */
public class ProductData
{
    public static void Destroy()
    {
    }
}
