/*
 * Provides two seedable pseudo-random generators with the same call shape: a Mersenne Twister over
 * a 624-entry table of 32-bit values held in ulong, and a four-word XorShift over int state. Every
 * ranged overload draws one raw value from the parameterless Next and maps it into the requested
 * interval. Next gives a half-open range and Range an inclusive one. Float overloads work on a
 * grid of millionths: they scale the span to an integer, draw, and scale back.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using aeUnityEngine;

namespace aeRandom {
  // メルセンヌ・ツイスタ
  public class aeMTRandGenerator : aeBase {
    const int TABLE_MAX     = 624;   // 配列数
    const int TABLE_SPLIT   = 397;   // 分割する場所
    const ulong MATRIX_A    = 2567483615UL;   // マグツマトリックス
    const ulong UPPER_MASK  = 2147483648UL;   // 2147483648 = Hex:80000000 =  2^32-2^31 （上位ビットマスク）
    const ulong LOWER_MASK  = 2147483647UL;   // 2147483647 = Hex:7FFFFFFF = 2^31-1 （下位ビットマスク）

    private ulong[] m_table;
    private int     m_index;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public aeMTRandGenerator() {
      this.Initialize();
      // The fixed key array means every generator built with this constructor yields the same
      // sequence.
      this.InitializeArray( new ulong[]{ 291, 564, 837, 1110 } );
    }
    public aeMTRandGenerator( ulong seed ) {
      this.Initialize();
      this.InitializeGenerator( seed );
    }
    public aeMTRandGenerator( ulong[] keys ) {
      this.Initialize();
      this.InitializeArray( keys );
    }
    public override void Dispose() {
      m_table = null;
    }
    private void Initialize() {
      m_table = new ulong[ TABLE_MAX ];
      // TABLE_MAX + 1 marks a table that has not been seeded; Next checks for it before
      // regenerating.
      m_index = TABLE_MAX + 1;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void InitializeGenerator( ulong seed ) {   // c.f. "init_genrand()"
      //二の32乗で剰余をとる（=ビット　and　1111・・・とビットを消した時と同じ計算結果）
      m_table[0] = seed & 4294967295;

      m_index = 1;
      while ( m_index < TABLE_MAX ) {
        // 出力 = 1812433253 * (前の出力 xor （前の出力 逆数 30ビットシフト）) + k
        m_table[ m_index ] = 1812433253 * ( m_table[ m_index - 1] ^ ( m_table[ m_index - 1] >> 30 ) ) + (ulong)m_index;
        // ulong holds 64 bits, so each entry is masked back to its low 32 bits; the multiplication
        // wraps modulo 2^64 without disturbing those bits.
        m_table[ m_index ] &= 4294967295;
        m_index++;
      }
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public void InitializeArray( ulong[] keys ) {   // c.f. "init_by_array()"
      this.InitializeGenerator( 19650218 );
      int _keys = 1;
      int _key  = 0;
      // Runs max(TABLE_MAX, keys.Length) steps so every key is mixed in at least once; an empty
      // keys array throws at keys[_key] on the first step.
      int _num = ( ( TABLE_MAX > keys.Length ) ? TABLE_MAX : keys.Length );

      while ( _num != 0 ) {
        m_table[ _keys ] = ( m_table[ _keys ] ^ ( ( m_table[ _keys - 1 ] ^ ( m_table[ _keys - 1] >> 30 ) ) * 1664525 ) ) + keys[ _key ] + (ulong)_key;
        m_table[ _keys ] &= 4294967295;
        _keys++;
        _key++;
        if( _keys >= TABLE_MAX ) {
          m_table[ 0 ] = m_table[ TABLE_MAX - 1 ];
          _keys = 1;
        }

        if( _key >= keys.Length ) {
          _key = 0;
        }
        _num--;
      }
      _num = TABLE_MAX - 1;
      while ( _num != 0 ) {
        // Subtracting _keys can wrap below zero in ulong; the mask on the next line keeps the low
        // 32 bits, matching 32-bit unsigned arithmetic.
        m_table[ _keys ] = ( m_table[ _keys ] ^ ( ( m_table[ _keys - 1 ] ^ ( m_table[ _keys - 1] >> 30 ) ) * 1566083941 ) ) - ( (ulong)_keys );
        m_table[ _keys ] &= 4294967295;
        _keys++;

        if( _keys >= TABLE_MAX ) {
          m_table[ 0 ] = m_table[ TABLE_MAX - 1 ];
          _keys = 1;
        }
        _num--;
      }
      // Only the top bit of slot 0 feeds the next regeneration, so setting it to UPPER_MASK keeps
      // the table from being all zero.
      m_table[ 0 ] = UPPER_MASK;
    }

    /// <summary>
    /// 乱数取得
    /// </summary>
    public ulong Next() {   // c.f. "genrand_int32()"
      ulong[] mag01 = new ulong[]{ 0x0, MATRIX_A };
      ulong value_tmp = 0;

      if( m_index >= TABLE_MAX ) {
        // 一度も初期化されていないときは既定の初期シードを使用する
        if( m_index == TABLE_MAX + 1 ) {
          this.InitializeGenerator( 5489 );
        }

        int _index = 0;
        // Entries below TABLE_MAX - TABLE_SPLIT mix with the entry 397 ahead. The second loop
        // offsets by -227 instead, reading entries already regenerated in this pass, and the last
        // entry pairs with the new slot 0.
        for( ; _index < TABLE_MAX - TABLE_SPLIT; _index++ ) {
          value_tmp = ( m_table[ _index ] & UPPER_MASK ) | ( m_table[ _index + 1 ] & LOWER_MASK );
          m_table[ _index ] = m_table[ _index + TABLE_SPLIT ] ^ ( value_tmp >> 1 ) ^ mag01[ value_tmp & 0x1 ];
        }
        for( ; _index < TABLE_MAX - 1; _index++ ) {
          value_tmp = ( m_table[ _index ] & UPPER_MASK ) | ( m_table[ _index + 1] & LOWER_MASK );
          m_table[ _index ] = m_table[ _index + ( TABLE_SPLIT - TABLE_MAX ) ] ^ ( value_tmp >> 1) ^ mag01[ value_tmp & 0x1 ];
        }
        value_tmp = ( m_table[ TABLE_MAX - 1 ] & UPPER_MASK ) | ( m_table[ 0 ] & LOWER_MASK );
        m_table[ TABLE_MAX - 1 ] = m_table[ TABLE_SPLIT - 1 ] ^ ( value_tmp >> 1 ) ^ mag01[ value_tmp & 0x1 ];
        m_index = 0;
      }

      value_tmp = m_table[ m_index++ ];
      // The tempering masks keep every bit above bit 31 clear, so each result lies in
      // 0..4294967295.
      value_tmp ^= value_tmp >> 11;
      value_tmp ^= ( value_tmp << 7 )  & 0x9d2c5680;
      value_tmp ^= ( value_tmp << 15 ) & 0xefc60000;
      value_tmp ^= value_tmp >> 18;
      return value_tmp;
    }
    public ulong Next( uint bet ) {
      return this.Next( 0, bet );
    }
    public float Next( float bet ) {
      return this.Next( 0.0f, bet );
    }
    public ulong Next( uint min, uint max ) {
      uint _diff = max - min;
      // Returns min for an empty range such as Next(5, 5) or Next(7, 3). Otherwise Next(3, 7)
      // computes _diff = 4 and returns 3 + raw % 4, one of 3 to 6.
      if( max <= min || _diff <= 0 ) {
        return min;
      }
      return ( this.Next() % _diff ) + min;
    }
    public float Next( float min, float max ) {
      float _diff = max - min;
      if( max <= min || _diff <= 0.0f ) {
        return min;
      }
      // Scaling by 10^6 draws on a grid of 0.000001. For example, Next(0.5f, 1.5f) draws an offset
      // from 0..999999 and returns 0.5..1.499999.
      float _pow = Mathf.Pow( 10f, 6f );
      ulong _value = this.Next( 0u, (uint)( _diff * _pow ) );
      return _value / _pow + min;
    }
    public ulong Range( uint min, uint max ) {
      // max + 1 makes max reachable; for max = uint.MaxValue the sum wraps to 0 and the call
      // returns min.
      return this.Next( min, max + 1 );
    }
    public float Range( float min, float max ) {
      if( max <= min || max - min <= 0.0f ) {
        return min;
      }
      float _pow = Mathf.Pow( 10f, 6f );
      // The span is drawn inclusively here, so Range(0.5f, 1.5f) draws 0..1000000 and can return
      // 1.5.
      ulong _value = this.Range( 0u, (uint)( ( max - min ) * _pow ) );
      return _value / _pow + min;
    }
  }

  // XorShift
  public class aeXorShiftGenerator : aeBase {
    private int m_w, m_x, m_y, m_z;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public aeXorShiftGenerator() {
      // Generators built while aeTime.GetFrameCount() returns the same value produce the same
      // sequence.
      this.Initialize( aeTime.GetFrameCount() );
    }
    public aeXorShiftGenerator( int seed ) {
      this.Initialize( seed );
    }
    public aeXorShiftGenerator( int w, int x, int y, int z ) {
      this.Initialize( w, x, y, z );
    }
    public override void Dispose() {
    }
    private void Initialize( int w ) {
      // Derives the other three words from one seed: for w = 1, x = 65536 + 0 = 65536, y = 65537
      // and z = 65536 ^ 65537 = 1.
      int x = ( w << 16 ) + ( w >> 16 );
      int y = w + x;
      int z = x ^ y;
      this.Initialize( w, x, y, z );
    }
    private void Initialize( int w, int x, int y, int z ) {
      m_w = w;
      m_x = x;
      m_y = y;
      m_z = z;
    }

    /// <summary>
    /// 乱数取得
    /// </summary>
    public int Next() {
      // The state is int, so >> is an arithmetic shift that copies the sign bit and results can be
      // negative. Each call moves x, y and z down one word and returns the new w.
      int t = m_x ^ (m_x << 11);
      m_x = m_y;
      m_y = m_z;
      m_z = m_w;
      return m_w = (m_w ^ (m_w >> 19)) ^ (t ^ (t >> 8));
    }
    public int Next( int bet ) {
      return this.Next( 0, bet );
    }
    public float Next( float bet ) {
      return this.Next( 0.0f, bet );
    }
    public int Next( int min, int max ) {
      int _diff = max - min;
      if( max <= min || _diff <= 0 ) {
        return min;
      }
      // Masking with int.MaxValue clears the sign bit so the remainder is not negative: Next(2, 5)
      // gives 2, 3 or 4. If max - min overflows int, _diff is negative and min is returned.
      return ( ( this.Next() & int.MaxValue ) % _diff ) + min;
    }
    public float Next( float min, float max ) {
      float _pow = Mathf.Pow( 10f, 6f );
      // Unlike the Mersenne Twister version, both bounds are scaled and min is not added back.
      // Next(0.5f, 1.5f) draws 500000..1499999 and returns 0.5 to 1.499999.
      int _value = this.Next( (int)( min * _pow ), (int)( max * _pow ) );
      return _value / _pow;
    }
    public int Range( int min, int max ) {
      return this.Next( min, max + 1 );
    }
    public float Range( float min, float max ) {
      if( max <= min ) {
        return min;
      }
      float _pow = Mathf.Pow( 10f, 6f );
      // Inclusive: Range(0.5f, 1.5f) draws 500000..1500000, so 1.5 can be returned.
      int _value = this.Range( (int)( min * _pow ), (int)( max * _pow ) );
      return _value / _pow;
    }
  }
}
