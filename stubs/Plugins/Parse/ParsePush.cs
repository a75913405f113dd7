// Stand-in for the Parse SDK's ParsePush: no push service reaches this machine, so the event is never
// raised.
using System;

namespace Parse {
	public class ParsePushNotificationEventArgs : EventArgs {
		public string StringPayload { get; private set; }
	}

	public static class ParsePush {
#pragma warning disable 67
		public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;
#pragma warning restore 67
	}
}
