// Stand-in for the Partytrack ad-tracking SDK's Partytrack class: it takes its calls and records
// and sends nothing.
public class Partytrack
{
	public static void start(int appId, string appKey)
	{
	}

	public static void sendEvent(int eventId)
	{
	}

	public static void sendPayment(string itemName, int itemNum, string currency, double amount)
	{
	}
}
