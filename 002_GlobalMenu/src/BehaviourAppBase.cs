/// <summary>
/// Holds three public integer step numbers, m_rno0 to m_rno2, which callers set together through
/// SetRno, with the last two defaulting to 0, or one at a time through SetRno0, SetRno1 and
/// SetRno2.
/// </summary>
public class BehaviourAppBase
{
    public int m_rno0 = 0;
    public int m_rno1 = 0;
    public int m_rno2 = 0;

    /// <summary>
    /// リクエスト番号設定
    /// </summary>
    public void SetRno( int rno0, int rno1 = 0, int rno2 = 0 ) {
        m_rno0 = rno0;
        m_rno1 = rno1;
        m_rno2 = rno2;
    }

    /// <summary>
    /// リクエスト番号設定
    /// </summary>
    public void SetRno0( int rno0 ) {
        m_rno0 = rno0;
    }

    /// <summary>
    /// リクエスト番号設定
    /// </summary>
    public void SetRno1( int rno1 ) {
        m_rno1 = rno1;
    }

    /// <summary>
    /// リクエスト番号設定
    /// </summary>
    public void SetRno2( int rno2 ) {
        m_rno2 = rno2;
    }

}
