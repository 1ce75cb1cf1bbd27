// Stand-in for the ad network's SDK: every ad is shown at once and watched to the end.
public static class AdNetwork
{
    public static void Show(string placement, System.Action<bool> finished)
    {
        System.Console.WriteLine("Ad shown: " + placement);
        finished?.Invoke(true);
    }
}
