/*
 * Base record for animation sequence commands. A single serializable class carries the fields for
 * every command kind, and a player reads only those that fit the chosen command. BaseClone fills
 * this object from its argument, while BaseCopy writes this object's values into its argument, and
 * each gives the target its own new Born. Born holds a name, an attach flag, and a position,
 * rotation and scale that default to zero, zero and one.
 */
using UnityEngine;

/// <summary>
/// アニメーションシーケンスコマンド基本
/// </summary>
[System.Serializable]
public class aeAnimationSequenceCommand
{
    #region 列挙型

    /// <summary>
    /// 振動種別
    /// </summary>
    public enum eShakeType
    {
        /// <summary>
        /// None is accepted, but in the 2D player it sets no shake power.
        /// </summary>
        None        = 0,
        Horizon     = 1,    ///< 横
        Vertical    = 2,    ///< 縦
        Both        = 3,    ///< 縦横
    };

    #endregion

    #region クラス

    /// <summary>
    /// Copy writes this instance into the argument, and Clone reads the argument into this one.
    /// </summary>
    [System.Serializable]
    public class Born
    {
        public string   NAME;
        public bool     ATTACH;
        public Vector3  POSITION = Vector3.zero;
        public Vector3  ROTATION = Vector3.zero;
        public Vector3  SCALE = Vector3.one;

        /// <summary>
        /// コピー
        /// </summary>
        public void Copy(Born src)
        {
            src.NAME = this.NAME;
            src.POSITION = this.POSITION;
            src.ROTATION = this.ROTATION;
            src.SCALE = this.SCALE;
            src.ATTACH = this.ATTACH;
        }

        /// <summary>
        /// クローン
        /// </summary>
        public void Clone(Born src)
        {
            // A null source leaves the current values, so a freshly created Born keeps zero
            // position and rotation and unit scale.
            if (src == null) {
                return;
            }

            NAME = src.NAME;
            POSITION = src.POSITION;
            ROTATION = src.ROTATION;
            SCALE = src.SCALE;
            ATTACH = src.ATTACH;
        }
    }

    #endregion

    #region 変数

    /// <summary>
    /// The time at which the command runs. The 2D player expects commands in ascending order of it.
    /// </summary>
    public float                BEGIN_TIME;         ///< 開始時間
    public string               SOUND_FILE;         ///< サウンドファイル名
    public float                FADE_TIME;          ///< フェード時間
    public string               ATLAS_FILE;         ///< アトラスファイル名
    /// <summary>
    /// This is an object reference, so copies share the same atlas.
    /// </summary>
    public UIAtlas              ATLAS;              ///< アトラス
    public string               SPRITE_FILE;        ///< スプライト名
    public eShakeType           SHAKE_TYPE;         ///< 振動種別
    /// <summary>
    /// The shake length also extends the sequence length that GetLength computes.
    /// </summary>
    public float                SHAKE_TIME;         ///< 振動時間
    public float                SHAKE_POWER;        ///< 振動威力
    public bool                 SHAKE_ATTENUATION;  ///< 振動減衰フラグ
    /// <summary>
    /// Bits 1, 2, 4 and 8 choose the direction in which the screen adjust is applied to POSITION.
    /// </summary>
    public int                  SCREEN_ADJUST;      ///< 画面補正
    public Vector3              POSITION;           ///< 位置
    public Vector3              EULER_ANGLE;        ///< 回転角
    public Vector3              SCALE;              ///< スケール
    public Color                COLOR;              ///< 色
    public int                  DEPTH;              ///< 深度
    public Vector2              DIMENSIONS;         ///< サイズ
    /// <summary>
    /// The sign bit selects on or off, and the remaining bits encode a word and a bit index.
    /// </summary>
    public int                  FLAG_DATA;          ///< フラグデータ
    public UIWidget.Pivot       PIVOT;              ///< ピボット
    public bool                 ACTIVE_FLAG;        ///< アクティブフラグ
    public Born                 BORN;

    #endregion

    #region 関数

    /// <summary>
    /// 共通部分のコピー
    /// </summary>
    public void BaseCopy(aeAnimationSequenceCommand src)
    {
        // Assigns into the argument, not into this object.
        src.BEGIN_TIME = this.BEGIN_TIME;
        src.SOUND_FILE = this.SOUND_FILE;
        src.FADE_TIME = this.FADE_TIME;
        src.ATLAS_FILE = this.ATLAS_FILE;
        src.ATLAS = this.ATLAS;
        src.SPRITE_FILE = this.SPRITE_FILE;
        src.SHAKE_TYPE = this.SHAKE_TYPE;
        src.SHAKE_TIME = this.SHAKE_TIME;
        src.SHAKE_POWER = this.SHAKE_POWER;
        src.SHAKE_ATTENUATION = this.SHAKE_ATTENUATION;
        src.SCREEN_ADJUST = this.SCREEN_ADJUST;
        src.POSITION = this.POSITION;
        src.EULER_ANGLE = this.EULER_ANGLE;
        src.SCALE = this.SCALE;
        src.DIMENSIONS = this.DIMENSIONS;
        src.DEPTH = this.DEPTH;
        src.COLOR = this.COLOR;
        src.PIVOT = this.PIVOT;
        src.FLAG_DATA = this.FLAG_DATA;
        src.ACTIVE_FLAG = this.ACTIVE_FLAG;
        // A new Born is created so the two commands never share one instance.
        src.BORN = new Born();
        src.BORN.Clone(BORN);
    }

    /// <summary>
    /// 共通部分のクローン
    /// </summary>
    public void BaseClone(aeAnimationSequenceCommand src)
    {
        BEGIN_TIME = src.BEGIN_TIME;
        SOUND_FILE = src.SOUND_FILE;
        FADE_TIME = src.FADE_TIME;
        ATLAS_FILE = src.ATLAS_FILE;
        ATLAS = src.ATLAS;
        SPRITE_FILE = src.SPRITE_FILE;
        SHAKE_TYPE = src.SHAKE_TYPE;
        SHAKE_TIME = src.SHAKE_TIME;
        SHAKE_POWER = src.SHAKE_POWER;
        SHAKE_ATTENUATION = src.SHAKE_ATTENUATION;
        SCREEN_ADJUST = src.SCREEN_ADJUST;
        POSITION = src.POSITION;
        EULER_ANGLE = src.EULER_ANGLE;
        SCALE = src.SCALE;
        DEPTH = src.DEPTH;
        DIMENSIONS = src.DIMENSIONS;
        COLOR = src.COLOR;
        PIVOT = src.PIVOT;
        FLAG_DATA = src.FLAG_DATA;
        ACTIVE_FLAG = src.ACTIVE_FLAG;
        BORN = new Born();
        BORN.Clone(src.BORN);
    }

    #endregion
}
