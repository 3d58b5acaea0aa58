// The start: plays the engine player's part (written with the issue on the start).
static class Program
{
	static int Main(string[] args)
	{
		return 0;
	}
}
