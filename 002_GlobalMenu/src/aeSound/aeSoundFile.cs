/*
 * Maps a sound name to its fixed playback settings through one static table of aeSoundFileData
 * rows and a lookup by name. Each row is keyed by the text of an aeSoundFileName.eList member,
 * converted with ToString, which yields the member's name. Each row also carries a type code, a
 * resource path written without a file extension, and default priority, volume, loop, pitch range,
 * pan, pause and replay values. GetFileData scans the table in order and hands back the stored
 * row, or passes a warning to aeDebug.Warning and returns null when the name is absent. The table
 * is built by the static initializer when the class is first used, and nothing here changes it
 * afterwards.
 */
using UnityEngine;

namespace aeSound
{
    /// <summary>
    /// Every row uses priority 0, a pitch range of 1.0f to 1.0f, pan 0.0f and replay 0.0f, so those
    /// columns set no sound apart from another. Only the type, loop, volume and pause columns vary.
    /// Looping is on for the Sound/BGM rows except BGMVsStart, and off for every Sound/SE and
    /// Sound/Voice row. Volume is 100.0f except for SeEffClothing at 50.0f, SeTnsUp at 40.0f and
    /// SeVsCut at 20.0f. BGMBossAwake is the only row with a nonzero pause time, 0.3f.
    /// </summary>
    public class aeSoundFile
    {
        /// <summary>
        /// Columns follow the aeSoundFileData constructor: type, file name, path, priority, volume,
        /// loop, min pitch, max pitch, pan, pause, replay. A new row must keep that order, because
        /// the arguments are positional and six neighbouring ones are floats, so swapping two of
        /// them still compiles. The type column is 0 for rows whose path is under Sound/BGM, 1 for
        /// Sound/SE and 2 for Sound/Voice. Renaming an eList member changes that row's key text,
        /// and a search by the old text then returns null.
        /// </summary>
        private static aeSoundFileData[] m_files = new aeSoundFileData[]
        {   //	type	                                    file_name                                       path                                                        priority    volume  loop    min_pitch   max_pitch   pan     pause   replay
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMAutoUnion		    .ToString(),	    "Sound/BGM/bgm_auto_union"	,	0          ,   100.0f  ,   true	,	1.0f        ,  1.0f       ,	  0.0f	 , 0.0f    ,0.0f	), 
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMBossAwake		    .ToString()	,	"Sound/BGM/bgm_boss_awake"	,	0 	        ,   100.0f	,	true	,   1.0f        ,   1.0f      ,   0.0f	,	0.3f	,	0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMBossHigh		    .ToString(),	    "Sound/BGM/bgm_boss_high"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMBossLow		    .ToString(),	    "Sound/BGM/bgm_boss_low"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMBossNomal		    .ToString(),	    "Sound/BGM/bgm_boss_normal"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,   0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMBtlResult		    .ToString(),	    "Sound/BGM/bgm_btl_result"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMEnumAwake		    .ToString()	,	"Sound/BGM/bgm_enem_awake"	,	0 	        ,   100.0f	,	true	,   1.0f        ,   1.0f      ,   0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMLastProcess		.ToString(),	    "Sound/BGM/bgm_last_process",	0           ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,   	aeSoundFileName.eList.BGMListScene		    .ToString(),	    "Sound/BGM/bgm_list_scene"	,	0           ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMPtRanking		    .ToString(),	    "Sound/BGM/bgm_pt_ranking"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMRaidAwake		    .ToString(),	    "Sound/BGM/bgm_raid_awake"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMRaidHigh		    .ToString(),	    "Sound/BGM/bgm_raid_high"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMRaidLow		    .ToString(),	    "Sound/BGM/bgm_raid_low"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMRaidNomal		    .ToString(),	    "Sound/BGM/bgm_raid_normal"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMVsEnd		        .ToString()	,	"Sound/BGM/bgm_vs_end"		,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,   0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMVsHigh		        .ToString(),	    "Sound/BGM/bgm_vs_high"		,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMVsLose		        .ToString()	,	"Sound/BGM/bgm_vs_lose"		,	0 	        ,   100.0f	,	true	,   1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMVsLow		        .ToString(),	    "Sound/BGM/bgm_vs_low"		,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMVsNomal		    .ToString()	,	"Sound/BGM/bgm_vs_normal"	,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,   0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMVsWin		        .ToString()	,	"Sound/BGM/bgm_vs_win"		,	0 	        ,   100.0f	,	true	,	1.0f        ,   1.0f      ,   0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,  	aeSoundFileName.eList.BGMVsStart		    .ToString(),    	"Sound/BGM/bgm_vs_start"	,	0 	        ,   100.0f	,	false	,	1.0f        ,   1.0f      ,   0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMChrSel		        .ToString()	,    	"Sound/BGM/bgm_chr_sel"		,	0 	        ,    	100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMDemo		        .ToString()	,    	"Sound/BGM/bgm_demo"	    ,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMDemoOp		        .ToString()	,    	"Sound/BGM/bgm_demo_op"	    ,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMPceAppear		    .ToString()	,    	"Sound/BGM/bgm_pce_appear"	,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMPceComp		    .ToString()	,    	"Sound/BGM/bgm_pce_comp"	,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMPvpLose		    .ToString()	,    	"Sound/BGM/bgm_pvp_lose"	,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMPvpTheme		    .ToString()	,    	"Sound/BGM/bgm_pvp_theme"	,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMPvpWin		        .ToString()	,    	"Sound/BGM/bgm_pvp_win"	    ,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMQuestSel		    .ToString()	,    	"Sound/BGM/bgm_quest_sel"	,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMThemeShow		    .ToString()	,    	"Sound/BGM/bgm_theme_show"	,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	0,	    aeSoundFileName.eList.BGMTitleShow		    .ToString()	,    	"Sound/BGM/bgm_title_show"	,	0 	        ,       100.0f	,	true	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeBgEffIn			    .ToString(),	    "Sound/SE/se_bg_eff_in"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f	  ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeBgEffOut            .ToString(),	    "Sound/SE/se_bg_eff_out"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeBgEffWait		    .ToString(),	    "Sound/SE/se_bg_eff_wait"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeBtlLose				.ToString(),	    "Sound/SE/se_btl_lose"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeCancel			    .ToString()	,	"Sound/SE/se_cancel"	    ,       0	    ,       100.0f	,	false	,	1.0f        ,   1.0f      ,   0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeCntDown				.ToString(),	    "Sound/SE/se_cnt_down"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeCombo				.ToString()	,	"Sound/SE/se_combo"	        ,       0	    ,       100.0f	,	false	,	1.0f        ,   1.0f      ,   0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeCooked              .ToString()	,	"Sound/SE/se_cooked"	    ,       0	    ,       100.0f	,	false	,	1.0f        ,   1.0f      ,   0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffBake				.ToString(),	    "Sound/SE/se_eff_bake"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffBoil				.ToString(),	    "Sound/SE/se_eff_boil"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffClothing			.ToString(),	    "Sound/SE/se_eff_cutin"	    ,		0	 ,			50.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffCut				.ToString(),	    "Sound/SE/se_eff_cut"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffEx				.ToString(),	    "Sound/SE/se_eff_ex"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffGood				.ToString(),	    "Sound/SE/se_eff_good"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffLiquid			.ToString(),	    "Sound/SE/se_eff_liquid"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffLoading			.ToString(),	    "Sound/SE/se_eff_loading"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffMiss				.ToString(),	    "Sound/SE/se_eff_miss"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffPowder			.ToString(),	    "Sound/SE/se_eff_powder"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffRap				.ToString(),	    "Sound/SE/se_eff_rap"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEffSlap				.ToString(),	    "Sound/SE/se_eff_slap"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeEnemSel				.ToString(),	    "Sound/SE/se_enem_sel"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeFirstScore			.ToString(),	    "Sound/SE/se_first_score"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeGain				.ToString(),	    "Sound/SE/se_gain"	        ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeGameover			.ToString(),	    "Sound/SE/se_gameover"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeGashEnd				.ToString(),	    "Sound/SE/se_gash_end"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeGashIn				.ToString(),	    "Sound/SE/se_gash_in"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeGashPremiumEnd		.ToString(),	    "Sound/SE/se_gash_premium_end",		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeItemGet				.ToString(),	    "Sound/SE/se_item_get"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeItemOp				.ToString(),	    "Sound/SE/se_item_op"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeLlmitBreak			.ToString(),	    "Sound/SE/se_lmit_break"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeLvUp				.ToString(),	    "Sound/SE/se_lv_up"	        ,		0	    ,       100.0f	,	false	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeMkrConttact			.ToString(),	    "Sound/SE/se_mkr_conttact"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeNewItemGet			.ToString(),	    "Sound/SE/se_new_item_get"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeOk					.ToString(),	    "Sound/SE/se_ok"	        ,		0	    ,       100.0f	,	false	,	1.0f        ,   1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SePceAppear			.ToString(),	    "Sound/SE/se_pce_appear"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SePceComp				.ToString(),	    "Sound/SE/se_pce_comp"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SePceGet				.ToString(),	    "Sound/SE/se_pce_get"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SePceLose				.ToString(),	    "Sound/SE/se_pce_lose"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SePntUp				.ToString(),	    "Sound/SE/se_pnt_up"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SePwinShow			.ToString(),	    "Sound/SE/se_pwin_show"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SePwinVanish			.ToString(),	    "Sound/SE/se_pwin_vanish"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeRankGet				.ToString(),	    "Sound/SE/se_rank_get"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeRecovery			.ToString(),	    "Sound/SE/se_recovery"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeScreenChg			.ToString(),	    "Sound/SE/se_screen_chg"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeSelLong				.ToString(),	    "Sound/SE/se_sel_long"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeSelShort			.ToString(),	    "Sound/SE/se_sel_short"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeSet					.ToString(),	    "Sound/SE/se_set"	        ,		0	    ,       100.0f	,	false	,	1.0f        ,   1.0f      ,     0.0f   , 0.0f    , 0.0f  ),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeSkillAct			.ToString(),	    "Sound/SE/se_skill_act"	    ,		0	    ,		100.0f	,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    , 0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeSkillEnemAct		.ToString(),	    "Sound/SE/se_skill_enem_act",		0	    ,		100.0f	,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    , 0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeSkillEnemOn			.ToString(),	    "Sound/SE/se_skill_enem_on"	,		0	    ,		100.0f	,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    , 0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeSkillMainOn			.ToString(),	    "Sound/SE/se_skill_main_on"	,		0	    ,		100.0f	,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    , 0.0f	),
	        new aeSoundFileData	(	1,	    aeSoundFileName.eList.SeSkillSupportOn		.ToString(),	    "Sound/SE/se_skill_support_on",		0	    ,		100.0f	,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    , 0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeSwitchCng			.ToString(),	    "Sound/SE/se_switch_cng"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeTnsDown				.ToString(),	    "Sound/SE/se_tns_down"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeTnsUp				.ToString(),	    "Sound/SE/se_tns_up"	    ,		0	 ,		40.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeUnionAddEnd			.ToString(),	    "Sound/SE/se_union_add_end"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeUnionAddIn			.ToString(),	    "Sound/SE/se_union_add_in"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeUnionStepEnd		.ToString(),	    "Sound/SE/se_union_step_end",		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeUnionStepIn			.ToString(),	    "Sound/SE/se_union_step_in"	,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeUnionStepWait		.ToString(),	    "Sound/SE/se_union_step_wait",		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeVsCut				.ToString(),	    "Sound/SE/se_vs_cut"	    ,		0	 ,		 20.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeVsEnd				.ToString(),	    "Sound/SE/se_vs_end"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeVsImpact			.ToString(),	    "Sound/SE/se_vs_impact"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeVsLose				.ToString(),	    "Sound/SE/se_vs_lose"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),
	        new aeSoundFileData	(	1,  	aeSoundFileName.eList.SeVsWin				.ToString(),	    "Sound/SE/se_vs_win"	    ,		0	 ,		100.0f  ,	false	,	1.0f        ,	1.0f      ,	  0.0f	 , 0.0f    ,0.0f	),      
	        new aeSoundFileData	(	2,	    aeSoundFileName.eList.VoiceTitleCall		.ToString(),	    "Sound/Voice/01"            ,			0	    ,		100.0f	,	false	,	1.0f        ,	1.0f      ,	 0.0f	, 0.0f	  , 0.0f	),
	        new aeSoundFileData	(	2,	    aeSoundFileName.eList.VoiceTutorialFreePlay .ToString(),	    "Sound/Voice/03"	        ,		0	    ,		100.0f	,	false	,	1.0f        ,	1.0f      ,	 0.0f	, 0.0f	  , 0.0f	),
        };
        /// <summary>
        /// Returns the first row whose file name equals file_name. The comparison uses string ==,
        /// which is ordinal and case-sensitive, so "seok" does not find the SeOk row. The key is
        /// the enum member text and the path is written separately, so the two need not match: the
        /// SeEffClothing key loads "Sound/SE/se_eff_cutin". The result is the object held in the
        /// static array, not a copy, and since aeSoundFileData has only getters, callers cannot
        /// change the table through it.
        /// </summary>
        public static aeSoundFileData GetFileData(string file_name)
        {
            // A linear scan over the whole table, so the cost grows with the number of rows. A
            // name near the end, such as VoiceTutorialFreePlay, is compared against every earlier
            // row first.
            for (int i = 0; i < m_files.Length; ++i)
            {
                // If two rows ever carried the same name, the earlier one would always be returned
                // and the later one never. A null file_name matches no row, because every stored
                // name comes from enum ToString and is non-null, so it falls through to the
                // warning.
                if (m_files[i].GetFileName() == file_name)
                {
                    return m_files[i];
                }
            }
            // Reached only when no row matched, including for an empty string or a name in
            // different letter case. string.Format puts the searched name into the message, so the
            // warning shows which lookup failed.
            aeDebug.Warning(string.Format("Not found file：{0}", file_name));
            // A miss is signalled only by this null and the warning, not by an exception, so
            // callers must check the result before calling any getter on it.
            return null;
        }
    }
}
