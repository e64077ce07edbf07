/*
 * How a sound plays: its pool, whether it loops, its volume and pitch. The priority ranks it in its
 * pool; pools here have a channel for every sound, so no sound is ever pushed out.
 */
public class SnSettings
{
    public bool _Loop;
    public float _MaxVolume = 1f;
    public float _MinVolume;
    public float _Pitch = 1f;
    public string _Pool;
    public int _Priority;
}
