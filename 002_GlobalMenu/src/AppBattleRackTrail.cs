/*
 * Draws a fading line trail behind an owner object by sampling its position each frame and passing
 * the samples to a LineRenderer on a child object. Create builds the child and renderer, and it
 * must run before the setters, which do nothing until a renderer exists. SetActive switches
 * sampling on and off. Each Execution advances the trail's own clock, calls StorePosition, and
 * rewrites the line vertices newest first. Samples are kept in world space, in time order, and
 * dropped once they are older than the life time.
 */
using System.Collections.Generic;
using UnityEngine;

// ----------------------------------------
// class AppBattleRackTrail
// ----------------------------------------
public class AppBattleRackTrail : aeBase
{
// column
	private List<stPointInfo> m_points;
	private Transform m_owner_transform;
	private Transform m_parent_transform;
	private LineRenderer m_line_renderer;
	private float m_life_time;
	/// <summary>
	/// Trail clock in seconds, built up from per-frame speed-rate deltas rather than read from a
	/// global time; it resets to zero on deactivation.
	/// </summary>
	private float m_timer;
	private float m_alpha;
	private Color m_start_color;
	private Color m_end_color;
	/// <summary>
	/// Squared minimum spacing between stored samples, compared with sqrMagnitude so no square root
	/// is needed; defaults to 1.
	/// </summary>
	private float m_store_period_len;
	private aeSpeedRate.eType m_speed_rate_type;
	private bool m_bActive;
	private GameObject m_game_object;

// method
	// constructor
	public AppBattleRackTrail()
	{
		m_points = new List<stPointInfo>();
		m_store_period_len = 1.0f;
		m_speed_rate_type = aeSpeedRate.eType.eGameSpeed;
	}

	public void Create( GameObject owner, float remain_time=1.0f, int depth=(int)AppBattleRackPhrase.eSpriteDepth.Trail )
	{
		m_life_time = remain_time;
		m_alpha = 1.0f;
		if( m_game_object == null ){
			m_game_object = aeGameObject.Create( "RackTrail" );
			aeGameObject.AddChild( owner, m_game_object );
			aeGameObject.SetActive( m_game_object, false );
		}
		
		m_line_renderer = aeGameObject.AddComponent<LineRenderer>( m_game_object );
		m_owner_transform = owner.transform;
		var uiRenderComponent = aeGameObject.AddComponent<aeUIRendererComponent>( m_game_object );
		uiRenderComponent.ALLOW_SHARED_MATERIAL = true;
		uiRenderComponent.depth = depth;

		// These setters work only because m_line_renderer is assigned above, and SetColors relies
		// on m_alpha already being 1.
		this.SetWidth( 0.1f, 0.05f );
		this.SetColors( Color.white, new Color( 0.0f, 0.0f, 0.0f, 0.3f ) );
		Material mat = Resources.GetBuiltinResource<Material>( "Sprites-Default.mat" );
		this.SetMaterial( mat );
		m_line_renderer.material.color = Color.white;
		m_line_renderer.enabled = false;
		m_bActive = false;
		m_timer = 0.0f;
		
		// Without a parent, StorePosition never records a point, so the trail stays empty.
		var parentObject = aeGameObject.GetParentObject( owner );
		if( parentObject != null ){
			m_parent_transform = parentObject.transform;
		}
	}

	public override void Dispose()
	{
		base.Dispose();

		if( m_points != null ){
			m_points.Clear();
			m_points = null;
		}
		if( m_line_renderer != null && m_line_renderer.material != null ){
		}
		if( m_game_object != null ){
			aeGameObject.Delete( m_game_object );
			m_game_object = null;
		}
		m_line_renderer = null;
		m_owner_transform = null;
		m_parent_transform = null;
	}

	public void SetSpeedRateType( aeSpeedRate.eType spd_rate_type )
	{
		m_speed_rate_type = spd_rate_type;
	}

	public void SetLifeTime( float time )
	{
		m_life_time = time;
	}

	public void SetStorePeriodLen( float len )
	{
		float min_len = 0.1f;
		if( len < min_len ){
			len = min_len;
		}
		// Example: a len of 0.05 is raised to 0.1 and stored as 0.01.
		m_store_period_len = len * len;
	}

	public void SetColors( Color start, Color end )
	{
		if( m_line_renderer != null ){
			// The unscaled colors are kept so later alpha changes start from them; e.g. end alpha
			// 0.3 at alpha 0.5 renders as 0.15.
			m_start_color = start;
			m_end_color = end;
			start.a = start.a * m_alpha;
			end.a = end.a * m_alpha;
			m_line_renderer.SetColors( start, end );
		}
	}

	public void SetAlpha( float alpha )
	{
		if( m_line_renderer != null ){
			alpha = Mathf.Clamp01( alpha );
			Color start = m_start_color;
			Color end = m_end_color;
			start.a = start.a * alpha;
			end.a = end.a * alpha;
			m_alpha = alpha;
			m_line_renderer.SetColors( start, end );
		}
	}

	public void SetWidth( float start, float end )
	{
		if( m_line_renderer != null ){
			m_line_renderer.SetWidth( start, end );
		}
	}

	public void SetMaterial( Material material )
	{
		if( m_line_renderer != null ){
			m_line_renderer.material = material;
		}
	}

	public bool SetActive( bool bActive )
	{
		// Returns false when the state already matches, so the clear and the alpha reset only
		// happen on a real change.
		if( m_bActive == bActive ){
			return false;
		}
		if( bActive == false ){
			m_points.Clear();
			m_timer = 0.0f;
		} else {
			this.SetAlpha( 1.0f );
		}
		m_line_renderer.enabled = bActive;
		m_bActive = bActive;
		if( m_game_object != null ){
			aeGameObject.SetActive( m_game_object, bActive );
		}

		return true;
	}

	public void StorePosition( Vector3 position, float current_time )
	{
		// offset z
		if( m_parent_transform != null ){
			bool bStore = true;
			stPointInfo pointInfo = new stPointInfo();
			pointInfo.pos = position;
			// The position is in the parent's local space (Execution passes the owner's
			// localPosition); z is pushed back by 1 before the spacing check and storage.
			pointInfo.pos.z -= 1.0f;
			// compute square length
			if( m_points.Count > 0 ){
				// The last stored point is in world space, so it is brought back into parent-local
				// space before the step is measured.
				Vector3 deltaPos = pointInfo.pos - m_parent_transform.worldToLocalMatrix.MultiplyPoint3x4( m_points[ m_points.Count - 1 ].pos );
				if( deltaPos.sqrMagnitude < m_store_period_len ){
					// dont store position
					bStore = false;
				}
			}
			if( bStore ){
				pointInfo.time = current_time;
				// world position
				pointInfo.pos = m_parent_transform.localToWorldMatrix.MultiplyPoint3x4( pointInfo.pos );
				m_points.Add( pointInfo );			
			}
		}

		// delete obsolete positions
		int ofs = -1;
		int cnt = 0;
		for( int i=0; i<m_points.Count; i++ ){
			float delta = current_time - m_points[i].time;
			if( delta > m_life_time ){
				if( ofs < 0 ){
					ofs = i;
				}
				++cnt;
			} else {
				break;
			}
		}
		if( ofs >= 0 ){
			m_points.RemoveRange( ofs, cnt );
		}

		
		// store timer
		m_timer = current_time;
	}

	public bool GetLastPoint( out Vector3 dst )
	{
		bool bGet = false;
		if( m_points.Count > 0 ){
			// Returns the oldest sample (index 0) in parent-local space; points are only added
			// while a parent is set.
			dst = m_parent_transform.worldToLocalMatrix.MultiplyPoint3x4( m_points[0].pos );
			bGet = true;
		} else {
			dst = Vector3.zero;
		}
		return bGet;
	}

	public void Execution()
	{
		if( m_bActive == false ){
			return;
		}
		// Pruning compares ages against this clock, so a zero delta keeps every sample alive.
		float current_time = m_timer + aeSpeedRate.GetDeltaTime( m_speed_rate_type );
		// store position
		if( m_owner_transform != null ){
			this.StorePosition( m_owner_transform.localPosition, current_time );
		}

		// set line
		int cnt = m_points.Count;
		m_line_renderer.SetVertexCount( cnt );
		for( int i=0; i<cnt; i++ ){
			// Written in reverse so vertex 0 is the newest sample: the start width and color sit
			// at the owner and taper toward the oldest point.
			m_line_renderer.SetPosition( (cnt-1)-i, m_points[i].pos );
		}
	}

// class
	private struct stPointInfo
	{
		public float time;
		public Vector3 pos;
	}
}
