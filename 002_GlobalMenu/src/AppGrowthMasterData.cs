//================================================================================
/*!
    @file   AppGrowthMasterData.cs

    @brief  成長タイプ定義
*/
//================================================================================
//====================================================================================================
/*!
    @brief  成長補正情報
*/
//====================================================================================================
public class AppGrowthMasterData : aeBase, AppIMasterData {
    //--------------------------------------------------
    // public:

    /// 係数数
    public const int COEF_NUM = 8;

    // コンストラクタ
    public AppGrowthMasterData() {
        // The list is created before InnerClear, so clearing, CopyFrom and UnserializeFrom have a
        // list to work on until Dispose sets it to null.
        m_coefs = new System.Collections.Generic.List<float>();
        InnerClear();
    }

    // 変異点
    private static double[] XJ = {
        -0.2,
        0.0,
        0.2,
        0.4,
        0.6,
        0.8,
        1.0,
        1.2,
        0.0,
    };

    // 行列
    private static double[] INV_UMAT = {
		 1.339745734, -0.358982937,  0.096186015, -0.025761124,  0.006858481, -0.001672800, -0.000167280 ,
        -0.358982937,  1.435931750, -0.384744062,  0.103044496, -0.027433924,  0.006691201,  0.000669120 ,
         0.096186015, -0.384744062,  1.442790231, -0.386416862,  0.102877216, -0.025092004, -0.002509200 ,
        -0.025761124,  0.103044496, -0.386416862,  1.442622951, -0.384074941,  0.093676815,  0.009367681 ,
         0.006858481, -0.027433924,  0.102877216, -0.384074941,  1.433422549, -0.349615256, -0.034961526 ,
        -0.001672800,  0.006691201, -0.025092004,  0.093676815, -0.349615256,  1.304784209,  0.130478421 ,
        -0.000167280,  0.000669120, -0.002509200,  0.009367681, -0.034961526,  0.130478421, -0.486952158 ,
    };

    // デストラクタ
    public override void Dispose() {
        // After the fields are cleared, the list reference is dropped. CopyFrom and
        // UnserializeFrom call m_coefs.Clear and so throw if used after Dispose, while GetCoef
        // then returns 0 for every index.
        InnerClear();
        m_coefs = null;
        // 基本クラスを破棄
        base.Dispose();
    }

    // クラス名取得(AppIMasterData)
    public string GetClassName() {
        // Used as the prefix for GetCacheIdentifier: an id of 2 gives Growth_2.
        return "Growth";
    }

    public string GetCacheIdentifier() {
        return GetClassName() + "_" + GetId();
    }

    // 内容を消去
    public void Clear() {
        InnerClear();
    }

    /// 内容を消去(実処理)
    private void InnerClear() {
        // Only id and name are reset directly; the coefficient list is handed to
        // AppDataUtil.SafeDeepClearData rather than replaced with a new list.
        m_id        = 0;
        m_name      = string.Empty;
        AppDataUtil.SafeDeepClearData( m_coefs );
    }

    // コピー
    public virtual void CopyFrom( object src ) {
        // A null src throws here. A src that is neither this type nor a subclass leaves id, name
        // and coefficients unchanged.
        System.Type src_type=src.GetType();
        if( src_type.Equals(typeof(AppGrowthMasterData)) ||
            src_type.IsSubclassOf(typeof(AppGrowthMasterData)) ) {
            AppGrowthMasterData src_data = (AppGrowthMasterData)src;

            m_id   = src_data.GetId();
            m_name = src_data.GetName();
            // The list is emptied and refilled element by element, so this object keeps its own
            // list rather than sharing the source's, and a later change to one does not reach the
            // other.
            m_coefs.Clear();
            foreach( float coef in src_data.GetCoefs() ) {
                m_coefs.Add(coef);
            }
        }
    }

    // JSON出力
    public aeJson.aeJsonData SerializeToJson() {
        //--------------------------------
        // 出力先を初期化
        aeJson.aeJsonData json_out = aeJson.aeJsonData.NewObjectJsonData();
        //--------------------------------
        // Workを初期化
        System.Collections.Generic.List<float> coef_wrk = new System.Collections.Generic.List<float>();


        // 基本ステータスを出力
        AppDataUtil.SetIntValue   ( json_out, "id",               m_id   );
        AppDataUtil.SetStringValue( json_out, "name",             m_name );

        // 形状データを出力
        coef_wrk.Clear();
        // cnt counts the stored coefficients so the loop below can pad to COEF_NUM. With 5 stored,
        // 3 zeros are appended to make 8 values; a list longer than 8 is written whole, with no
        // padding.
        int cnt = 0;
        foreach( float coef in m_coefs ) {
            coef_wrk.Add( coef );
            cnt++;
        }
        for( ; cnt<COEF_NUM; ++cnt ) {
            coef_wrk.Add( 0.0f );
        }
        // The padded list is written as the float array under coef, the key UnserializeFrom reads.
        AppDataUtil.SetFloatValues( json_out, "coef", coef_wrk, AppDataConst.eRefkeyMode.Normal );

        return json_out;

    }

    // JSON入力
    public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {
        //--------------------------------
        // Workを初期化
        System.Collections.Generic.List<float> coef_wrk = new System.Collections.Generic.List<float>();


        // id and name follow the caller's must_exists.
        m_id   = AppDataUtil.GetIntValue(   src_data, "id",   must_exists );
        m_name = AppDataUtil.GetStringValue(src_data, "name", must_exists );

        // 形状データを読み込む

        AppDataUtil.GetFloatValues(coef_wrk, src_data, "coef", COEF_NUM, must_exists, AppDataConst.eRefkeyMode.Normal);
        // m_coefs is replaced only after GetFloatValues has filled the work list, and it takes
        // whatever coef_wrk holds at that point.
        m_coefs.Clear();
        foreach( float coef in coef_wrk ) {
            m_coefs.Add( coef );
        }
    }

    // メンバ変数:m_id アクセッサ
    public int GetId(){ return m_id; }
    public void SetId(int id){ m_id = id; }

    // メンバ変数:m_name アクセッサ
    public string GetName(){ return m_name; }
    public void SetName(string name){ m_name = name; }

    // メンバ変数:m_coefs アクセッサ
    public System.Collections.Generic.List<float> GetCoefs(){ return m_coefs; }

    // m_coefsを安全に取得
    public float GetCoef(int idx){
        // Returns 0 for a null list (as after Dispose), a negative index or an index past the end.
        // This lets CalculateGrowthRatio read the neighbour at index 8 without its own bounds
        // checks.
        if( (null == m_coefs) || 
            (0 > idx) || 
            (idx >= m_coefs.Count) ) {
            return 0.0f;
        }
        return m_coefs[idx];
    }

    // 所定レベルにおける補正倍率を求める
    public double CalculateGrowthRatio(double level_ratio) {
        //--------------------------------
        double[] mvec = new double[COEF_NUM - 1];
        // mvec holds 7 values, one per point i = 1..7. vec holds 8, with the last fixed to 0. iy,
        // jy, ky and ly each hold one polynomial coefficient per segment k = 0..6.
        double[] vec = new double[COEF_NUM];
        double[] iy = new double[COEF_NUM - 1];
        double[] jy = new double[COEF_NUM - 1];
        double[] ky = new double[COEF_NUM - 1];
        double[] ly = new double[COEF_NUM - 1];
        //--------------------------------
        // 添字の説明
        //   i : IN= 0～7
        //   j : IJ= 0～49
        //   k : INT=0〜6
        int i, k;
        double t1, t2;
        // For each point i, mvec is six times the change in slope between the segment to its right
        // and the segment to its left, using the XJ spacings as the run.
        for (k = 0; k < (COEF_NUM - 1); k++) {
            i = k + 1;
            t1 = XJ[i + 1] - XJ[i];
            t2 = XJ[i] - XJ[i - 1];
            mvec[k] = 6.0 * ((GetCoef(i + 1) - GetCoef(i)) / t1 - (GetCoef(i) - GetCoef(i - 1)) / t2);
        }
        //--------------------------------
        // t = ³σ^(-1) * mvecを求める
        int ij = 0;
        int j;
        // vec = INV_UMAT times mvec, reading INV_UMAT as a 7 by 7 row-major table. ij steps
        // through its 49 entries in order, one row j at a time.
        for (j = 0; j < (COEF_NUM - 1); j++) {
            vec[j] = 0.0;
            for (i = 0; i < (COEF_NUM - 1); i++) {
                vec[j] += INV_UMAT[ij] * mvec[i];
                ij++;
            }
        }
        // vec's eighth entry is set to 0 explicitly because it is read as vec[k + 1] when k is 6.
        vec[(COEF_NUM - 1)] = 0.0;
        //--------------------------------
        // ABCD砲を求める
        int mp;
        // For segment k, which starts at XJ[k + 1], iy, jy, ky and ly become the constant, linear,
        // quadratic and cubic terms of a polynomial in the offset from that point.
        for (k = 0; k < (COEF_NUM - 1); k++) {
            mp = k + 1;
            //--------------------------------
            // 2..6点の高さの実測値
            iy[k] = GetCoef(mp);
            //--------------------------------
            // 2..6点の本来の傾きを実測値から求める
            jy[k] = ((GetCoef(mp + 1) - GetCoef(mp)) / (XJ[mp + 1] - XJ[mp])
                        - (XJ[mp + 1] - XJ[mp])
                        * (2.0 * vec[k] + vec[k + 1]) / 6.0);
            //--------------------------------
            ky[k] = vec[k] / 2.0;
            ly[k] = (vec[k + 1] - vec[k]) / (6.0 * (XJ[mp + 1] - XJ[mp]));
        }

        double answer;

        // kt stays 0 when no XJ[kn] with kn from 7 down to 2 is below level_ratio, so every value
        // up to 0.2, negatives included, uses segment 0.
        int kt = 0;
        int kn;
        //--------------------------------
        // k　が小さな値からダメだったら抜ける
        for (kn = (COEF_NUM - 1); kn > 1; kn--) {
            // The test is a strict >, so a value equal to a point falls in the lower segment. 0.4
            // fails at kn = 3 and passes at kn = 2, giving kt = 1 and offset 0.2; 0.5 gives kt = 2
            // and offset 0.1 from XJ[3].
            if (level_ratio > XJ[kn]) {
                kt = kn - 1;
                break;
            }
        }
        //--------------------------------
        double  ss = level_ratio - XJ[kt + 1];
        // ss is the offset from the segment's start point and tt holds its running powers, so the
        // sum below is iy + jy times ss + ky times ss squared + ly times ss cubed. A level_ratio
        // of 1.3 lands in kt = 6 with ss = 0.1, past the last point.
        double  tt = ss;
        //--------------------------------
        // 元の位置(0)からの距離
        answer = iy[kt];
        //--------------------------------
        // 接線の傾きによる距離
        answer += jy[kt] * tt;
        //--------------------------------
        tt *= ss;
        //--------------------------------
        // 接線の加速度
        answer += ky[kt] * tt;
        //--------------------------------
        tt *= ss;
        //--------------------------------
        // 接線の加加速度
        answer += ly[kt] * tt;
        //--------------------------------
        return answer;
    }

    //--------------------------------------------------
    // private:

    /// ＩＤ
    private int m_id;

    /// 名前
    private string m_name;

    // 形状パラメータ
    private System.Collections.Generic.List<float> m_coefs;
};
