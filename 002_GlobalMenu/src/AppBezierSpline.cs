/*
 * Builds a path of straight and cubic Bezier segments from a binary buffer and returns the point
 * at a given distance along it. GenerateFromBinary must run first: it fills m_data, sums the
 * segment lengths and builds an arc-length table for each curve. GetPosition finds the segment for
 * a distance and uses the fraction within it directly as the curve parameter.
 * GetPositionInterpolate instead maps that fraction through the curve's table, so equal distances
 * give roughly even spacing along the curve, and it resumes its table search from a cache the
 * caller owns.
 */
using System;

using UnityEngine;

public class AppBezierSpline : aeBase
{
// constant
	public enum eLineType
	{
		Curve = 0,
		Line,
	}

	/// <summary>
	/// Parameter steps sampled per curve; each table holds one more entry than this.
	/// </summary>
	private const int	BEZIER_INTERPOLATE_DIVISION = 256;	// for Bezier interpolation

// column
	private stBezierSpline[]	m_data;
	/// <summary>
	/// Sum of the lengths read for entry 1 onward.
	/// </summary>
	private float				m_length;

// method
	public AppBezierSpline()
	{
	}

	override public void Dispose()
	{
		base.Dispose();

		if( m_data != null ){
			for( int i=0; i<m_data.Length; ++i ){
				m_data[i].interpolateTable = null;
			}
			m_data = null;
		}
	}

	public int GenerateFromBinary( byte[] buf, int pos, int vertex_count )
	{
		// Entry 0 holds only the start point; each later entry is a segment that ends at its own
		// end_position and starts at the previous entry's.
		m_data = new stBezierSpline[ vertex_count ];
		m_length = 0.0f;

		for( int i=0; i<vertex_count; ++i ){
			m_data[i] = new stBezierSpline();

			// Record sizes: entry 0 takes 9 bytes (type, end x, end y), a later line takes 13 with
			// its length, and a later curve takes 29 with its two tangents.
			m_data[i].type			= (eLineType)aeBinary.GetDecodeDataToInt( buf, pos, 1 );
			pos++;
			m_data[i].end_position	= new Vector2( BitConverter.ToSingle( buf, pos ), BitConverter.ToSingle( buf, pos + 4 ) );
			pos += 8;
			if( i != 0 ){
				m_data[i].length = BitConverter.ToSingle( buf, pos );
				pos += 4;
				if( m_data[i].type == eLineType.Curve ){
					m_data[i].tangent_1		= new Vector2( BitConverter.ToSingle( buf, pos ), BitConverter.ToSingle( buf, pos + 4 ) );
					pos += 8;
					m_data[i].tangent_2		= new Vector2( BitConverter.ToSingle( buf, pos ), BitConverter.ToSingle( buf, pos + 4 ) );
					pos += 8;
				}
				m_length += m_data[i].length;
			}
		}

		// Tables are built after every entry has been read, since each table needs the previous
		// entry's end point.
		for( int i=1; i<vertex_count; ++i ){
			if( m_data[i].type == eLineType.Curve ){
				CreateInterpolateTable( i );
			}
		}

		// Offset just past the last record, so the caller can keep parsing the same buffer.
		return pos;
	}

	// ベジエ曲線上の点を返す
	public static Vector3 GetPoint( Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t )
	{
		t = Mathf.Clamp01( t );
		float t_cmp = 1.0f - t;
		float t_cmp_2 = t_cmp * t_cmp;
		float t_2 = t * t;
		// Bernstein form of the cubic: t=0 gives p0 and t=1 gives p3.
		return t_cmp_2*t_cmp*p0 + 3.0f*t_cmp_2*t*p1 + 3.0f*t_cmp*t_2*p2 + t_2*t*p3;
	}

	public float GetLength()
	{
		return m_length;
	}

	public Vector3 GetPosition( float position )
	{
		// Needs at least two entries, because the i==0 branch reads entry 1.
		if( position <= 0.0f ){
			return m_data[0].end_position;
		}

		float	ofs = 0.0f;
		float	offset = 0.0f;

		for( int i=0; i<m_data.Length; ++i ){
			if( i == 0 ){
				// When i is 0, the first segment is judged by entry 1 and the type used is entry
				// 1's.
				if( position <= m_data[i+1].length ){
					float rate = (position - offset) / (m_data[i+1].length - offset);
					switch( m_data[i+1].type ){
						case eLineType.Line:
							{
								return Vector3.Lerp( m_data[i].end_position, m_data[i+1].end_position, rate );
							}

						case eLineType.Curve:
							{
								return GetPoint( m_data[i].end_position, m_data[i+1].tangent_1, m_data[i+1].tangent_2, m_data[i+1].end_position, rate );
							}
					}	
				}
			}
		
			// Entry 0's length is never read and stays 0, so at i==0 ofs stays 0 and this test
			// fails for positive positions.
			ofs += m_data[i].length;
			if( position <= ofs ){
				// offset is the summed length before segment i. Example: lengths 4 and 6 with
				// position 7 give rate (7-4)/(10-4)=0.5 in the second segment.
				float rate = (position - offset) / (ofs - offset);
				switch( m_data[i].type ){
					case eLineType.Line:
						{
							return Vector3.Lerp( m_data[i-1].end_position, m_data[i].end_position, rate );
						}

					case eLineType.Curve:
						{
							return GetPoint( m_data[i-1].end_position, m_data[i].tangent_1, m_data[i].tangent_2, m_data[i].end_position, rate );
						}
				}
			}
			offset += m_data[i].length;
		}

		// Positions past the total length return the final end point.
		return m_data[ m_data.Length -1 ].end_position;
	}

	/// <summary>
	/// Search state held by the caller: the curve entry last used and the table bucket found in it.
	/// </summary>
	public struct	stBezierInterpolateCache
	{
		public int	index;
		public int	tbl_ofs;
	}
	public Vector3 GetPositionInterpolate( float position, ref stBezierInterpolateCache cache )
	{
		if( position <= 0.0f ){
			return m_data[0].end_position;
		}

		float	ofs = 0.0f;
		float	offset = 0.0f;

		for( int i=0; i<m_data.Length; ++i ){
			if( i == 0 ){
				if( position <= m_data[i+1].length ){
					float rate = (position - offset) / (m_data[i+1].length - offset);
					switch( m_data[i+1].type ){
						case eLineType.Line:
							{
								return Vector3.Lerp( m_data[i].end_position, m_data[i+1].end_position, rate );
							}

						case eLineType.Curve:
							{
								// The fraction is cut down to a whole step out of 256; e.g. a rate
								// of 0.5 passes 128.
								return LinearBezierInterpolate( i+1, ref cache, (int)(rate*BEZIER_INTERPOLATE_DIVISION), BEZIER_INTERPOLATE_DIVISION );
							}
					}	
				}
			}
		
			ofs += m_data[i].length;
			if( position <= ofs ){
				float rate = (position - offset) / (ofs - offset);
				switch( m_data[i].type ){
					case eLineType.Line:
						{
							return Vector3.Lerp( m_data[i-1].end_position, m_data[i].end_position, rate );
						}

					case eLineType.Curve:
						{
							return LinearBezierInterpolate( i, ref cache, (int)(rate*BEZIER_INTERPOLATE_DIVISION), BEZIER_INTERPOLATE_DIVISION );
						}
				}
			}
			offset += m_data[i].length;
		}

		return m_data[ m_data.Length -1 ].end_position;
	}
	
	// 線形補完ベジェ
	private	Vector3 LinearBezierInterpolate( int index, ref stBezierInterpolateCache cache, int nowCnt, int ts )
	{
		int	t_step_max = ts;	// 分割数
		float d;				// 変動値
		
		// Target fraction of the curve's arc length, from 0 to 1.
		float nowCntF = (float)nowCnt / t_step_max;
		float t_step = 1.0f / (float)t_step_max;
		Vector2 p0 = m_data[index-1].end_position;
		Vector2 p1 = m_data[index].tangent_1;
		Vector2 p2 = m_data[index].tangent_2;
		Vector2 p3 = m_data[index].end_position;
		float[]	table = m_data[index].interpolateTable;

		int idx = 0;
		int j;
		// The search resumes from the last bucket only for the same segment; it scans forward
		// only, so a smaller position than last time restarts from the first bucket.
		if( cache.index == index ){
			idx = cache.tbl_ofs;
			if( idx < 0 ){
				idx = 0;
			} else if( idx >= t_step_max || nowCntF < table[idx] ){
				idx = 0;
			}
		}
		for( j=idx ;j<t_step_max; ++j )
		{
			// Looks for the bucket whose normalized arc lengths bracket the target; a target past
			// every bucket is clamped to the last one.
			if( (table[j+0] <= nowCntF) && (nowCntF <= table[j+1]) )
			{
				break;
			}
			++idx;
		}
		if( idx >= t_step_max ){
			idx = t_step_max - 1;
		}
		

		d = (nowCntF - table[idx+0]) / (table[idx+1] - table[idx+0]);
		// Turns the bucket and the fraction within it into a curve parameter, (idx+d)/256.
		// Example: table[100]=0.49 and table[101]=0.51 with target 0.5 give d=0.5 and
		// t=100.5/256≈0.393.
		d = ((idx+0)*(1.0f-d) + (idx+1)*d)*t_step;

		cache.index = index;
		cache.tbl_ofs = idx;

		return AppBezierSpline.GetPoint( p0, p1, p2, p3, d );
	}

	// 補完テーブルを作成する
	//	start と end が同じ場所の場合 div で割る際 0 で割る計算になるため注意
	private	void	CreateInterpolateTable( int index )
	{
		Vector2 p0 = m_data[index-1].end_position;
		Vector2 p1 = m_data[index].tangent_1;
		Vector2 p2 = m_data[index].tangent_2;
		Vector2 p3 = m_data[index].end_position;
		int		t_step_max = BEZIER_INTERPOLATE_DIVISION;

		// Entry i holds the summed chord length after i steps; every entry is then divided by the
		// total, so the last one is 1.
		float[] table = new float[t_step_max + 1];

		Vector3 point_old = p0;
		Vector3 point;

		float t_step = 1.0f / t_step_max;
		float t = 0;
		table[0] = 0;
		for( int i = 1; i < t_step_max + 1; ++i )
		{
			t += t_step;
			point = aeMath.BezierPosition( p0, p1, p2, p3, t );
			table[i] = table[i-1] + Vector3.Distance( point_old, point );
			point_old = point;
		}

		float tableI = 1.0f / table[ t_step_max ];
		for( int i = 1; i < t_step_max + 1; ++i )
		{
			table[i] *= tableI;
		}

		m_data[index].interpolateTable = table;
	}

// [stBezierSpline]
	private	struct	stBezierSpline
	{
		public eLineType	type;
		public float		length;
		public Vector2		end_position;
		public Vector2		tangent_1;
		public Vector2		tangent_2;
		public float[]		interpolateTable;		// 補完ベジエ曲線の補完テーブル用配列
	}
}
