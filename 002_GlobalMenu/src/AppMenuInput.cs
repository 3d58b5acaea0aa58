/*
 * Tracks up to two touches for menu screens through a lazily created singleton. Instance builds an
 * AppInput and hooks its start, move and end callbacks, which write into a shared static array of
 * sTouchInfo indexed by touch id; the public getters only read that array. Start resets a slot and
 * records the press time and position. Each move updates distances measured from the start point
 * and from the previous point. End clears the touching flag but keeps the hold time and the
 * largest start distance so they can be read after release. Release unregisters input, so the next
 * Instance call rebuilds everything.
 */
using UnityEngine;

//メニュー用入力制御クラス
public class AppMenuInput
{
	/// <summary>
	/// Per-touch record. Distances are either Manhattan sums |dx| + |dy| or single-axis lengths, in
	/// the coordinates that AppInput delivers.
	/// </summary>
	public struct sTouchInfo
	{
		//タッチ中フラグ
		public bool isTouch;
		//タッチポジション
		public Vector2 position;
		//フリック時ポジション
		public Vector2 stPosition;
		//タッチ開始時間
		public float pressStTime;
		//タッチ移動量
		public float magnitude;
		//タッチ開始時動かした量
		public float maxStMagnitude;
		//スクリーン解像度に準拠した際の量
		public float maxStMagnitudeScrRate;
		//長い座標のでかさ
		public float stLongestDistance;
		//最長X座標
		public float stLongestDistanceX;
		//最長Y座標
		public float stLongestDistanceY;
		//長い時のポジション
		public float stLongestPositionX;
		//長い時のポジション
		public float stLongestPositionY;
		//押された時間
		public float currentTapTime;//タップ中動かした量
		public float currentMaxMagnitude;
		
		//クリア
		public void Clear()
		{
			this.isTouch = false;
			// Sentinels: position starts at float.MinValue and stPosition at float.MaxValue, so an
			// unpressed slot holds no ordinary coordinate.
			this.position = new Vector2(float.MinValue, float.MinValue);
			this.stPosition = new Vector2(float.MaxValue, float.MaxValue);
			this.pressStTime = 0.0f;
			this.magnitude = 0.0f;
			this.maxStMagnitude = 0.0f;
            this.maxStMagnitudeScrRate = 0.0f;
            this.stLongestDistance = 0.0f;
			this.stLongestDistanceX = 0.0f;
			this.stLongestDistanceY = 0.0f;
            this.stLongestPositionX = 0.0f;
            this.stLongestPositionY = 0.0f;
            this.currentTapTime = 0.0f;
			this.currentMaxMagnitude = 0.0f;
		}
	}
	
	//シングルトン実装
	private static AppMenuInput m_instance = null;
	private AppMenuInput()
	{}

	//入力
	private static AppInput  m_input;
	//タップ情報までコントロールしちゃう
	private static sTouchInfo[] m_touchInfo;
	//スクリーンサイズ連動レート
	private static Vector2 m_screen_size_rate;

	//ロングタップかどうかの判定時間
	private readonly float LONG_TAP_TIME = 0.6f;

    /// <summary>
    /// Size of m_touchInfo; the id-taking getters return a default value for ids at or above it.
    /// </summary>
    private static readonly int MAX_TOUCH = 2;

	/// <summary>
	/// インスタンス取得
	/// </summary>
	/// <returns></returns>
	public static AppMenuInput Instance()
	{
		if(m_instance == null)
		{
			m_instance = new AppMenuInput ();
			// Release nulls m_instance but not m_input, so an AppInput left from an earlier
			// instance is unregistered here before it is replaced.
			if (m_input != null) 
			{
				m_input.UnRegist();
			}
			m_input = new AppInput (100, 100);

			// These three callbacks are the only code that writes touch slots.
			m_input.OnTouchStart = OnTouchStart;
			m_input.OnTouch = OnTouch;
			m_input.OnTouchEnd = OnTouchEnd;

			//スクリーンサイズ連動
			m_screen_size_rate = new Vector2(aeViewPort.GetScreenWidth()/Screen.width, aeViewPort.GetScreenHeight()/Screen.height);

			// m_screen_size_rate, computed just above, is the ratio of aeViewPort's screen size to
			// the device pixel size; OnTouch multiplies per-axis distances by it. The touch array
			// is created and cleared only here, whenever a new instance is built.
			m_touchInfo = new sTouchInfo[MAX_TOUCH];
			for (int i = 0; i < MAX_TOUCH; i++) 
            {
				m_touchInfo [i].Clear ();
			}
		}

		return m_instance;
	}
	/// <summary>
	/// 参照先の削除
	/// </summary>
	public void Release()
	{
		if(m_instance != null)
		{
			// After this, the next Instance call creates a fresh AppInput and clears all touch
			// slots.
			m_input.UnRegist();
			m_instance = null;
		}
	}

	//コールバック関数
	public void RegistFlickCallback(AppInput.FlickHandler prg)
	{
		//error
		if(m_input == null){
			return;
		}

		// Replaces any earlier flick handler. Calls made before Instance has run are ignored
		// because m_input is still null.
		m_input.OnFlick = prg;
	}
	public void ReleaseFlickCallback()
	{
		//error
		if(m_input == null){
			return;
		}
		
		m_input.OnFlick = null;
	}


	//状態取得
	public bool IsTouch(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return false;
		}

		return m_touchInfo[id].isTouch;
	}
    public Vector2 GetStartPosition(int id)
    {
        //max以上は無視
        if (id >= MAX_TOUCH)
        {
            return new Vector2(float.MinValue, float.MinValue);
        }

        return m_touchInfo[id].stPosition;
    }
    public Vector2 GetPosition(int id)
    {
        //max以上は無視
        if (id >= MAX_TOUCH)
        {
            return new Vector2(float.MinValue, float.MinValue);
        }

		return m_touchInfo[id].position;
	}
	public float GetTapTime(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return 0.0f;
		}

		//押されてないなら無視
		if( m_touchInfo[id].isTouch == false ){
			return 0.0f;
		}

		// Time.time is scaled game time, so held durations follow Time.timeScale.
		return Time.time - m_touchInfo[id].pressStTime;
	}
	//タップ時間からロングタップ判定
	public bool IsLongTap(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return false;
		}

		//押されてないなら無視
		if( m_touchInfo[id].isTouch == false ){
			return false;
		}

		// Example: pressed at Time.time 10.0 and queried at 10.7 gives 0.7, which is not below
		// 0.6, so it counts as a long tap; queried at 10.5 it does not.
		if( Time.time - m_touchInfo[id].pressStTime < LONG_TAP_TIME){
			return false;
		}
		return true;
	}
	public float GetMagnitude(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return 0.0f;
		}

		//押されてないなら無視
		if( m_touchInfo[id].isTouch == false ){
			return 0.0f;
		}

		return m_touchInfo[id].magnitude;
	}

	//タップ開始時に動かした量
	public float GetTouchStartMaxMagnitude(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return 0.0f;
		}
		
		//押されてないなら無視
		if( m_touchInfo[id].isTouch == false ){
			return 0.0f;
		}

		return m_touchInfo[id].maxStMagnitude;
	}
	//問答無用でスクリーン解像度に準拠した値を返す
	public float GetTouchStartMaxMagnitudeScreenRate(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return 0.0f;
		}
        
		//押されてないなら無視
		if( m_touchInfo[id].isTouch == false ){
			return 0.0f;
		}
        
		return m_touchInfo[id].maxStMagnitudeScrRate;
	}
	//タップ開始時に動かした距離
	public float GetTouchStartLongestDistance(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return 0.0f;
		}
		
		//押されてないなら無視
		if( m_touchInfo[id].isTouch == false ){
			return 0.0f;
		}
		
		return m_touchInfo[id].stLongestDistance;
	}
	public float GetTouchStartLongestPositionX(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return float.MinValue;
		}
		
		//押されてないなら無視
		if( m_touchInfo[id].isTouch == false ){
			return float.MinValue;
		}
		
		return m_touchInfo[id].stLongestPositionX;
	}
	public float GetTouchStartLongestPositionY(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return float.MinValue;
		}
		
		//押されてないなら無視
		if( m_touchInfo[id].isTouch == false ){
			return float.MinValue;
		}
		
		return m_touchInfo[id].stLongestPositionY;
	}

	//押された時間
	public float GetCurrentTapTime(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return 0.0f;
		}
		
		// Unlike the getters above, this one does not check isTouch. OnTouchEnd sets the value,
		// and it stays readable after release until the next OnTouchStart resets it to 0.
		return m_touchInfo[id].currentTapTime;
	}
	//押された時に動かした量
	public float GetCurrentMaxMagnitude(int id)
	{
		//max以上は無視
		if( id >= MAX_TOUCH ){
			return 0.0f;
		}
		
		return m_touchInfo[id].currentMaxMagnitude;
	}

	//押されている数
	public int GetTapNum()
	{
		int num = 0;
		for(int i = 0; i < m_touchInfo.Length; i++)
		{
			if( m_touchInfo[i].isTouch == false){
				continue;
			}
			
			num++;
		}
		return num;
	}
	//スクリーンサイズ連動値
	public Vector2 GetScreenSizeRate()
	{
		return m_screen_size_rate;
	}

	//0だけが押されていて、他は押されていないかどうか
	public bool IsFirstTapOnly()
	{
		// Only slot 0 is required to be pressed; slots 1 onward must all be released.
		if( m_touchInfo[0].isTouch == false){
			return false;
		}
		
		int l = 1;
		for(; l<m_touchInfo.Length; l++){
			if( m_touchInfo[l].isTouch == true){
				return false;
			}
		}
		return true;
	}


	//現在タップされているIdを取得
	public int[] GetTapIdList()
	{
		int num = GetTapNum ();
		// The array is sized from GetTapNum first, so the second pass fills every entry in
		// ascending id order.
		int[] tapId = new int[num];
		if (tapId.Length <= 0)
			return tapId;

		int l = 0;
		int cnt = 0;
		for(; l<m_touchInfo.Length; l++){
			if( m_touchInfo[l].isTouch == false){
				continue;
			}
			
			tapId[cnt] = l;
			cnt++;
		}
		
		return tapId;
	}

	// ==============================================================
	// コールバック
	// ==============================================================
	private static void OnTouchStart(int touchId, Vector2 position)
	{
		// The callbacks index m_touchInfo directly by touchId, so they depend on AppInput passing
		// ids below MAX_TOUCH.
		m_touchInfo [touchId].isTouch = true;
		m_touchInfo [touchId].position = position;
        m_touchInfo[touchId].stPosition = position;
        m_touchInfo [touchId].pressStTime = Time.time;

		// These are reset here, so the values left by the previous release are lost as soon as the
		// same id is pressed again.
		m_touchInfo [touchId].currentTapTime = 0.0f;
		m_touchInfo [touchId].magnitude = 0.0f;
		m_touchInfo [touchId].maxStMagnitude = 0.0f;
        m_touchInfo[touchId].maxStMagnitudeScrRate = 0.0f;
        m_touchInfo [touchId].currentMaxMagnitude = 0.0f;

		m_touchInfo [touchId].stLongestDistance = 0.0f;
		m_touchInfo [touchId].stLongestDistanceX = 0.0f;
		m_touchInfo [touchId].stLongestDistanceY = 0.0f;		
		// The longest positions start at the press point, so they hold a real coordinate before
		// any movement.
		m_touchInfo [touchId].stLongestPositionX = position.x;
		m_touchInfo [touchId].stLongestPositionY = position.y;
	}
	
	private static void OnTouch(int touchId, Vector2 position)
	{
		// Example: start (100,100) and current (130,60) give absDisX 30, absDisY 40 and dis 70,
		// which replaces maxStMagnitude if it is larger.
		Vector2 localDistance = m_touchInfo [touchId].stPosition - position;
		float absDisX = Mathf.Abs (localDistance.x);
		float absDisY = Mathf.Abs (localDistance.y);
		float dis = absDisX + absDisY;
		if(m_touchInfo [touchId].maxStMagnitude < dis)
		{
			// The screen-rate value is refreshed only when the raw maximum grows, so it always
			// belongs to the same sample as maxStMagnitude.
			m_touchInfo [touchId].maxStMagnitude = dis;

			//スクリーン解像度に同期して量を計算しておく
			float scr_disX = absDisX * m_screen_size_rate.x;
			float scr_disY = absDisY * m_screen_size_rate.y;
			m_touchInfo [touchId].maxStMagnitudeScrRate = scr_disX + scr_disY;
        }

        //最長距離
        if (absDisX > m_touchInfo [touchId].stLongestDistance) 
		{
            // stLongestDistance keeps the larger single-axis offset seen so far (40 in the example
            // above), not the summed distance.
            m_touchInfo[touchId].stLongestDistance = absDisX;
		}
        if (absDisY > m_touchInfo[touchId].stLongestDistance) 
		{
            m_touchInfo[touchId].stLongestDistance = absDisY;
        }


        // For each axis, the coordinate at the moment that axis was farthest from the start is
        // kept, e.g. y = 60 above.
        if (absDisX > m_touchInfo [touchId].stLongestDistanceX) 
		{
            m_touchInfo[touchId].stLongestDistanceX = absDisX;
            m_touchInfo [touchId].stLongestPositionX = position.x;
		}
        if (absDisY > m_touchInfo [touchId].stLongestDistanceY) 
		{
            m_touchInfo[touchId].stLongestDistanceY = absDisY;
            m_touchInfo [touchId].stLongestPositionY = position.y;
        }

		//前回からの移動量
		localDistance = m_touchInfo[touchId].position - position;
		// Uses the stored previous position before it is overwritten below, so magnitude is the
		// movement since the last callback.
		m_touchInfo [touchId].magnitude = Mathf.Abs (localDistance.x) + Mathf.Abs (localDistance.y);
		
		m_touchInfo [touchId].position = position;
	}

	private static void OnTouchEnd(int touchId, Vector2 position)
	{
		m_touchInfo [touchId].isTouch = false;
		m_touchInfo [touchId].position = position;
        // Copies the largest start distance and the hold time into fields that survive release,
        // then zeroes pressStTime.
        m_touchInfo [touchId].currentMaxMagnitude = m_touchInfo [touchId].maxStMagnitude;
        m_touchInfo[touchId].currentTapTime = Time.time - m_touchInfo[touchId].pressStTime;
        m_touchInfo [touchId].pressStTime = 0.0f;
	}
}
