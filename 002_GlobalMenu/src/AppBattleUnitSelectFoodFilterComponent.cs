/*
 * Exposes a filter object and a light object set in the inspector, and caches the light's
 * transform on the first request so later calls skip the lookup.
 */
using UnityEngine;

public class AppBattleUnitSelectFoodFilterComponent : aeMonoBehaviourBase
{
	[SerializeField]
    GameObject FILTER;

	[SerializeField]
	GameObject LIGHT;

	Transform m_light_transform;
		
	public GameObject GetFrontFilterObject()
	{
		return FILTER;
	}

	public GameObject GetFrontLightObject()
	{
		return LIGHT;
	}

	public Transform GetFrontLightTransform()
	{
		if( m_light_transform == null )
		{
			m_light_transform = LIGHT.transform;
		}
		
		return m_light_transform;
	}

}
