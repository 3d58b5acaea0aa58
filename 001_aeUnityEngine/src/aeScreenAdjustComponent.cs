/*
 * One-shot component. On Awake it shifts the object's local position by the viewport's screen
 * adjust, as chosen by bit flags in SCREEN_ADJUST. It can then scale an attached sprite or box
 * collider up to cover the screen, and finally it removes itself.
 */
using UnityEngine;
using aeUnityEngine;


public class aeScreenAdjustComponent : aeMonoBehaviourBase
{
	/// <summary>
	/// Bit flags: 1 subtracts adjust.x from x and 2 adds it; 4 adds adjust.y to y and 8 subtracts
	/// it. Within each axis the first flag wins. Example: 9 subtracts from both x and y.
	/// </summary>
	[SerializeField]
	public int SCREEN_ADJUST = 0;
	[SerializeField]
	public bool FULL_SCREEN = false;	// フルスクリーンサイズにするかどうか

	protected virtual void Awake()
	{
		var now = GetLocalPosition();

		// position調整
		if ((SCREEN_ADJUST & 1) != 0)
		{
			now.x -= aeViewPort.GetScreenAdjust().x;
		}
		else if( (SCREEN_ADJUST & 2) != 0)
		{
			now.x += aeViewPort.GetScreenAdjust().x;
		}

		if ((SCREEN_ADJUST & 4) != 0)
		{
			now.y += aeViewPort.GetScreenAdjust().y;
		}
		else if ((SCREEN_ADJUST & 8) != 0)
		{
			now.y -= aeViewPort.GetScreenAdjust().y;
		}

		SetLocalPosition(now);

		if( FULL_SCREEN)
		{
			SetFullScreen();
		}
		
		// Removing the component right away means the adjustment is applied only once for this
		// object.
		aeGameObject.DeleteComponent<aeScreenAdjustComponent>(GetGameObject());
	}

	private void SetFullScreen()
	{
		// NGUIの場合
		{
			var sprite = GetComponent<aeNGUISpriteExtend>();

			if (sprite != null)
			{
				// Gives the per-axis ratio of screen size to sprite size. Example: a 1136x640
				// screen and a 1024x768 sprite give 1.109 and 0.833.
				Vector2 vec = new Vector2((float)aeScreen.GetWidth() / sprite.width, (float)aeScreen.GetHeight() / sprite.height);


				// The sprite only grows, never shrinks. The larger ratio scales both sides, which
				// keeps the aspect: in the example 1.109 turns 1024x768 into 1136x852, plus addup,
				// and then truncates to int.
				if (vec.x > 1.0f || vec.y > 1.0f)
				{
					float src = 0;
					if (vec.x > vec.y)
					{
						src = vec.x;
					}
					else
					{
						src = vec.y;
					}

					float addup = 0.0f;

					if (aeMath.IsDecimal(src))
					{
						addup = 1.0f;
					}

					float fWidth = 0;
					fWidth = sprite.width * src + addup;
					sprite.width = (int)fWidth;

					fWidth = sprite.height * src + addup;
					sprite.height = (int)fWidth;
				}
			}
		}

		// 2D Box Colliderの場合
		{
			var collider = GetComponent<BoxCollider2D>();

			if( collider != null)
			{
				// Same fit as for the sprite, applied to the 2D collider size without truncation.
				Vector2 vec = new Vector2( aeScreen.GetWidth() / collider.size.x, aeScreen.GetHeight() / collider.size.y );

				if( vec.x > 1.0f || vec.y > 1.0f )
				{
					float src = 0;
					if( vec.x > vec.y )
					{
						src = vec.x;
					}
					else
					{
						src = vec.y;
					}

					float addup = 0.0f;

					if( aeMath.IsDecimal( src ) )
					{
						addup = 1.0f;
					}

					collider.size = new Vector2(collider.size.x * src + addup, collider.size.y * src + addup );
				}
			}
		}

		// Box Colliderの場合
		{
			var collider = GetComponentObject<BoxCollider>();

			if (collider != null)
			{
				Vector2 vec = new Vector2( aeScreen.GetWidth() / collider.size.x, aeScreen.GetHeight() / collider.size.y );

				if (vec.x > 1.0f || vec.y > 1.0f)
				{
					float src = 0;
					if (vec.x > vec.y)
					{
						src = vec.x;
					}
					else
					{
						src = vec.y;
					}

					float addup = 0.0f;

					if (aeMath.IsDecimal(src))
					{
						addup = 1.0f;
					}

					// Only x and y are scaled; z keeps its size.
					collider.size = new Vector3( collider.size.x * src + addup, collider.size.y * src + addup, collider.size.z );
				}
			}
		}
	}
}
