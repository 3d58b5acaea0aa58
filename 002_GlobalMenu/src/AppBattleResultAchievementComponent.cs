/// @file AppBottleResultAchievementComponent.cs
/// @brief 戦闘リザルト成果コンポーネント.

using UnityEngine;

// ============================================================================
// [Header部] ここから
// ============================================================================

//----------------------------
// [Header部] クラス定義.
//----------------------------
/// 戦闘リザルト成果コンポーネント.
public class AppBattleResultAchievementComponent : aeMonoBehaviourBase
{
    /// 評価の種類.
    public enum eGestureResType
    {
        Good,
        Excellent,
    }

    /// 背景.
    [SerializeField]
    private aeNGUISpriteExtend BG;
    /// 成果テキスト.
    [SerializeField]
    private aeNGUILabelExtend LABEL;
    /// 成功基準達成成功したかどうか.
    private bool m_acievement;
    /// 再生終了したかどうか.
    private bool m_play;

    //============================== [Header部] ここまで ==============================//

    /// 初期化.
    public void SetObject( int index, AppQuestUserData quest_user )
    {
        //テキスト取得.
        string msg_txt = string.Empty;

        //アニメーションか.
        bool resume_anim = (quest_user!=null && quest_user.GetAddcondCompStats()[index]==1);

        // 成功したか
        m_acievement = false;
        // The condition counts as met when any resumed add_cond_id equals index+1. The ids are
        // 1-based against the 0-based index, so index 0 matches id 1. A null list leaves the flag
        // false.
        if( AppBattleData.GetBattleResultResumeData().add_cond_id != null )
        {
            for( int i=0; i<AppBattleData.GetBattleResultResumeData().add_cond_id.Count; i++ )
            {
                if( AppBattleData.GetBattleResultResumeData().add_cond_id[i] == index+1 )
                {
                    m_acievement = true;
                }
            }
        }


        // 成功してるなら
        if( resume_anim == true && m_acievement == false )
        {
            // アニメーションスキップ
            GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().RePlay("achievement",false);
            // This runs when quest_user records this condition as 1 but it was not met in this
            // battle. The achievement clip is restarted and jumped to its end, and Update never
            // advances it, because Update only executes for met conditions.
            GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Skip();
        }

        {
            // The condition type and its value are read at the same index from the quest master
            // data. The type picks the message; the value either fills the message's placeholder
            // or looks up the actor, food or genre whose name is shown.
            int addcond_group = AppBattleData.GetQuestMasterData().GetAddcondTypes()[index];

            switch( addcond_group )
            {
                case 1: //無理ゲー
                    msg_txt = string.Format( AppLocalize.GetInstance().GetMsg( 116 ), AppBattleData.GetQuestMasterData().GetAddcondVals()[index] );
                    break;
                case 2: //縛り【ザラシド料理禁止】
                    msg_txt = string.Format( AppLocalize.GetInstance().GetMsg( 117 ), AppBattleData.GetQuestMasterData().GetAddcondVals()[index] );
                    break;
                case 3: //縛り【コック禁止】
                    AppActorMasterData actor = null;
                    actor = AppBattleData.GetActorMasterData( AppBattleData.GetQuestMasterData().GetAddcondVals()[index] );
                    // A missing actor passes null to string.Format, which formats that placeholder
                    // as empty text.
                    msg_txt = string.Format( AppLocalize.GetInstance().GetMsg( 133 ), actor == null ? null : actor.GetName() );
                    break;
                case 4: //縛り【料理0時守る】
                    // Only values 0 and 1 have a message; any other value leaves msg_txt empty.
                    switch( AppBattleData.GetQuestMasterData().GetAddcondVals()[index] )
                    {
                    case 0: // hp0で守る
                        msg_txt = AppLocalize.GetInstance().GetMsg( 122 );
                        break;
                    case 1: // villagerが無事
                        msg_txt = AppLocalize.GetInstance().GetMsg( 123 );
                        break;
                    }
                    break;
                case 5: //縛り【全体型禁止】
                    // This type sets no text, so the label is left empty.
                    break;
                case 6: //縛り【1撃で殺された回数】以下
                    msg_txt = string.Format( AppLocalize.GetInstance().GetMsg( 118 ), AppBattleData.GetQuestMasterData().GetAddcondVals()[index] );
                    break;
                case 7: //縛り【料理禁止】
                    AppFoodMasterData food = AppBattleData.GetFoodMasterData( AppBattleData.GetQuestMasterData().GetAddcondVals()[index] );
                    msg_txt = string.Format( AppLocalize.GetInstance().GetMsg( 125 ), food == null ? string.Empty : food.GetName() );
                    break;
                case 8: //縛り【回復料理禁止】
                    msg_txt = AppLocalize.GetInstance().GetMsg( 132 );
                    break;
                case 9: //縛り【ジャンル禁止】
                    AppDishgenreMasterData genre = AppBattleData.GetGenreMasterData( AppBattleData.GetQuestMasterData().GetAddcondVals()[index] );
                    msg_txt = string.Format( AppLocalize.GetInstance().GetMsg( 124 ), genre == null ? string.Empty : genre.GetName() );
                    break;
                case 21: //メニューD以外禁止
                    msg_txt = string.Format( AppLocalize.GetInstance().GetMsg( 134 ), AppBattleData.GetQuestMasterData().GetAddcondVals()[index] );
                    break;
                case 22: // おたすけコック以外禁止
                    msg_txt = string.Format( AppLocalize.GetInstance().GetMsg( 135 ), AppBattleData.GetQuestMasterData().GetAddcondVals()[index] );
                    break;
            }

            // Everything up to and including the first ']' is cut off, so "[ab]cd" becomes "cd".
            // Text without ']' is kept whole.
            if( msg_txt.IndexOf(']') != -1  )
            {
                msg_txt = msg_txt.Substring( msg_txt.IndexOf(']')+1 );
            }


            LABEL.text = msg_txt;
            LABEL.SetDimensions();
        }
    }

    // 成功したか
    public bool IsAcievement()
    {
        return m_acievement;
    }

    /// 再生.
    public void Play()
    {
        // 成否で画像を変える
        if(IsAcievement())
        {
            // Only a met condition plays. RePlay restarts the clip and Sampling(0.0f) poses it at
            // its first frame, and Update then advances it each frame.
            GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().RePlay("achievement",false);
            GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Sampling( 0.0f );

            m_play = true;
        }
    }

    /// 再生完了したか.
    public bool IsPlayEnd()
    {
        // An unmet condition counts as finished at once. A met one stays unfinished until Play or
        // Skip sets m_play, and from then on follows the animator.
        if(!IsAcievement())
        {
            return true;
        }

        if( m_play == false ) {
            return false;
        }

        return GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().IsPlayEnd();

    }

    /// スキップ.
    public void Skip()
    {
        // 成否で画像を変える
        if(IsAcievement())
        {
            // Uses the same restart as Play but jumps to the end, and sets m_play so IsPlayEnd
            // reads the animator's finished state.
            GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().RePlay("achievement",false);
            GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Skip();
            m_play = true;
        }
    }

    /// 更新.
    private void Update()
    {

        // The animator is advanced here by hand, once per frame, and only for a met condition.
        if( IsAcievement() == false )
        {
            return;
        }


        GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Execution();
    }
}
