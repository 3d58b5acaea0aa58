/*
 * Keeps a fixed pool of effect slots and links the active ones into a doubly linked list of
 * indices, between a head sentinel in slot 0 and a tail sentinel in slot 1. Create looks for a
 * free slot starting at a rotating cursor. If none takes the effect, it evicts the active effect
 * with the largest priority value, appends the slot before the tail and returns a numeric handle.
 * Execution and OnChangeScene walk the list from the head, while calls that take a handle find its
 * slot by linear search. DeleteList is the single path that unlinks a slot, releases it and lowers
 * the active count.
 */
using aeEffect;
using UnityEngine;
using System.Collections.Generic;

namespace aeEffect
{
	public class aeEffectController : aeBase
	{
		private const int HEADER_INDEX = 0;
		private const int TAIL_INDEX = 1;
		/// <summary>
		/// Slot pool where indices 0 and 1 are the sentinels and the rest hold effects; the prev
		/// and next links stored in each slot are indices into this array, with -1 meaning none.
		/// </summary>
		private aeEffect.aeEffectObject[] m_effects;
		/// <summary>
		/// Number of effects linked on the list through Create, lowered by DeleteList; the
		/// sentinels are not counted.
		/// </summary>
		private int m_active_count;
		/// <summary>
		/// Rotating cursor where the next free-slot search starts; each sentinel setup also
		/// advances it, so it is 2 after construction.
		/// </summary>
		private int m_effect_id;
		/// <summary>
		/// Next handle to hand out; Create returns the current value and then increments it, so the
		/// first handle issued is 0.
		/// </summary>
		private long m_handle_id;
		/// <summary>
		/// Billboard objects cached by name so each name is looked up once until OnChangeScene
		/// clears the cache.
		/// </summary>
		private Dictionary<string,GameObject> m_bill_borads;
		public aeEffectController( uint create_count )
		{
			// Two extra slots hold the sentinels, so a request for 50 effects allocates 52 slots.
			create_count += 2;
			if( create_count > 0 )
			{
				m_effects = new aeEffect.aeEffectObject[create_count];
				for( int i=0;i < create_count;i++ )
				{
					m_effects[i] = new aeEffect.aeEffectObject();
				}
			}
			m_active_count = 0;
			m_effect_id = 0;
			m_handle_id = 0;
			m_bill_borads = new Dictionary<string, GameObject>();
			// Head gets prev -1 and next tail, tail gets prev head and next -1, which forms an
			// empty list; each call also bumps m_effect_id, leaving the cursor at 2.
			Create( HEADER_INDEX, -1, TAIL_INDEX );
			Create( TAIL_INDEX, HEADER_INDEX, -1 );
		}
		public override void Dispose()
		{
			base.Dispose();
			if( m_effects != null )
			{
				for( int i=0;i < m_effects.Length;i++ )
				{
					if( !m_effects[i].IsActive() )
					{
						continue;
					}
					m_effects[i].Release();
					m_effects[i] = null;
				}
				m_effects = null;
			}
			m_active_count = 0;
			m_effect_id = 0;
			m_handle_id = 0;
		}
		public int GetActiveCount()
		{
			return m_active_count;
		}
		private void Create( int index, int prev_id, int next_id )
		{
			m_effects[index].Create();
			m_effects[index].SetPrevID( prev_id );
			m_effects[index].SetNextID( next_id );
			m_effect_id ++;
		}
		/// <summary>
		/// Returns -1 when the file has no data or no slot accepts the effect. The loop visits each
		/// slot once, starting at the cursor and wrapping to 0, so after a full unsuccessful pass
		/// the cursor is back where it began.
		/// </summary>
		public long Create( string file_name, GameObject root_object, long panel_handle_id, Vector3 position, Vector3 rotation, Vector3 scale, aeEffect.aeEffectObject.CallBack release_call_back )
		{
			aeEffect.aeEffectData data = aeEffect.aeEffectFile.GetFileData( file_name );
			if( data == null )
			{
				return -1;
			}
			
			// Eviction candidate: the first active slot whose priority value exceeds the new
			// effect's, replaced by any later active slot with a still larger value. Example: new
			// priority 3 and active slots seen with 2, 5, 7 picks the 7 slot; if all are 3 or
			// less, none is picked.
			int delete_index = -1;
			for( int i=0;i < m_effects.Length;i++ )
			{
				bool flg = false;
				if( !m_effects[m_effect_id].IsActive() )
				{
					flg = m_effects[m_effect_id].Create
					(
						m_handle_id,
						data,
						root_object,
						panel_handle_id,
						position,
						rotation,
						scale,
						GetBillBoradObject( data ),
						release_call_back
					);
				}
				else
				if( delete_index == -1 )
				{
					if( m_effects[m_effect_id].GetPriority() > data.GetPriority() )
					{
						delete_index = m_effect_id;
					}
				}
				else
				if( m_effects[m_effect_id].GetPriority() > m_effects[delete_index].GetPriority() )
				{
					delete_index = m_effect_id;
				}
				// A free slot whose Create failed is passed over and the search goes on.
				if( flg )
				{
					// Links the slot at the tail and moves the cursor past it, so the next search
					// starts at the following slot, then hands out the handle.
					SortForAdd( m_effect_id );
					m_effect_id++;
					if( m_effect_id >= m_effects.Length )
					{
						m_effect_id = 0;
					}
					m_active_count ++;
					return m_handle_id ++;
				}
				m_effect_id++;
				if( m_effect_id >= m_effects.Length )
				{
					m_effect_id = 0;
				}
			}
			if( delete_index != -1 )
			{
				// Unlink and release before relinking at the tail, which happens only if the new
				// effect is made. SortForAdd overwrites the slot's links, so doing it first would
				// leave its old neighbours pointing at it.
				DeleteList( delete_index );
				bool created = m_effects[delete_index].Create
				(
					m_handle_id,
					data,
					root_object,
					panel_handle_id,
					position,
					rotation,
					scale,
					GetBillBoradObject( data ),
					release_call_back
				);
				if( created )
				{
					SortForAdd( delete_index );
					m_active_count ++;
					return m_handle_id ++;
				}
			}
			return -1;
		}
		/// <summary>
		/// Returns null for an empty name. Whatever the lookup returns, null included, is cached,
		/// so a name is looked up at most once until the cache is cleared.
		/// </summary>
		private GameObject GetBillBoradObject( aeEffectData data )
		{
			string bill_borad_name = data.GetBillBoardhName();
			if( string.IsNullOrEmpty( bill_borad_name ) )
			{
				return null;
			}
			if( m_bill_borads.ContainsKey( bill_borad_name ) )
			{
				return m_bill_borads[bill_borad_name];
			}
			m_bill_borads.Add( bill_borad_name, aeGameObject.GetObject( bill_borad_name, false ) );
			return m_bill_borads[bill_borad_name];
		}
		/// <summary>
		/// The one place that lowers m_active_count; -1 and inactive slots are ignored, so deleting
		/// an unknown or already released handle does nothing.
		/// </summary>
		private void DeleteList( int index )
		{
			if( ( index == -1 ) ||
			    ( !m_effects[index].IsActive() ) )
			{
				return;
			}
			SortForDelete( index );
			m_effects[index].Release();
			m_active_count--;
		}
		/// <summary>
		/// Inserts the slot just before the tail sentinel, so list order follows creation order.
		/// Example: head→5→tail with slot 8 added gives 5.next=8, 8.prev=5, 8.next=tail,
		/// tail.prev=8. The range checks keep -1 links from being used as indices.
		/// </summary>
		private void SortForAdd( int index )
		{
			if( ( index < 0 ) ||
			    ( index >= m_effects.Length ) )
			{
				return;
			}
			int prev_index = m_effects[TAIL_INDEX].GetPrevID();
			int next_index = TAIL_INDEX;
			m_effects[index].SetPrevID( prev_index );
			m_effects[index].SetNextID( next_index );
			if( ( prev_index >= 0 ) &&
			    ( prev_index < m_effects.Length ) )
			{
				m_effects[prev_index].SetNextID( index );
			}
			if( ( next_index >= 0 ) &&
			    ( next_index < m_effects.Length ) )
			{
				m_effects[next_index].SetPrevID( index );
			}
		}
		/// <summary>
		/// Joins the slot's neighbours to each other; the slot's own links are left as they were.
		/// </summary>
		private void SortForDelete( int index )
		{
			if( ( index < 0 ) ||
			    ( index >= m_effects.Length ) )
			{
				return;
			}
			int prev_index = m_effects[index].GetPrevID();
			int next_index = m_effects[index].GetNextID();
			if( ( prev_index >= 0 ) &&
			    ( prev_index < m_effects.Length ) )
			{
				m_effects[prev_index].SetNextID( next_index );
			}
			if( ( next_index >= 0 ) &&
			    ( next_index < m_effects.Length ) )
			{
				m_effects[next_index].SetPrevID( prev_index );
			}
		}
		public void Delete( long handle_id )
		{
			DeleteList( GetEffectIndex( handle_id ) );
		}
		/// <summary>
		/// The handle counter also resets here, so handles issued after this can equal ones issued
		/// before. The head and tail sentinels are kept.
		/// </summary>
		public void Delete()
		{
			// Starts past the sentinels so the empty list frame survives.
			for( int i=TAIL_INDEX+1;i < m_effects.Length;i++ )
			{
				if( !m_effects[i].IsActive() )
				{
					continue;
				}
				DeleteList( i );
			}
			m_active_count = 0;
			m_handle_id = 0;
		}
		public void OnChangeScene()
		{
			// Follows list links from the head rather than scanning the array, so only linked
			// slots are visited.
			int index = m_effects[HEADER_INDEX].GetNextID();
			while( ( index > HEADER_INDEX ) &&
			       ( index < m_effects.Length ) )
			{
				// Next link is read before the slot can be unlinked and released, so the walk
				// continues in list order.
				int next_id = m_effects[index].GetNextID();
				if( m_effects[index].IsAutoDelete() )
				{
					DeleteList( index );
				}
				index = next_id;
			}
			// Cached billboard objects are dropped, so effects created later look them up again.
			m_bill_borads.Clear();
		}
		public void Execution()
		{
			int index = m_effects[HEADER_INDEX].GetNextID();
			while( ( index > HEADER_INDEX ) &&
			       ( index < m_effects.Length ) )
			{
				int next_id = m_effects[index].GetNextID();
				// A true result makes the slot unlinked and released right away, during this same
				// walk.
				if( m_effects[index].Execution() )
				{
					DeleteList( index );
				}
				index = next_id;
			}
		}
		public void PauseInitializeProcess()
		{
			// Scans the whole array, not the list, touching each active slot.
			for( int i=0;i < m_effects.Length;i++ )
			{
				if( !m_effects[i].IsActive() )
				{
					continue;
				}
				m_effects[i].Pause();
			}
		}
		public void PauseTerminateProcess()
		{
			for( int i=0;i < m_effects.Length;i++ )
			{
				if( !m_effects[i].IsActive() )
				{
					continue;
				}
				m_effects[i].Resume();
			}
		}
		/// <summary>
		/// Linear search over active slots past the sentinels, whose handle is -1. Returns -1 when no
		/// active effect has this handle.
		/// </summary>
		public int GetEffectIndex( long handle_id )
		{
			for( int i=TAIL_INDEX+1;i < m_effects.Length;i++ )
			{
				if( ( m_effects[i].IsActive() ) &&
				    ( m_effects[i].GetHandleID() == handle_id ) )
				{
					return i;
				}
			}
			return -1;
		}
		public bool IsActive( long handle_id )
		{
			// GetEffectIndex already matches only active slots, so this is true exactly when the
			// handle is found.
			int index = GetEffectIndex( handle_id );
			if( ( index == -1 ) ||
			    ( !m_effects[index].IsActive() ) )
			{
				return false;
			}
			return true;
		}
		public Vector3 GetLocalPosition( long handle_id )
		{
			int index = GetEffectIndex( handle_id );
			// Accessors given an unknown handle do nothing or return defaults: Vector3.zero here,
			// alpha 0, false for the fade queries.
			if( index != -1 )
			{
				return m_effects[index].GetLocalPosition();
			}
			return Vector3.zero;
		}
		public void SetLocalPosition( long handle_id, Vector3 position )
		{
			int index = GetEffectIndex( handle_id );
			if( index != -1 )
			{
				m_effects[index].SetLocalPosition( position );
			}
		}
		public void SetColor( long handle_id, Color color, string serch_material_name )
		{
			int index = GetEffectIndex( handle_id );
			if( index != -1 )
			{
				m_effects[index].SetColor( color, serch_material_name );
			}
		}
		public float GetAlpha( long handle_id, string serch_material_name )
		{
			int index = GetEffectIndex( handle_id );
			if( index == -1 )
			{
				return 0.0f;
			}
			return m_effects[index].GetAlpha( serch_material_name );
		}
		public void SetAlpha( long handle_id, float alpha, string serch_material_name )
		{
			int index = GetEffectIndex( handle_id );
			if( index != -1 )
			{
				m_effects[index].SetAlpha( alpha, serch_material_name );
			}
		}
		public void FadeIn( long handle_id, float time, float start_alpha, float end_alpha, string serch_material_name )
		{
			int index = GetEffectIndex( handle_id );
			if( index != -1 )
			{
				m_effects[index].FadeIn( time, start_alpha, end_alpha, serch_material_name  );
			}
		}
		public void FadeOut( long handle_id, float time, float start_alpha, float end_alpha, string serch_material_name )
		{
			int index = GetEffectIndex( handle_id );
			if( index != -1 )
			{
				m_effects[index].FadeOut( time, start_alpha, end_alpha, serch_material_name );
			}
		}
		public void FadeStop( long handle_id )
		{
			int index = GetEffectIndex( handle_id );
			if( index != -1 )
			{
				m_effects[index].FadeStop();
			}
		}
		public bool IsFadeIn( long handle_id )
		{
			int index = GetEffectIndex( handle_id );
			if( ( index != -1 ) &&
			    ( m_effects[index].IsFadeIn() ) )
			{
				return true;
			}
			return false;
		}
		public bool IsFadeOut( long handle_id )
		{
			int index = GetEffectIndex( handle_id );
			if( ( index != -1 ) &&
			    ( m_effects[index].IsFadeOut() ) )
			{
				return true;
			}
			return false;
		}
	}
}
