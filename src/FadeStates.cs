/// <summary>
/// States a FadeScreen reports; SplashScreenScene polls the two FINISHED values.
/// </summary>
public enum FadeStates : int
{
	IDLE,
	FADE_IN,
	FADE_OUT,
	FADE_IN_FINISHED,
	FADE_OUT_FINISHED
}
