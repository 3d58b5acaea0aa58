/*
 * Holds one level and experience curve: initial and maximum level, an experience exponent, and
 * limit-break caps. Each cap is a level with its own experience and growth coefficients, kept in
 * three parallel lists. SerializeToJson pads the lists with zeros to twenty entries, and
 * UnserializeFrom drops each cap whose level is not above zero, so the padding disappears on
 * reload. CalculateExpRatio and CalculateGrothEffectRatio place a level ratio (0 at the initial
 * level, 1 at the maximum) into a cap segment by scanning caps from last to first. This needs
 * equal-length lists sorted by rising cap level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////
//! レベル経験値パラメータマスターデータ.
public class AppLvexpMasterData : aeBase , AppIMasterData
{
	//----------------------------------
	// 定数.
	//----------------------------------
	public const int	LIMIT_BREAK_NUM_MAX	 = 20; //!< 限界突破の最大数.

	//----------------------------------
	// メンバー変数.
	//----------------------------------
	int						m_id;				// レベル経験値パラメータID.
	string					m_name;				// レベル経験値パラメータ.
	int						m_level_init;		// 初期レベル.
	int						m_level_max;		// レベル最大数.
	/// <summary>
	/// Cap levels in list order; entry i pairs with entry i of m_cap_exp_coefs and
	/// m_cap_growth_coefs.
	/// </summary>
	List<int>				m_cap_levels;		// 限界突破(突破レベル).
	List<float>				m_cap_exp_coefs;	// 限界突破(経験値補正値)
	/// <summary>
	/// Exponent applied to the level ratio in CalculateExpRatio: 2 turns a ratio of 0.5 into 0.25.
	/// </summary>
	float					m_exp_coef;			// 経験値補正値.
	List<float>				m_cap_growth_coefs;	// 限界突破(成長補正値)

	//----------------------------------
	// 関数.
	//----------------------------------
	//! constructor.
	public AppLvexpMasterData() : base()
	{
		// CopyFrom and UnserializeFrom clear and refill these same lists rather than replacing
		// them, so lists handed out by the getters keep tracking the record.
		m_cap_levels		= new List<int>();
		m_cap_exp_coefs		= new List<float>();
		m_cap_growth_coefs	= new List<float>();
		InnerClear();
	}
	
	//! destructor.
	override public void Dispose()
	{
		InnerClear();
		// After this the lists are null, so the instance should not be cleared, copied into or
		// loaded again.
		m_cap_levels		= null;
		m_cap_exp_coefs		= null;
		m_cap_growth_coefs	= null;
		base.Dispose();
	}

	//! AppIMasterData から継承したデータをクラスに戻すための名前.
	public string GetClassName()
	{
		return "Lvexp";
	}

	//! AppIMasterData から継承した、キャッシュのキーを返す関数.
	public string GetCacheIdentifier()
	{
		return this.GetClassName() + "_" + this.GetId();	// キャッシュは左記の識別子を使用.
	}

	//! データを初期化する.
	public void Clear()
	{
		this.InnerClear();
	}
	
	void InnerClear()
	{
		m_id				= 0;
		m_name				= "";
		m_level_init		= 0;
		m_level_max			= 0;
		AppDataUtil.SafeDeepClearData( m_cap_levels );
		AppDataUtil.SafeDeepClearData( m_cap_exp_coefs );
		m_exp_coef			= 0.0f;
		AppDataUtil.SafeDeepClearData( m_cap_growth_coefs );
	}
	
	//! パラメータを渡し、自分を複製させる.
	public virtual void CopyFrom(object src)
	{
		System.Type ptype = src.GetType();
		if ((ptype.Equals(typeof(AppLvexpMasterData))) || (ptype.IsSubclassOf(typeof(AppLvexpMasterData)))) {
			// 同じクラスタイプ(派生クラス含む).
			AppLvexpMasterData pdata = (AppLvexpMasterData)src;
			
			m_id				= pdata.GetId();
			m_name				= pdata.GetName();
			m_level_init		= pdata.GetLevelInit();
			m_level_max			= pdata.GetLevelMax();
			// Copies values into this object's own lists, so afterwards the two records do not
			// share list instances.
			m_cap_levels.Clear();
			foreach( int value in pdata.GetCapLevels() ) {
				m_cap_levels.Add( value );
			}
			m_cap_exp_coefs.Clear();
			foreach( float value in pdata.GetCapExpCoefs() ) {
				m_cap_exp_coefs.Add( value );
			}
			m_exp_coef			= pdata.GetExpCoef();
			m_cap_growth_coefs.Clear();
			foreach( float value in pdata.GetCapGrowthCoefs() ) {
				m_cap_growth_coefs.Add( value );
			}
		} else {
			// サポートしていないタイプ.
		}
	}
	
	/* シリアライズ後のjsonの例.
	  const data_json = {
	      "id"				: 1,				// レベル経験値パラメータID.
	      "name"			: "グルメ",			// レベル経験値パラメータ.
	      "level_init"		: 0,				// 初期レベル.
	      "level_max"		: 0,				// レベル最大数.
	      "cap_level"		: [ 0, 0, 0, 0 ],	// 限界突破(突破レベル).
	      "cap_exp_coef"	: [ 0, 0, 0, 0 ],	// 限界突破(経験値補正値)
	      "exp_coef"		: 0,				// 経験値補正値.
	      "cap_growth_coef"	: [ 0, 0, 0, 0 ],	// 限界突破(成長補正値)
	  };
	*/
	//! パラメータを json object へ変換
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData json = aeJson.aeJsonData.NewObjectJsonData();
		List<int>	save_cap_levels		= new List<int>();
		List<float>	save_cap_exp_coefs	= new List<float>();
		List<float>	save_cap_growth_coefs	= new List<float>();
		
		AppDataUtil.SetIntValue(json,    "id",				m_id);
		AppDataUtil.SetStringValue(json, "name",			m_name);
		AppDataUtil.SetIntValue(json,    "level_init",		m_level_init);
		AppDataUtil.SetIntValue(json,    "level_max",		m_level_max);

		// Pads to LIMIT_BREAK_NUM_MAX: three caps become those three values followed by seventeen
		// zeros. More than twenty caps are all written with no padding.
		save_cap_levels.Clear();
		int count = 0;
		foreach( int value in m_cap_levels ) {
			save_cap_levels.Add( value );
			count++;
		}
		for( ; count < LIMIT_BREAK_NUM_MAX; count++) {
			save_cap_levels.Add( 0 );
		}
		AppDataUtil.SetIntValues(json,   "cap_level",		save_cap_levels,     AppDataConst.eRefkeyMode.Normal);
		save_cap_exp_coefs.Clear();
		count = 0;
		foreach( float value in m_cap_exp_coefs ) {
			save_cap_exp_coefs.Add( value );
			count++;
		}
		for( ; count < LIMIT_BREAK_NUM_MAX; count++) {
			save_cap_exp_coefs.Add( 0.0f );
		}
		AppDataUtil.SetFloatValues(json,   "cap_exp_coef",	save_cap_exp_coefs,  AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetFloatValue(json,  "exp_coef",		m_exp_coef);
		save_cap_growth_coefs.Clear();
		count = 0;
		foreach( float value in m_cap_growth_coefs ) {
			save_cap_growth_coefs.Add( value );
			count++;
		}
		for( ; count < LIMIT_BREAK_NUM_MAX; count++) {
			save_cap_growth_coefs.Add( 0.0f );
		}
		AppDataUtil.SetFloatValues(json,   "cap_growth_coef", save_cap_growth_coefs,  AppDataConst.eRefkeyMode.Normal);

		return json;
	}
	
	/* シリアライズ前のjsonの例.
	  const data_json = [{
	      "id"				: 1,				// レベル経験値パラメータID.
	      "name"			: "グルメ",			// レベル経験値パラメータ.
	      "level_init"		: 0,				// 初期レベル.
	      "level_max"		: 0,				// レベル最大数.
	      "cap_level"		: [ 0, 0, 0, 0 ],	// 限界突破(突破レベル).
	      "cap_exp_coef"	: [ 0, 0, 0, 0 ],	// 限界突破(経験値補正値)
	      "exp_coef"		: 0,				// 経験値補正値.
	      "cap_growth_coef"	: [ 0, 0, 0, 0 ],	// 限界突破(成長補正値)
	  }];
	*/
	//! json からパラメータを取得
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		List<int>	load_cap_levels		= new List<int>();
		List<float>	load_cap_exp_coefs	= new List<float>();
		List<float> load_cap_growth_coefs = new List<float>();

		m_id				= AppDataUtil.GetIntValue(    src_data, "id",				must_exists );
		m_name				= AppDataUtil.GetStringValue( src_data, "name",				must_exists );
		m_level_init		= AppDataUtil.GetIntValue(    src_data, "level_init",		must_exists );
		m_level_max			= AppDataUtil.GetIntValue(    src_data, "level_max",		must_exists );

		AppDataUtil.GetIntValues(   load_cap_levels,		src_data, "cap_level",		LIMIT_BREAK_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		AppDataUtil.GetFloatValues( load_cap_exp_coefs,		src_data, "cap_exp_coef",	LIMIT_BREAK_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		AppDataUtil.GetFloatValues( load_cap_growth_coefs,	src_data, "cap_growth_coef",	LIMIT_BREAK_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );

		m_cap_levels.Clear();
		m_cap_exp_coefs.Clear();
		m_cap_growth_coefs.Clear();

		// Keeps only caps with a level above zero and takes both coefficients from the same index:
		// levels [10, 0, 20] keep indices 0 and 2. Both coefficient arrays must be at least as
		// long as the level array, or indexing throws.
		int count = 0;
		foreach( int cap_level in load_cap_levels ) {
			if( cap_level > 0 ) {
				m_cap_levels.Add( cap_level );
				m_cap_exp_coefs.Add( load_cap_exp_coefs[ count ] );
				m_cap_growth_coefs.Add( load_cap_growth_coefs[ count ] );
			}
			count++;
		}
		
		m_exp_coef			= AppDataUtil.GetFloatValue(  src_data, "exp_coef",			must_exists );
	}
	
	//------------------------------------------------
	// プロパティ
	//------------------------------------------------
	/*!
		@brief レベル経験値パラメータID.
	*/
	public int GetId() { return m_id; }
	public void SetId(int id) { m_id = id; }

	/*!
		@brief レベル経験値パラメータ.
	*/
	public string GetName() { return m_name; }
	public void SetName(string name) { m_name = name; }

	/*!
		@brief 初期レベル.
	*/
	public int GetLevelInit() { return m_level_init; }
	public void SetLevelInit(int level_init) { m_level_init = level_init; }

	/*!
		@brief レベル最大数.
	*/
	public int GetLevelMax() { return m_level_max; }
	public void SetLevelMax(int level_max) { m_level_max = level_max; }

	/*!
		@brief 限界突破(突破レベル).
	*/
	public List<int> GetCapLevels()
	{
		// Returns the live list, not a copy; a caller's changes alter this record and both
		// calculations.
		return m_cap_levels;
	}

	/*!
		@brief 限界突破(経験値補正値).
	*/
	public List<float> GetCapExpCoefs()
	{
		return m_cap_exp_coefs;
	}

	/*!
		@brief 経験値補正値.
	*/
	public float GetExpCoef() { return m_exp_coef; }
	public void SetExpCoef(float exp_coef) { m_exp_coef = exp_coef; }

	/*!
		@brief 限界突破(成長補正値).
	*/
	public List<float> GetCapGrowthCoefs()
	{
		return m_cap_growth_coefs;
	}
	public void SetCapGrowthCoefs( List<float> cap_growth_coefs )
	{
		// Stores the caller's list itself. It must be at least as long as m_cap_levels, because
		// CalculateGrothEffectRatio indexes both lists with the same i.
		m_cap_growth_coefs = cap_growth_coefs;
	}

	//------------------------------------------------
	// アルゴリズム.
	//------------------------------------------------
	/*!
		@brief レベル割合に対する経験値割合を計算する.
		@param[in] level_ratio	現在のレベル割合.
		@return 経験値割合.

	    経験値割合 = ( レベル割合 ^ 経験値補正値 ) * ( 1 + 限界突破値(経験値補正) * 突破区間内の残り割合 )

	    cap_parameterの構成例.
	    "cap_level"		: [ 10 , 20 , 30 , 40 ] ,	// 限界突破値(レベル)
	    "cap_exp_coef"	: [ 1.2, 1.4, 1.6, 1.8 ] ,	// 限界突破値(経験値補正)
	 */
	//-----------------------------------------------------------------
	public double CalculateExpRatio( double level_ratio )
	{
		double exp_ratio = 0.0;
		
		if( level_ratio > 0.0 ) {
			// Equals level_ratio raised to the exp coefficient; a ratio of 0 or below leaves 0,
			// since the log is taken only for positive ratios. With coefficient 2 and ratio 0.25
			// the base is 0.0625.
			exp_ratio = System.Math.Pow( System.Math.E, System.Math.Log( level_ratio ) * (double)this.GetExpCoef() );
		}
		
		int level_length = this.GetLevelMax()-this.GetLevelInit();
		// Above 1.0 no cap segment applies and the plain power is returned.
		if( level_ratio <= 1.0 ) {
			List<int>   cap_level_list = this.GetCapLevels();
			List<float> cap_coef_list = this.GetCapExpCoefs();
			
			double lv_next = 1.0;
			// Scans from the highest cap down, and lv_next holds the ratio where the segment above
			// ends (1.0 for the last cap). Example: init 0, max 100, caps [10, 20, 30, 40] with
			// coefs [1.2, 1.4, 1.6, 1.8] and ratio 0.25. Caps 40 and 30 are passed over, and cap
			// 20 (ratio 0.2) matches with lv_next 0.3.
			for( int i=cap_level_list.Count-1; i>=0; i-- ) {
				int		cap_level = cap_level_list[ i ];
				int		lv_first  = (cap_level-this.GetLevelInit());
				double	lv_cap    = (double)lv_first/(double)level_length;
				if( level_ratio >= lv_cap ) {
					float	cap_coef = cap_coef_list[ i ];
					// Runs from 1 at the start of the segment toward 0 at its end. In the example,
					// 1 - (0.05 / 0.1) = 0.5, so the result is multiplied by 1 + 1.4 * 0.5 = 1.7,
					// giving 0.10625. A ratio below the first cap gets no multiplier.
					double	level_cap_ratio = 1.0-((level_ratio-lv_cap)/(lv_next-lv_cap));
					exp_ratio *= 1.0 + (cap_coef * level_cap_ratio);
					break;
				}
				lv_next = lv_cap;
			}
		}
		
		return exp_ratio;
	}

	/*!
		@brief 成長に対する影響割合を計算する.
		@param[in] level_ratio	現在のレベル割合.
		@param[in] limit_break_num	限界突破回数.
		@return 影響割合.
	 */
	//-----------------------------------------------------------------
	public double CalculateGrothEffectRatio( double level_ratio, int limit_break_num )
	{
		// Stays 1.0, meaning no effect, for ratios above 1.0, ratios below the first cap, and caps
		// not yet broken.
		double effect_ratio = 1.0;

		int level_length = this.GetLevelMax()-this.GetLevelInit();
		if( level_ratio <= 1.0 ) {
			List<int>   cap_level_list = this.GetCapLevels();
			List<float> cap_coef_list = this.GetCapGrowthCoefs();
			
			double lv_next = 1.0;
			for( int i=cap_level_list.Count-1; i>=0; i-- ) {
				int		cap_level = cap_level_list[ i ];
				int		lv_first  = (cap_level-this.GetLevelInit());
				double	lv_cap    = (double)lv_first/(double)level_length;
				if( level_ratio >= lv_cap ) {
					float	cap_coef = cap_coef_list[ i ];
					// Only a cap whose index is below limit_break_num counts as broken. With the
					// example ratio 0.25 matching index 1, limit_break_num 1 leaves 1.0, while 2
					// gives 1 + coef * 0.5. Unlike the experience curve, this sets the result
					// rather than multiplying it.
					if( limit_break_num > i ) {
						double	level_cap_ratio = 1.0-((level_ratio-lv_cap)/(lv_next-lv_cap));
						effect_ratio = 1.0 + (cap_coef * level_cap_ratio);
					}
					break;
				}
				lv_next = lv_cap;
			}
		}
		
		return effect_ratio;
	}

	/*!
		@brief 限界突破最大数を取得.
	*/
	//-----------------------------------------------------------------
	public int GetLimitBreakNumMax()
	{
		// Counts the caps held, which after UnserializeFrom are only those with a level above
		// zero, not LIMIT_BREAK_NUM_MAX.
		List<int> list = this.GetCapLevels();
		return list.Count;
	}
}
