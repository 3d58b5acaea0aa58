// Stand-in for the Growthbeat / Growth Push SDK (Growthbeat, GrowthPush): push notifications and
// event tracking. It takes its calls and records and sends nothing; no device token is ever given.
public class Growthbeat
{
	private static Growthbeat s_instance = new Growthbeat();

	public static Growthbeat GetInstance()
	{
		return s_instance;
	}

	public void Initialize(string applicationId, string credentialId)
	{
	}

	public void Start()
	{
	}

	public void Stop()
	{
	}

	public void SetLoggerSilent(bool silent)
	{
	}
}

public class GrowthPush
{
	public enum Environment
	{
		Unknown = 0,
		Development = 1,
		Production = 2,
	}

	private static GrowthPush s_instance = new GrowthPush();

	public static GrowthPush GetInstance()
	{
		return s_instance;
	}

	public void RequestDeviceToken(string senderId, Environment environment)
	{
	}

	public void ClearBadge()
	{
	}

	public void TrackEvent(string name)
	{
	}

	public void SetTag(string name, string value)
	{
	}

	public void SetDeviceTags()
	{
	}
}
