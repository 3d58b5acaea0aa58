/// <summary>
/// チュートリアルのキー.
/// </summary>
public class AppTutorialKey {
	// 区切りはドット.
	public	const string 	SEP 				= ".";
	// 大本が分類、次に対象画面の名前、次にチュートリアル番号.
	// 共通領域.
	public const string KEY_C_TUTORIAL			= "tutorial";
	// ゲーム外.
	public const string KEY_C_GAME				= "game";
	// デモビデオ.
	public const string KEY_C_DEMO				= "demo";
	// チュートリアルは画面の名前に更に名前空間を割りふることで、ひとつの画面に複数のチュートリアルを管理できるようにしておく.
	// ss.
	public const string KEY_C_ST				= "tutorial.renewal_st";
	/// <summary>
	/// Each key nests under its parent by appending SEP and a name: category, then screen, then an
	/// optional sub-tutorial, as KEY_C_FTT_DECK extends KEY_C_FTT.
	/// </summary>
	public const string KEY_C_FTT				= "tutorial.ftt";
	/// <summary>
	/// Sits under the demo category rather than under tutorial.
	/// </summary>
	public const string KEY_C_EVENT_DEMO		= "demo.event_E";
	public const string KEY_C_NAVI				= "tutorial.navi";
	/// <summary>
	/// These three extend KEY_C_ST with a step name, which lets one screen track several tutorials.
	/// </summary>
	public const string KEY_C_ST_BEFORE_IG		= "tutorial.renewal_st.beforeIg";
	public const string KEY_C_ST_IG				= "tutorial.renewal_st.Ig";
	public const string KEY_C_ST_AFTER_IG		= "tutorial.renewal_st.afterIg";
	// ss_ftt.
	public const string KEY_C_FTT_DECK			= "tutorial.ftt.deck";
	public const string KEY_C_FTT_UPGRADE		= "tutorial.ftt.upgrade";
	public const string KEY_C_FTT_AUTO_GASHA	= "tutorial.ftt.gasha";
	public const string KEY_C_FTT_TO_ABILITY	= "tutorial.ftt.renewal_toAbility";
	public const string KEY_C_FTT_LIMITBREAK	= "tutorial.ftt.limitBreak";
	public const string KEY_C_FTT_ACHIEVEMENT	= "tutorial.ftt.achievement";
	public const string KEY_C_FTT_QUEST			= "tutorial.ftt.quest";
	public const string KEY_C_NAVI_STORY_QUEST_1_1 = "tutorial.navi.storyQuest1_1";// v1.1.0用, しくじり消滅他.
	// ゲーム外.
	public const string KEY_C_GAME_PIECE_ROBBED	= "game.piece_robbed";

	// 廃止したキー一覧.
	// ss.
	public const string OLD_KEY_C_ST = "tutorial.st";
	/// <summary>
	/// The retired keys keep the same step suffixes under tutorial.st, so each pairs with the
	/// renewal_st key of the same suffix above.
	/// </summary>
	public const string OLD_KEY_C_ST_BEFORE_IG = "tutorial.st.beforeIg";
	public const string OLD_KEY_C_ST_IG = "tutorial.st.Ig";
	public const string OLD_KEY_C_ST_AFTER_IG = "tutorial.st.afterIg";
}
