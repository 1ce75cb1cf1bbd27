// Stand-in for the phone's native share sheet: prints the URL it shares.
public static class NativeUtils
{
    public static void ShareUrl(string url) { System.Console.WriteLine("Share " + url); }
}
