// Stand-in for the native root-detection plugin (aeNativeRootDetector): no native code runs here,
// so it answers "not rooted".
public class aeNativeRootDetector
{
	public static bool IsRunningRootUser()
	{
		return false;
	}
}
