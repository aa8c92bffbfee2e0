// Stands in for the ad service's SDK: it shows no ad and prints the request.
namespace ChartboostSDK {
	public enum CBLocation { Default, MainMenu }

	public static class Chartboost {
		public static void showInterstitial(CBLocation location) {
			System.Console.WriteLine("ad: interstitial at " + location);
		}
	}
}
