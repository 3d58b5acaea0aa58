/// <summary>
/// Builds piece sprite names as a four-digit sequence plus "s", e.g. 7 gives "0007s". The large and
/// cut-in names are fixed whatever the piece.
/// </summary>
public class AppModulePieceHelper
{
	public AppModulePieceHelper()
	{
	}
	public static string GetSpriteName( AppPieceMasterData master )
	{
		return string.Format( "{0:D4}s" , master.GetRelItemSeq() );
	}
	public static string GetSpriteName( int seqNum )
	{
		return string.Format( "{0:D4}s" , seqNum );
	}
	public static string GetLargeName( AppPieceMasterData master )
	{
		return "0001l";
	}
	public static string GetCutInName( AppPieceMasterData master )
	{
		return "cutin_up1";
	}
}
