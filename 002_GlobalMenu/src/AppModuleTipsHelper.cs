/// <summary>
/// Builds the icon sprite name and the atlas name for a tips master record from a fixed prefix plus
/// the record's id or id string, and uses 9999 when the record is null.
/// </summary>
public class AppModuleTipsHelper
{
    /// <summary>
    /// アイコンのスプライト名を返す
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetIconSpriteName(AppTipsMasterData master)
    {
        return string.Format("ss_{0}",(null==master? "9999":master.GetId().ToString()));
    }
    public static string GetIconAtlasName(AppTipsMasterData master)
    {
        return string.Format("TP{0}",(null==master? "9999":master.GetDlrIdstr()));
    }
}
