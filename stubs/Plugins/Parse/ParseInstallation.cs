// Stand-in for the Parse SDK's ParseInstallation: this device's installation row, saved like any other
// object of the Parse stand-in (see ParseObject).
namespace Parse {
	public class ParseInstallation : ParseObject {
		private static ParseInstallation currentInstallation;

		private ParseInstallation() : base("_Installation") {
		}

		public static ParseInstallation CurrentInstallation {
			get {
				lock (ParseStorage.Sync) {
					if (currentInstallation == null) {
						currentInstallation = new ParseInstallation();
					}
					return currentInstallation;
				}
			}
		}
	}
}
