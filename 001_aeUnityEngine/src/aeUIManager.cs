/*
 * Singleton that owns a fixed array of UI objects, runs them on each task update, and pauses,
 * resumes or deletes them. Slots 0 and 1 are reserved head and tail markers. Live objects sit in
 * slot 2 and above and are chained by previous/next IDs in insertion order, so every walk starts
 * at the head's next ID and follows the chain. GetInstance builds the array and registers the task
 * on first use. Creating an object fills the first inactive slot and appends it before the tail,
 * and deleting unlinks it so the slot can be reused. Dispose tears everything down and clears the
 * singleton.
 */
using System;
using UnityEngine;

/// <summary>
/// UIマネージャー
/// </summary>
public class aeUIManager : aeObjectTask
{
    /// <summary>
    /// UIシステム定数
    /// </summary>
    public const int DEFAULT_MAX_UI_OBJECT_COUNT = 50;              //初期化時のUIオブジェクトの最大数
    /// <summary>
    /// Upper bound applied to the requested capacity in Create, before the two reserved slots are
    /// added.
    /// </summary>
    public const int DEFAULT_MAX_SETTING_UI_OBJECT_COUNT = 256;     //設定が可能なUIオブジェクトの最大数
    private const int FIRST_UI_OBJECT_ID = 0;                       //実行順調整用のUIオブジェクトID(先頭側)
    private const int LAST_UI_OBJECT_ID = 1;                        //実行順調整用のUIオブジェクトID(末尾側)
    /// <summary>
    /// AddUIObject and DeleteAllUIObject start scanning at this index, so the head and tail slots
    /// are never handed out.
    /// </summary>
    private const int SYSTEM_RESERVE = 2;                           //システムのために予約された配列サイズ
    /// <summary>
    /// -1 marks the end of a chain. The walks stop on it because they loop only while the index is
    /// above 0.
    /// </summary>
    private const int PREVIOUS_UI_OBJECT_NONE  = -1;                //前方UIオブジェクトが存在しない状態
    private const int NEXT_UI_OBJECT_NONE = -1;                     //後方UIオブジェクトが存在しない状態

    //システム内で生成を行うオブジェクト名定数
    public const string CREATE_CAMERA_NAME = "__aeCamera2D";
    public const string CREATE_UIROOT_NAME = "__aeUIRoot";
    public const string CREATE_PANEL_NAME = "__aeUIPanel";
    private const int TASK_PRIORITY = 60000;
    private const int DEFAULT_UI_PAUSE_LEVEL = 1;

    /// <summary>
    /// プロパティ
    /// </summary>
    static private aeUIManager m_instance = null;           //シングルトンインスタンス
    /// <summary>
    /// Fixed-size slot array in which every slot holds an object, inactive ones included. The
    /// update order comes from the links, not from array position.
    /// </summary>
    aeUIObject[] m_ui_object_list = null;                   //UIオブジェクトリスト

    /// <summary>
    /// コンストラクタ
    /// </summary>
    private aeUIManager(){}

    /// <summary>
    /// 生成
    /// </summary>
    private void Create(int max_ui_num)
    {
        // Clamps the capacity to 1..256 and then adds the two reserved slots, so the default 50
        // gives a 52-slot array with usable slots 2..51.
        if (max_ui_num < 1)
        {
            max_ui_num = 1;
        }
        else if (max_ui_num > DEFAULT_MAX_SETTING_UI_OBJECT_COUNT)
        {
            max_ui_num = DEFAULT_MAX_SETTING_UI_OBJECT_COUNT;
        }
        max_ui_num += SYSTEM_RESERVE;
        this.m_ui_object_list = new aeUIObject[max_ui_num];
        for (int cnt = 0; cnt < this.m_ui_object_list.Length; cnt++)
        {
            this.m_ui_object_list[cnt] = new aeUIObject();
        }
        // Starts as an empty chain: the head's next ID is -1, so every walk ends at once until
        // something is added. The tail's previous ID is the head, so the first SortForAdd links
        // right after it.
        this.m_ui_object_list[FIRST_UI_OBJECT_ID].SetNextID(PREVIOUS_UI_OBJECT_NONE);
        this.m_ui_object_list[FIRST_UI_OBJECT_ID].SetPreviousID(LAST_UI_OBJECT_ID);
        this.m_ui_object_list[LAST_UI_OBJECT_ID].SetNextID(NEXT_UI_OBJECT_NONE);
        this.m_ui_object_list[LAST_UI_OBJECT_ID].SetPreviousID(FIRST_UI_OBJECT_ID);
        //タスク登録
        aeObjectTaskManager.GetInstance().RegistTask(this, TASK_PRIORITY);
        //基本的に自動削除を無効にしておく
        this.SetAutoDeleteFlg(false);
     }
    /// <summary>
    /// インスタンス生成
    /// </summary>
    static private void CreateInstance()
    {
        if (m_instance == null)
        {
            // Create must run before Initialize. GetInstance calls this lazily, so the first
            // caller builds the array.
            m_instance = new aeUIManager();
            m_instance.Create(DEFAULT_MAX_UI_OBJECT_COUNT);
            m_instance.Initialize();
        }
    }
    /// <summary>
    /// インスタンス取得
    /// </summary>
    static public aeUIManager GetInstance()
    {
        if (m_instance == null)
        {
            CreateInstance();
        }
        return(m_instance);
    }

    /// <summary>
    /// UIオブジェクトを生成する(生成に使用するアドレスはローカルアドレスを使用する)
    /// ※タグとキー名は同じものが来る想定
    /// </summary>
    public T CreateUIObject<T>(GameObject prefab) where T : aeUIObject,new()
    {
        return (CreateUIObject<T>(prefab, DEFAULT_UI_PAUSE_LEVEL));
    }
    public T CreateUIObject<T>(GameObject prefab, int pause_level ) where T : aeUIObject, new()
    {
        //オブジェクトを生成
        T create_ui_object = new T();
        //パラメータを設定
        create_ui_object.Create(prefab);
        create_ui_object.SetPauseLevel(pause_level);
        //生成に失敗していたら追加を行わない
        if (AddUIObject(create_ui_object) == false)
        {
            //追加に失敗していたら削除を行う
            create_ui_object.Dispose();

            //外部生成ならnullを返して処理を落とす
            return ( null );
        }
        return( create_ui_object );
    }
    /// <summary>
    /// UIオブジェクトを生成する(シーン上にあるオブジェクトを使用したい場合に使用する)
    /// ※タグとキー名は同じものが来る想定
    /// </summary>
    public T CreateUIObjectFromInstanceObject<T>(GameObject game_object) where T : aeUIObject,new()
    {
        return (CreateUIObjectFromInstanceObject<T>(game_object, DEFAULT_UI_PAUSE_LEVEL));
    }
    public T CreateUIObjectFromInstanceObject<T>(GameObject game_object,int pause_level) where T : aeUIObject, new()
    {
        //オブジェクトを生成
        T create_ui_object = new T();
        //パラメータを設定
        create_ui_object.CreateFromInstanceObject(game_object);
        create_ui_object.SetPauseLevel(pause_level);
        //生成に失敗していたら追加を行わない
        if (AddUIObject(create_ui_object) == false)
        {
            //追加に失敗していたら削除を行う
            create_ui_object.Dispose();

            //外部生成ならnullを返して処理を落とす
            return (null);
        }
        return (create_ui_object);
    }
    /// <summary>
    /// UIオブジェクトをUIマネージャー配列に追加する(使用不可領域に追加されないように注意)
    /// </summary>
    private bool AddUIObject(aeUIObject ui_object)
    {
        // Takes the first slot from index 2 onward whose IsActive is false.
        for (int cnt = SYSTEM_RESERVE; cnt < this.m_ui_object_list.Length; cnt++)
        {
            //未使用状態だったらオブジェクトを設定
            if (!this.m_ui_object_list[cnt].IsActive())
            {
                //念のため設定前に削除
                this.m_ui_object_list[cnt].Dispose();

                this.m_ui_object_list[cnt] = ui_object;
               // Links the new slot just before the tail, so objects update in the order they were
               // added.
               this.SortForAdd(cnt);

                return (true);
            }
        }
        // Reached only when every slot from 2 up is active, for example on a 51st object at the
        // default capacity.
        aeDebug.Error(ui_object.GetGameObject().name, "を追加できませんでした");
        return (false);
    }

    //UIオブジェクトを削除する
    public void DeleteUIObject(aeUIObject delete_ui_object)
    {
        // 配列長の変更に対応できるようにFindIndex()で検索する
        int delete_index = Array.FindIndex(this.m_ui_object_list, ui => ui == delete_ui_object);

        if (LAST_UI_OBJECT_ID < delete_index && delete_index <= this.m_ui_object_list.Length)
        {
            // Deletion goes through the GameObject overload, so it removes the first linked entry
            // that wraps the same GameObject.
            this.DeleteUIObject(m_ui_object_list[delete_index].GetGameObject());
        }
    }
    public void DeleteUIObject(GameObject delete_object)
    {
        int current_index;
        int next_index;

        //先頭の次のUIオブジェクトのIDを調べる
        current_index = this.m_ui_object_list[FIRST_UI_OBJECT_ID].GetNextID();
        //有効なオブジェクトがいる間調べ続ける
        while (current_index > FIRST_UI_OBJECT_ID)
        {
            if (current_index >= this.m_ui_object_list.Length)
            {
                return;
            }

            //先に次のオブジェクトのIDを取得しておき、オブジェクトを使用可能にする
            next_index = m_ui_object_list[current_index].GetNextID();

            if (delete_object == this.m_ui_object_list[current_index].GetGameObject())
            {
                // Disposes the matching object and unlinks it. The slot stays in the array, and
                // AddUIObject can reuse it once it reports inactive.
                this.m_ui_object_list[current_index].Dispose();
                this.SortForDelete(current_index);

                return;
            }

            //次のオブジェクトのIDに切り替える
            current_index = next_index;
        }
    }
    /// <summary>
    /// 追加時の並び替え処理
    /// </summary>
    private void SortForAdd(int index)
    {
        // Appends before the tail: the slot takes the tail's previous ID as its previous and the
        // tail as its next, then both neighbours are pointed at it. Example: with only slot 2
        // linked, adding slot 3 gives head → 2 → 3 → tail.
        if (0 <= index && index < this.m_ui_object_list.Length)
        {
            int pre_index;
            int next_index;

            //処理を簡素化するために先に取得と設定を行っておく
            pre_index = this.m_ui_object_list[LAST_UI_OBJECT_ID].GetPreviousID();
            next_index = LAST_UI_OBJECT_ID;

            this.m_ui_object_list[index].SetPreviousID(pre_index);
            this.m_ui_object_list[index].SetNextID(next_index);

            if (0 <= pre_index && pre_index < this.m_ui_object_list.Length)
            {
                this.m_ui_object_list[pre_index].SetNextID(index);
            }
            if (0 <= next_index && next_index < this.m_ui_object_list.Length)
            {
                this.m_ui_object_list[next_index].SetPreviousID(index);
            }
        }
    }
    /// <summary>
    /// 削除時の並び替え処理
    /// </summary>
    private void SortForDelete(int index)
    {
        int pre_index;
        int next_index;

        //処理を簡素化するために先に取得と設定を行っておく
        pre_index = this.m_ui_object_list[index].GetPreviousID();
        next_index = this.m_ui_object_list[index].GetNextID();

        if (0 <= pre_index && pre_index < this.m_ui_object_list.Length)
        {
            this.m_ui_object_list[pre_index].SetNextID(next_index);
        }
        if (0 <= next_index && next_index < this.m_ui_object_list.Length)
        {
            this.m_ui_object_list[next_index].SetPreviousID(pre_index);
        }
    }
    /// <summary>
    /// 更新
    /// </summary>
    public override void Execution()
    {
        base.Execution();

        int current_index;
        int next_index;

        //先頭の次のUIオブジェクトのIDを調べる
        current_index = this.m_ui_object_list[FIRST_UI_OBJECT_ID].GetNextID();
        //有効なオブジェクトがいる間調べ続ける
        while (current_index > FIRST_UI_OBJECT_ID)
        {
            if (current_index >= this.m_ui_object_list.Length)
            {
                return;
            }
            //先に次のオブジェクトのIDを取得しておき、オブジェクトを使用可能にする
            next_index = m_ui_object_list[current_index].GetNextID();

            this.m_ui_object_list[current_index].Execution();

            //次のオブジェクトのIDに切り替える
            current_index = next_index;
        }
    }
    /// <summary>
    /// シーンが変更されたとき(シーン側からコールできるようにしたもの)
    /// </summary>
    public void OnSceneChange()
    {
        this.DeleteAllUIObject();
    }
    /// <summary>
    /// 管理しているUIオブジェクトを全て破棄する
    /// </summary>
    private void DeleteAllUIObject()
    {
        // Scans by array position rather than chain order and unlinks each active slot. If any
        // object had been added, the head ends up linked straight to the tail.
        for (int cnt = SYSTEM_RESERVE; cnt < this.m_ui_object_list.Length; cnt++)
        {
            //使用領域だったら破棄する
            if (this.m_ui_object_list[cnt].IsActive())
            {
                this.m_ui_object_list[cnt].Dispose();

                //配列調整
                this.SortForDelete(cnt);
            }
        }
    }
    public override void PauseInitializeProcess()
    {
        base.PauseInitializeProcess();

        int current_index;
        int next_index;

        //先頭の次のUIオブジェクトのIDを調べる
        current_index = this.m_ui_object_list[FIRST_UI_OBJECT_ID].GetNextID();
        //有効なオブジェクトがいる間調べ続ける
        while (current_index > FIRST_UI_OBJECT_ID)
        {
            if (current_index >= this.m_ui_object_list.Length)
            {
                return;
            }
            //先に次のオブジェクトのIDを取得しておき、オブジェクトを使用可能にする
            next_index = m_ui_object_list[current_index].GetNextID();
            this.m_ui_object_list[current_index].Pause();
            //次のオブジェクトのIDに切り替える
            current_index = next_index;
        }
    }
    public override void PauseExecution()
    {
        base.PauseExecution();
    }
    public override void PauseTerminateProcess()
    {
        base.PauseTerminateProcess();

        int current_index;
        int next_index;

        //先頭の次のUIオブジェクトのIDを調べる
        current_index = this.m_ui_object_list[FIRST_UI_OBJECT_ID].GetNextID();
        //有効なオブジェクトがいる間調べ続ける
        while (current_index > FIRST_UI_OBJECT_ID)
        {
            if (current_index >= this.m_ui_object_list.Length)
            {
                return;
            }
            //先に次のオブジェクトのIDを取得しておき、オブジェクトを使用可能にする
            next_index = m_ui_object_list[current_index].GetNextID();
            this.m_ui_object_list[current_index].Resume();
            //次のオブジェクトのIDに切り替える
            current_index = next_index;
        }
    }
    public override void Dispose()
    {
        base.Dispose();

        // Disposes every slot, head and tail included, then clears the singleton so the next
        // GetInstance builds a fresh manager.
        for (int cnt = 0; cnt < this.m_ui_object_list.Length; cnt++)
        {
            if (this.m_ui_object_list[cnt] != null)
            {
                this.m_ui_object_list[cnt].Dispose();
                this.m_ui_object_list[cnt] = null;
            }
        }
        this.m_ui_object_list = null;
        m_instance = null;
    }
}
