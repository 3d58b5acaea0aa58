/*
 * Turns Unity's raw touches into a fixed array of per-slot records each frame, maps touch phases
 * to aeTouchManager.eTouchState and ignores small moves. Execution refills the array in place and
 * recounts, and GetTouchData and GetTouchCount then read that frame's result. Slots follow the
 * order of Unity's touch list, not finger ids; finger ids are only recorded.
 */
using UnityEngine;

namespace aeInput
{
	public class aeTouchData : aeBase
	{
		/// <summary>
		/// Default slot count; touches beyond the slot count are ignored.
		/// </summary>
		private const int MAX_DATA_COUNT = 5;
		/// <summary>
		/// Movement threshold in screen pixels: a Moved touch must travel more than this in one
		/// frame to count as a drag.
		/// </summary>
		private const int MOVE_DISTANCE = 2;

		private aeTouchManager.TouchData[] m_touch_data;
		private int m_max_date_count;
		private int m_touch_data_count;

		public aeTouchData()
			: base()
		{
			Initialize(MAX_DATA_COUNT);
		}

		public aeTouchData(int max_count)
			: base()
		{
			Initialize(max_count);
		}

		private void Initialize(int max_count)
		{
			m_max_date_count = max_count;

			m_touch_data = new aeTouchManager.TouchData[m_max_date_count];

			for(int i=0; i<m_max_date_count; i++)
			{
				m_touch_data[i].touch_id = -1;
				m_touch_data[i].status = aeTouchManager.eTouchState.None;
				m_touch_data[i].position = Vector2.zero;
			}

			m_touch_data_count = 0;
		}
		
		/// <summary>
		/// Must run once per frame; the drag test reads each touch's own move since the last
		/// frame.
		/// </summary>
		public void Execution()
		{
			int touch_count = aeTouch.GetCount();

			// The count is rebuilt from zero, so with 7 touches and 5 slots it ends at 5.
			m_touch_data_count = 0;

			for(int i=0; i<m_max_date_count; i++)
			{
				if(i < touch_count)
				{
					Touch touch = aeTouch.GetTouches()[i];								
					m_touch_data[i].position = touch.position;

					switch(aeTouch.GetTouches()[i].phase)
					{
					case TouchPhase.Began:
						{
							m_touch_data[i].touch_id = touch.fingerId;
							m_touch_data[i].status = aeTouchManager.eTouchState.Start;
						}
						break;

					case TouchPhase.Stationary:
						{
							m_touch_data[i].touch_id = touch.fingerId;
							m_touch_data[i].status = aeTouchManager.eTouchState.Stay;
						}
						break;

					// A Moved touch under the threshold keeps its last status (a Start becomes Stay),
					// so small jitter does not turn a hold into a drag.
					case TouchPhase.Moved:
						{
							m_touch_data[i].touch_id = touch.fingerId;

							// Position was set to the current point above, so this measures the
							// length of the frame's delta: a delta of (3,0) gives 3 and Drag,
							// while (1,1) gives about 1.41 and no change.
							if( Vector2.Distance(touch.position - touch.deltaPosition, m_touch_data[i].position) > MOVE_DISTANCE )
							{
								m_touch_data[i].status = aeTouchManager.eTouchState.Drag;
							}
							else if(m_touch_data[i].status == aeTouchManager.eTouchState.Start)
							{
								m_touch_data[i].status = aeTouchManager.eTouchState.Stay;
							}
						}
						break;

					case TouchPhase.Ended:
						{	
							m_touch_data[i].touch_id = -1;
							m_touch_data[i].status = aeTouchManager.eTouchState.End;
						}
						break;

					case TouchPhase.Canceled:
						{	
							m_touch_data[i].touch_id = -1;
							m_touch_data[i].status = aeTouchManager.eTouchState.Cancel;
						}
						break;
					}

					// Ended and Canceled touches still count for the frame they are reported in.
					m_touch_data_count ++;
				}
				else
				{
					m_touch_data[i].touch_id = -1;
					m_touch_data[i].status = aeTouchManager.eTouchState.None;
					m_touch_data[i].position = Vector2.zero;
				}
			}
		}

		/// <summary>
		/// Returns the live array itself; its contents change on the next Execution.
		/// </summary>
		public aeTouchManager.TouchData[] GetTouchData()
		{
			return m_touch_data;
		}

		public int GetTouchCount()
		{
			return m_touch_data_count;
		}

		public override void Dispose()
		{
			m_touch_data = null;

			base.Dispose();
		}
	}
}
