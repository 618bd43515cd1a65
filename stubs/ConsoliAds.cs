// Stand-in for the ConsoliAds ad SDK, an ad service: it shows no ad and prints each request.
public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public void initialize(bool userConsent) => System.Console.WriteLine("ConsoliAds initialize " + userConsent);

    public void ShowBanner(int index) => System.Console.WriteLine("ConsoliAds banner " + index);

    public void ShowInterstitial(int index) => System.Console.WriteLine("ConsoliAds interstitial " + index);
}
