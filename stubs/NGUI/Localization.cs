// Stand-in for NGUI 2.x: Localization. No language file ships with the game, so each key stands
// for its own text.
public class Localization
{
	static Localization mInstance;

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization();
			return mInstance;
		}
	}

	public string Get(string key)
	{
		return key;
	}
}
