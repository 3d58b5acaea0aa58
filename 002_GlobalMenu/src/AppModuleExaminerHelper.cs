/// <summary>
/// Produces sprite names for examiner images. Every method except the reaction one calls
/// GetDlrIdstr on its master, so the master must be non-null there.
/// </summary>
public class AppModuleExaminerHelper
{
	public AppModuleExaminerHelper()
	{
	}

	public static string GetLargeSpriteName(AppExaminerMasterData master)
	{
		return string.Format("detail", master.GetDlrIdstr());
	}

	public static string GetReactionSpriteName(AppExaminerMasterData examiner_master, AppDishMasterData dish_master)
	{
		// A null examiner defaults to person type 11 and a null dish to cutlery type 1, so this
		// name is always produced.
		int gen_person_type = examiner_master == null ? 11 : examiner_master.GetGenPersonType();
		int cutlery_type = dish_master == null ? 1 : dish_master.GetCutleryType();
		// Both values are zero-padded to two digits, e.g. person type 12 and cutlery 3 give
		// "1203".
		return string.Format("{0:D2}{1:D2}", gen_person_type, cutlery_type);
	}

	public static string GetCutInSpriteName(AppExaminerMasterData master)
	{
		return string.Format("cut", master.GetDlrIdstr());
	}

	public static string GetEatingSpriteName(AppExaminerMasterData master)
	{
		return string.Format("eating", master.GetDlrIdstr());
	}

	public static string GetLipSpriteName(AppExaminerMasterData master)
	{
		return string.Format("lip", master.GetDlrIdstr());
	}

	public static string GetCutInS1SpriteName(AppExaminerMasterData master)
	{
		return string.Format("cutin_sq", master.GetDlrIdstr());
	}

	public static string GetCutInW1SpriteName(AppExaminerMasterData master)
	{
		return string.Format("cutin_w1", master.GetDlrIdstr());
	}

	public static string GetCutInW2SpriteName(AppExaminerMasterData master)
	{
		return string.Format("cutin_w2", master.GetDlrIdstr());
	}
}
