/*
 * Stores, as a serializable Unity asset, aspect entries grouped by platform type, with methods to
 * append, reorder and remove entries at both levels. aeViewPort loads this asset and reads one
 * platform's list through GetAspects. Within a platform, the first entry created is flagged as the
 * default and later ones are not. ChangeDefaultFlag clears the flag on every entry except the
 * given index, without setting it there.
 */
using UnityEngine;


[System.Serializable]
public class aeViewPortScriptable : ScriptableObject
{
    /// <summary>
    /// Null until the first Create; the methods below all return early or return null while it is
    /// null.
    /// </summary>
    public PlatForm[]	PLATFORMS		= null;

    /// <summary>
    /// 作成
    /// </summary>
    public void Create()
    {
        PlatForm data = new PlatForm();
        
        if (PLATFORMS == null)
        {
            PLATFORMS = new PlatForm[1] { data };
        }
        else
        {
            // The array returned by the helper replaces PLATFORMS, so the new platform ends up in
            // the stored field.
            PLATFORMS = aeUtillity.ArrayMerge<PlatForm>(PLATFORMS, new PlatForm[1]{ data });
        }
    }
    /// <summary>
    /// その値を１つ上にする
    /// </summary>
    /// <param name="index">対象のインデックス</param>
    public void Up(int index)
    {
        if(PLATFORMS == null)
        {
            return;
        }

        //移動できない場合は処理しない
        if(index <= 0)
        {
            return;
        }

        //移動する
        aeUtillity.Up<PlatForm>(index, PLATFORMS);
    }
    /// <summary>
    /// その値を１つ下にする
    /// </summary>
    /// <param name="index">対象のインデックス</param>
    public void Down(int index)
    {
        if (PLATFORMS == null)
        {
            return;
        }
        //移動できない場合は処理しない
        if (index >= PLATFORMS.Length - 1)
        {
            return;
        }

        //移動する
        aeUtillity.Down<PlatForm>(index, PLATFORMS);
    }
    /// <summary>
    /// その値を削除する
    /// </summary>
    /// <param name="index">対象のインデックス</param>
    public void Delete(int index)
    {
        // Indices past the end are ignored.
        if (PLATFORMS == null || PLATFORMS.Length <= index)
        {
            return;
        }

        //削除する
        PLATFORMS = aeUtillity.Delete<PlatForm>(index, PLATFORMS);
    }
    /// <summary>
    /// プラットフォームからアスペクトの値を取得する
    /// </summary>
    /// <param name="type">プラットフォームの種類</param>
    /// <returns>アスペクト配列</returns>
    public AspectData[] GetAspects(PlatForm.eType type)
    {
        if(PLATFORMS == null)
        {
            return null;
        }

        // Returns the first platform whose type matches, so a later duplicate of the same type is
        // never read; null when no type matches.
        for (int i = 0; i < PLATFORMS.Length; i++)
        {
            if (PLATFORMS[i].PLATFORM_TYPE == type)
            {
                return PLATFORMS[i].ASPECTS;
            }
        }

        return null;
    }

    [System.Serializable]
    public class PlatForm
    {
        public enum eType
        {
            eEditor,
            eAndroid,
            eIOs,
        }

        public eType PLATFORM_TYPE = eType.eEditor;

        public AspectData[] ASPECTS = null;

        /// <summary>
        /// 作成
        /// </summary>
        public void Create()
        {
            AspectData data = new AspectData();

            if (ASPECTS == null)
            {
                // Only the very first entry starts as the default; entries appended later start
                // unflagged.
                data.DEFAULT = true;
                ASPECTS = new AspectData[1] { data };
            }
            else
            {
                data.DEFAULT = false;
                ASPECTS = aeUtillity.ArrayMerge<AspectData>(ASPECTS, new AspectData[1] { data });
            }
        }
        /// <summary>
        /// デフォルトフラグ変更
        /// </summary>
        /// <param name="index"></param>
        public void ChangeDefaultFlag(int index)
        {
            if(ASPECTS == null)
            {
                return;
            }

            // The entry at index keeps whatever flag it had, so it becomes the only default only
            // if it was already flagged.
            for(int i = 0 ; i < ASPECTS.Length;i++)
            {
                if (i != index)
                {
                    ASPECTS[i].DEFAULT = false;
                }
            }
        }
        /// <summary>
        /// その値を１つ上にする
        /// </summary>
        /// <param name="index">対象のインデックス</param>
        public void Up(int index)
        {
            if (ASPECTS == null)
            {
                return;
            }

            //移動できない場合は処理しない
            if (index <= 0)
            {
                return;
            }

            //移動する
            aeUtillity.Up<AspectData>(index, ASPECTS);
        }
        /// <summary>
        /// その値を１つ下にする
        /// </summary>
        /// <param name="index">対象のインデックス</param>
        public void Down(int index)
        {
            if (ASPECTS == null)
            {
                return;
            }
            //移動できない場合は処理しない
            if (index >= ASPECTS.Length - 1)
            {
                return;
            }

            //移動する
            aeUtillity.Down<AspectData>(index, ASPECTS);
        }
        /// <summary>
        /// その値を削除する
        /// </summary>
        /// <param name="index">対象のインデックス</param>
        public void Delete(int index)
        {
            // Indices past the end are ignored.
            if (ASPECTS == null || ASPECTS.Length <= index)
            {
                return;
            }

            //削除する
            ASPECTS = aeUtillity.Delete<AspectData>(index, ASPECTS);
        }
    }
    /// <summary>
    /// アスペクトの値を格納する構造体
    /// </summary>
    [System.Serializable]
    public class AspectData
    {
        public string       NAME        = null;             //アスペクト名


        public bool         DEFAULT     = false;            //デフォルトの値にするかのフラグ

        /// <summary>
        /// aeViewPort uses this both as the design screen size and as the ratio it compares against
        /// the real screen.
        /// </summary>
        public Vector2      ASPECT      = Vector2.zero;     //アスペクトの 幅 * 高さ の値

        /// <summary>
        /// Read by aeViewPort.IsFullScreen for the selected entry.
        /// </summary>
        public bool         FULL_SCREEN;
    }
}
