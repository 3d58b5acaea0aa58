/*
 * Exposes the animation sprite system through static calls backed by one lazily built instance.
 * The first static call constructs that instance, registers it as a task with aeObjectTaskManager,
 * turns its auto delete off and builds a controller with DEFAULT_MAX_STOCK_COUNT slots. Every
 * static method then forwards to that controller. The task callbacks run the controller's pass
 * each frame and pause or resume its sprites.
 */
using UnityEngine;

namespace aeAnimationSprite{
    /*****************************************/
    //  配置関数のみホストするスクリプト
    /*****************************************/

    public class aeAnimationSpriteManager : aeObjectTask {

        ///<summary>アニメーションスプライト格納上限数のデフォルト値。</summary>  
        //格納トレイを増やしたい場合は、どーぞ変更してやってください。
        public const int DEFAULT_MAX_STOCK_COUNT = 50;

		/// <summary>
		/// Created on first use by GetInstance and cleared by Dispose; after that, the next static
		/// call builds a new instance.
		/// </summary>
		protected static aeAnimationSpriteManager m_instance = null;
        private aeAnimationSpriteController m_controller =null;

        private aeAnimationSpriteManager() //プライベートコンストラクタ
        {

            //タスク登録
            aeObjectTaskManager.GetInstance().RegistTask(this, 60000);
            SetAutoDeleteFlg(false);

            //コントローラ初期化
            m_controller = new aeAnimationSpriteController(DEFAULT_MAX_STOCK_COUNT);
        }

        //インスタンスをゲットやで
        static private aeAnimationSpriteManager GetInstance() {
            if(m_instance == null) {
                m_instance = new aeAnimationSpriteManager();
            }
            return m_instance ;
        }
        static private aeAnimationSpriteController GetCntroller() {
            return GetInstance().m_controller;
        }

// 今存在している要素数をゲットして返します。
        static public int GetActiveCount() {
            return GetCntroller().GetEffectActiveCount();
        }

        /// <summary>追加メソッド	
        /// 新しくアニメーションスプライトを登録するときのスタンダードなやつ
        /// 
        /// !!!!注意點!!!!:
        /// パネルから切り離されても大丈夫なように、
        /// オブジェクトは常駐で生成します。
        /// よって削除の際
        /// （例：シーン遷移で親が削除されたときなど）
        /// これを使って定数解放の処理の記述を忘れずに
        /// してください。param
        /// </summary>
        static public long Regist(aeAnimationSpriteFileName.eList file_name, long handle_id) {
            // Enum overloads use the member name as the file name. Defaults are zero offset, unit
            // scale, zero angle and no callback. Returns the sprite handle, or -1 when the name is
            // unknown or no slot is free or can be overwritten.
            return GetCntroller().Create(file_name.ToString(), handle_id, Vector3.zero, Vector3.one, Vector3.zero, null);
        }
        static public long Regist(string file_name, long handle_id) {
            return GetCntroller().Create(file_name, handle_id, Vector3.zero, Vector3.one, Vector3.zero, null);
        }

        static public long Regist(aeAnimationSpriteFileName.eList file_name, long handle_id, aeAnimationSprite.CallBack release_call_back) {
            return GetCntroller().Create(file_name.ToString(), handle_id, Vector3.zero, Vector3.one, Vector3.zero, release_call_back);
        }
        static public long Regist(string file_name, long handle_id, aeAnimationSprite.CallBack release_call_back) {
            return GetCntroller().Create(file_name, handle_id, Vector3.zero, Vector3.one, Vector3.zero, release_call_back);
        }

        /// <summary>
        /// handle_id here is the layer handle that picks the panel the sprite is placed on; it is
        /// not the returned handle.
        /// </summary>
        static public long Regist(aeAnimationSpriteFileName.eList file_name, long handle_id, Vector3 offset, Vector3 scale, Vector3 angle, aeAnimationSprite.CallBack release_call_back) {
            return GetCntroller().Create(file_name.ToString(), handle_id, offset, scale, angle, release_call_back);
        }
        static public long Regist(string file_name, long handle_id, Vector3 offset, Vector3 scale, Vector3 angle, aeAnimationSprite.CallBack release_call_back) {
            return GetCntroller().Create(file_name, handle_id, offset, scale, angle, release_call_back);
        }

        static public void Delete(long handle_id) {
            // Releases one sprite by the handle Regist returned; unknown handles are ignored.
            GetCntroller().DeleteEffect(handle_id);
        }

        static public void Delete()
        {
            // Releases every sprite and restarts handle numbering at 0.
            GetCntroller().DeleteEffect();
        }


        /// 実行するメソッド
        public override void PauseExecution() {
            base.PauseExecution();
            // PauseExecution runs the same controller pass as Execution. Sprites whose pause level
            // is above the current pause keep advancing, while paused sprites hold their timers
            // and fades.
            GetCntroller().Execution();
        }

        public override void PauseInitializeProcess() {
            base.PauseInitializeProcess();
            // Pauses each linked sprite whose pause level allows it.
            GetCntroller().PauseInitializeProcess();
        }

        public override void PauseTerminateProcess() {
            base.PauseTerminateProcess();
            // Resumes only the sprites whose Pause flag is on.
            GetCntroller().PauseTerminateProcess();
        }


		///<summary>エフェクトを実行するメソッド</summary>   
        public override void Execution()
        {
            base.Execution();
			GetCntroller().Execution();
		}
               

		///<summary>特定のエフェクトへカラーを設定するメソッド</summary>   
        static public void SetColor(long handle_id, Color color)
        {
			GetCntroller().SetEffectColor(handle_id, color);
        }
		///<summary>特定のエフェクトへアルファを設定するメソッド</summary>   
        static public void SetAlpha(long handle_id, float alpha)
        {
            GetCntroller().SetEffectAlpha(handle_id, alpha);
        }
		///<summary>特定のエフェクトへフェードインを設定するメソッド</summary>   
        static public void FadeIn(long handle_id, float time, float start_alpha, float end_alpha)
        {
			GetCntroller().FadeInEffect(handle_id, time, start_alpha, end_alpha);
        }
		///<summary>特定のエフェクトへフェードアウトを設定するメソッド</summary>   
        static public void FadeOut(long handle_id, float time, float start_alpha, float end_alpha)
        {
			GetCntroller().FadeOutEffect(handle_id, time, start_alpha, end_alpha);
        }

        static public void SetTargetModel(long handle_id, GameObject target_model)
        {
            GetCntroller().SetTargetModel(handle_id, target_model);
        }

        //////////////////////////////
        // 破棄するときの解放処理
        //////////////////////////////
        public override void Dispose() {
            base.Dispose();
            // Releases all active sprites before both references are dropped.
            GetCntroller().Dispose();
            m_controller = null;
            m_instance = null;
        }
	}
}
