// Stand-in for the Chartboost SDK's CBLocation: names the place in the game where an ad is asked for.
namespace ChartboostSDK {
	public sealed class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name) {
			this.name = name;
		}

		public override string ToString() {
			return name;
		}
	}
}
