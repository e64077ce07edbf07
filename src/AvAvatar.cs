/*
 * The avatar system's object for the player. This game shows no avatar in its scenes: a child's
 * avatar lives on the server (AvatarData) and its display name in UserInfo, so Destroy, called when
 * the game settings start over, has no object to remove.
 */
public class AvAvatar
{
    public static void Destroy()
    {
    }
}
