/// <summary>
/// Member names serve as sprite file names, because the Regist overloads pass eList values through
/// ToString.
/// </summary>
public class aeAnimationSpriteFileName {
    public enum eList {
        Test1,
        Test2,
    }
}
