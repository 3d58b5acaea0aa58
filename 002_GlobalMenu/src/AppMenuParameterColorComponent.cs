/*
 * Holds inspector-set base and effect colors for a default and an over state, returned by value.
 */
using System;
using UnityEngine;

public class AppMenuParameterColorComponent : MonoBehaviour
{
	[System.SerializableAttribute]
	public struct stStateColorInfo
	{
		public Color base_color;
		public Color effect_color;
	}
	
	public stStateColorInfo DEFAULT;
	public stStateColorInfo OVER;
	
	public stStateColorInfo GetDefaultInfo()
	{
		return this.DEFAULT;
	}
	
	public stStateColorInfo GetOverInfo()
	{
		return this.OVER;
	}
}
