/// <summary>
/// エフェクト ファイル名
/// </summary>
public class aeEffectFileName {
	/// <summary>
	/// Each value's ToString() is the key aeEffectFile matches, so renaming a value changes the
	/// lookup name.
	/// </summary>
	public enum eList
	{
        FeverParticle,
        ResultParticle,

        Boil,
        Fry,
        Beat,
        Sprinkle,
        Cut,

        InputExcellentPar,
        InputGoodPar,

        InputExcellent,
        InputGood,
        InputMiss,

    }
}
