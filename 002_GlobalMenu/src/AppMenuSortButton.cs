/*
 * Sprite button that stores an integer sort type and sets up its atlas, sprite, size, tint and
 * collider in one call. InitButton must run first; SetSelActive then toggles the collider and
 * greys the tint, while SetDispActive changes only the tint.
 */
using UnityEngine;
using System;

public class AppMenuSortButton : aeNGUISpriteExtend
{
    private int			m_sortType;



	protected override void OnInit()
	{
		base.OnInit();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
	}

	public bool InitButton( int type, string atlasPath, string sprName )
	{
		return InitButton( type, atlasPath, sprName, Vector2.zero );
	}

	public bool InitButton( int type, string atlasPath, string sprName, Vector2 iconSize )
	{
        m_sortType	= type;

        char[] separator = { '/' };
        // Only the last path segment is compared: "UI/Atlas/Menu" yields "Menu", which is matched
        // against atlas.name.
        string[] tmpPathParts = atlasPath.Split( separator );
        if ( null == atlas || atlas.name.Equals( tmpPathParts[tmpPathParts.Length-1] ) == false )
		{
			atlas = aeResource.Load<UIAtlas>( (int)aeResource.eTag.UIAtlas, atlasPath );
		}

		spriteName	= sprName;
		// A zero size keeps the current width and height; the shorter overload always passes zero.
		if ( Vector2.zero != iconSize )
		{
			width	= (int)iconSize.x;
			height	= (int)iconSize.y;
        }

		color		= new Color( 1.0f, 1.0f, 1.0f, 1.0f );

		// The collider is sized after width and height are set so it matches the sprite; a 3D
		// collider takes priority over a 2D one.
		BoxCollider		box	= gameObject.GetComponent<BoxCollider>();
		if ( null != box )
		{
			box.size	= new Vector3( (float)width, (float)height, 0.0f );

			box.enabled	= true;
		}
		else
		{
			BoxCollider2D		box2	= gameObject.GetComponent<BoxCollider2D>();
			if ( null != box2 )
			{
				box2.size	= new Vector2( (float)width, (float)height );

				box2.enabled	= true;
			}
		}

		return	true;
	}
	
	public int GetSortType()
	{
		return	m_sortType;
	}
	
	public Vector2 GetSize()
	{
		return	new Vector2( (float)width, (float)height );
	}
	
	public string GetSpriteName()
	{
		return	spriteName;
	}

	public bool SetSelActive( bool state )
	{
		BoxCollider		box	= gameObject.GetComponent<BoxCollider>();
		if ( null == box )
		{
			BoxCollider2D		box2	= gameObject.GetComponent<BoxCollider2D>();
			if ( null == box2 )
			{
				// Returns false without changing the tint when neither collider type is attached.
				return	false;
			}

			box2.enabled	= state;
		}
		else
		{
			box.enabled	= state;
		}

		if ( true == state )
		{
			color		= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		else
		{
			color		= new Color( 0.5f, 0.5f, 0.5f, 1.0f );
		}

		return	true;
	}

	public void SetDispActive( bool state )
	{
		if ( true == state )
		{
			color		= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		else
		{
			color		= new Color( 0.5f, 0.5f, 0.5f, 1.0f );
		}
	}
}
