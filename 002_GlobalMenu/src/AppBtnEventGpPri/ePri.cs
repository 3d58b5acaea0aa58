/*
 * Assigns ePri values in three runs: 0 to 9, 100 to 103, and 110 upward. Only GlobalMenu and
 * SortMenu have explicit values. Every other member is its predecessor plus one, so inserting or
 * reordering a member renumbers everything after it in that run. The enum is internal, so code
 * outside its assembly can't name it.
 */
using UnityEngine;

namespace AppBtnEventGpPri
{
    internal enum ePri
    {
        /// <summary>
        /// First member, implicitly 0; the run ends with BattleSupport at 9.
        /// </summary>
        MessageBox                  ,
        MessageBoxOverDiamond       ,
        MessageBoxOverGold          ,
        MessageBoxOverFriendPoint   ,
        MessageBoxOverExp           ,
        MessageBoxVerticalButtonWindow,
        BattleMenuButton,
        BattleMenuList,
        BattleMenuSetting,
        BattleSupport,
        /// <summary>
        /// Explicit 100 leaves 10 to 99 unassigned; GlobalMenuPopup through GlobalMenuSubPopup
        /// follow as 101 to 103.
        /// </summary>
        GlobalMenu=100,
        GlobalMenuPopup,
        GlobalMenuPlayerInfo,
        GlobalMenuSubPopup,
        /// <summary>
        /// Counting restarts at 110, so QuestSelChapterTab is 111 and QuestDeparture is 115. C#
        /// allows duplicate enum values, so members added to the 100 run past 109 would silently
        /// share numbers with this run.
        /// </summary>
        SortMenu=110,
        QuestSelChapterTab,
        QuestSelChapter,
        QuestSelSection,
        QuestSelSupport,
        QuestDeparture,
        QuestBanner,
        AbilityDetailBase,
        AbilityDetailAbility,
        AbilityDetailRecipes,
        ShopBaseMost,
        ShopBase,
        BuyMenuMost,
        BuyMenu,
        BuyPopup,
        HelperMostSel,
        HelperSel,
        QuestFinalConfirm,
        CharacterListDetail,
        AbilityListDetail,
        AbilitySelect,
        AbilitySell,
        AbilityProfileDetail,
        CharacterSell,
        CharacterDetail,
        CharacterDetailTab,
        CharacterDetailAbiTab,
        SellMenu,
        SellMenuTab,
        DeckEditBase,
        DeckEditSuggestionWindow,
        DeckEditUnit,
        DeckEditCharacterList,
        CharacterUpgradeBase,
        CharacterUpgradeMenu,
        CharacterUpgradeMenuMost,
        CharacterDetailAbilitySet,
        LimitBreakBase,
        LimitBreakTab,
        LimitBreakMenu,
        LimitBreakMenuMost,
        PieceMenu,
        PieceMenuStory,
        PieceMenuEvent,
        PieceMenuTab,
        PieceWindow,
        ChangeToAbilityBase,
        ChangeToAbilityMenu,
        ChangeToAbilityMenuMost,
        MessageListTab,
        MessageList,
        MessageDetail,
        FriendMenu,
        FriendList,
        FriendApprove,
        FriendSearch,
        FriendSearchResult,
        TitleChange,
        FriendPopUp,
        EtcList,
        EtcOption,
        EtcProfile,
        EtcReward,
        EtcPictureBook,
        EtcHelp,
        EtcUserPolicy,
        EtcChangeModel,
        EtcSupportModel,
        EtcContactUs,
        EtcPlayerName,
        EtcRankName,
        EtcBookList,
        EtcBookDetail,
        GashaBase,
        GashaTab,
        GashaResult,
        WebView,
        MyPage,
        MyPageBanner,
        MyPageDeck,
        Title,
        PageTutorial,
        VerticalScrollTutorial,
        TutorialSelectLeader,
        TutorialSelectLeaderConfirm,
        TutorialSelSupport,
        TutorialUserPolicy,
        TutorialGasha,
        Maintenance,
        Caution,
        TextArea,
        PvpHome,
        PvpRanking,
        PvpRankingTab,
        PvpPieceList,
        PvpBattlePieceSel,
        PvpEnemySel,
        PvpDeparture,
        PvpCharacterList,
        /// <summary>
        /// Last member; counting one per line from SortMenu at 110 gives it 209.
        /// </summary>
        PvpHomeRobbedPieceList,
    };
}
