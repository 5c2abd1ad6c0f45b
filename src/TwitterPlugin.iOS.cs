/// <summary>
/// Tweet hands the text unchanged to the native tweet function.
/// </summary>
public static class Twitter
{
	//	private C function to extern.
	extern private static void tweet(string text);
	
	
	//	public wrapper function
	public static void Tweet(string text)
	{
		tweet(text);
	}
}
