/*
 * Adds three protected integer fields to AppRoomBase, zeroed at construction, which subclasses set
 * together with SetRno or singly with SetRno0, SetRno1 and SetRno2.
 */
using UnityEngine;

public class AppRoomBaseExtend : AppRoomBase {
	
	protected int m_rno0 = 0;
	protected int m_rno1 = 0;
	protected int m_rno2 = 0;
	

	protected AppRoomBaseExtend() : base()
	{
		SetRno(0, 0, 0);
	}

	protected void SetRno(int rno0, int rno1 = 0, int rno2 = 0)
	{
		m_rno0 = rno0;
		m_rno1 = rno1;
		m_rno2 = rno2;
	}
	
	protected void SetRno0(int rno0)
	{
		m_rno0 = rno0;
	}
	
	protected void SetRno1(int rno1)
	{
		m_rno1 = rno1;
	}
	
	protected void SetRno2(int rno2)
	{
		m_rno2 = rno2;
	}
}
