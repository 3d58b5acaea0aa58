/*
 * Serializable record for one 2D command. The base class supplies the timing and parameter fields,
 * and COMMAND chooses which of them ae2DAnimationSequence applies. Clone builds a new instance
 * from src through BaseClone, while Copy writes this command's values into the argument.
 */
using UnityEngine;

/// <summary>
/// 2Dアニメーションシーケンスコマンド
/// </summary>
[System.Serializable]
public class ae2DAnimationSequenceCommand : aeAnimationSequenceCommand
{
    #region 列挙型

    /// <summary>
    /// コマンド種別
    /// </summary>
    public enum eCommand
	{
		/// <summary>
		/// The values are explicit because Unity serializes enums as integers, so renumbering an
		/// entry would change what saved sequences mean.
		/// </summary>
		None                    = 0, 
        Bgm                     = 1, 
        Se                      = 2, 
        Voice                   = 3, 
        SpriteChangeOnScript    = 4, 
        CameraShake             = 5, 
        SetPosition             = 6, 
        SetPositionPivot        = 7, 
		SetEulerAngle			= 8, 
        SetScale                = 9, 
        SetPivot                = 10, 
        Active                  = 11, 
		AtlasChange				= 12, 
		SpriteChange			= 13, 
		SetColor				= 14, 
		Flag					= 15, 
		SetDimensions			= 16, 
		SetDepth				= 17, 
	};

	#endregion

	#region 変数
	
	public ae2DAnimationSequenceCommand.eCommand	COMMAND;		///< コマンド

	#endregion

	#region 関数

    /// <summary>
    /// コピー
    /// </summary>
    public void					Copy(ae2DAnimationSequenceCommand src)
	{
		BaseCopy(src); 

		// Like BaseCopy, this assigns into the argument rather than into this object.
		src.COMMAND = this.COMMAND;
	}

    /// <summary>
    /// クローン
    /// </summary>
    public static ae2DAnimationSequenceCommand Clone(ae2DAnimationSequenceCommand src)
    {
        ae2DAnimationSequenceCommand ret = new ae2DAnimationSequenceCommand();
        ret.BaseClone(src);

        ret.COMMAND = src.COMMAND;

        return ret;
    }

    #endregion
}
