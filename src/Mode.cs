/// <summary>
/// Serializable playback modes: stop, forward or reverse as one-shot or looping, and ping-pong.
/// </summary>
[System.Serializable]
public enum Mode
{
	STOP,
	FORWARD_ONESHOT,
	FORWARD_INFINITE,
	REVERSE_ONESHOT,
	REVERSE_INFINITE,
	PINGPONG
};
