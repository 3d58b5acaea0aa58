/*
 * Drives the user part of the battle result screen. SetObject loads level, exp and coin from the
 * battle result data, applies PvP-specific visuals, builds one copy of the ITEM template per
 * acquired item, and sets the state to Exp. Update then runs a state machine that animates the exp
 * gain (spawning a rank-up effect for each level gained), counts the coin label up, and opens
 * items one by one. It ends in End, or in Skip when there are no items or they were skipped. Skip
 * advances one phase per call, and IsAnimationEnd/IsAnimationSkip report where it stopped.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// リザルトシーンのユーザーパート表示をコントロール.
/// </summary>
public class AppBattleResultUserCtrlComponent : aeMonoBehaviourBase 
{
	// 定数 =========================================
	
	/** 経験値アニメーションの基準値. */
	private const float DEFAULT_EXP = 150f;

	/** ランクアップオブジェクトパス. */
	public const string RANK_UP_PREFAB_PATH = "Prefabs/Battle/Result/RankUP";

	/** 初期表示ライン. */
	public const int VIEW_LINE_INDEX = 2;


	/** ランク名. */
	[SerializeField]
	private aeNGUILabelExtend RANK_TITLE = null;

	/** ランク数. */
	[SerializeField]
	private aeNGUILabelExtend RANK_VALUE = null;

	/** 次のランクまで残りExp名. */
	[SerializeField]
	private aeNGUILabelExtend NEXT_EXP_TITLE = null;

	/** 次のランクまで残りExp値. */
	[SerializeField]
	private aeNGUILabelExtend NEXT_EXP_VALUE = null;

	/** 次のランクまで残りExpのスプライト. */
	[SerializeField]
	private aeNGUISpriteExtend NEXT_EXP_SPRITE = null;

	/** 所持コイン名. */
	[SerializeField]
	private aeNGUILabelExtend GOLD_TITLE = null;

	/** 所持コイン値. */
	[SerializeField]
	private aeNGUILabelExtend GOLD_VALUE = null;

	/** 所持アイテムオブジェクト. */
	[SerializeField]
	private GameObject ITEM = null;

	/** 所持アイテム表示域. */
	[SerializeField]
	private GameObject ITEM_PARENT = null;

	/** スクロールバー. */
	[SerializeField]
	private UIProgressBar SCROLL_BAR = null;

	/** ランクアップ位置. */
	[SerializeField]
	private Transform RANK_UP = null;

	/** 背景拡大. */
	[SerializeField]
	private GameObject BG = null;

	/** 挿絵位置. */
	[SerializeField]
	private GameObject ITEM_MARK = null;

	/** ユーザーデータ. */
	private AppUserData m_user_data = null;

	/** タイマー. */
	private float m_timer = 0f;

	/** ランクアニメーション表示時間. */
	private float m_rank_animation_time = 0f;

	/** コインアニメーション表示時間. */
	private float m_coin_animation_time = 0f;

	/** 経験値. */
	private int m_exp = 0;

	/** 加えた経験値. */
	private int m_add_exp = 0;

	/** 加えたコイン. */
	private int m_add_coin = 0;

	/** 加えたアイテム表示以降のindex. */
	private int m_play_item_index = 0;
	
	/** 呼び出し状態. */
	private eState m_state;	


	/** アイテムのオブジェクト配列. */
	private GameObject[] m_item_object = null;

	/** PackManifest用クラスの配列. */
	private AppBattleResultItemListInterface m_itemlist_interface = null;
	
	/** 今表示されているライン. */
	private int m_now_view_line = 1;

	/** ランクアップ用オブジェクトのリスト. */
	private List<GameObject> m_rank_up_obj = null;


	//! デストラクタ.
	public override void OnDestroy()
	{
		base.OnDestroy();

		// アイテムの生成オブジェクトを破棄.
		if(m_item_object != null)
		{
			for(int i = 0; i < m_item_object.Length; i++)
			{
				aeGameObject.Delete(m_item_object[i]);
				m_item_object[i] = null;
			}
			m_item_object = null;
		}

		// アイテムの元オブジェクトの破棄(子供のみ破棄)
		List<GameObject> child_list = aeGameObject.GetAllChildObjects(ITEM);
		// Only ITEM's children are deleted; the ITEM template object itself stays, as it is the
		// source the per-item copies were made from.
		if(child_list != null)
		{
			for(int i = 0; i < child_list.Count; i++)
			{
				aeGameObject.Delete(child_list[i]);
			}
			child_list.Clear();
			child_list = null;
		}

		if(m_rank_up_obj != null)
		{
			// Walks backwards so RemoveAt does not shift entries that are still to be visited.
			for(int i = m_rank_up_obj.Count - 1; i >= 0; i--)
			{
				aeGameObject.Delete(m_rank_up_obj[i]);
				m_rank_up_obj.RemoveAt(i);
			}
			m_rank_up_obj = null;
		}

		if(m_user_data != null)
		{
			// Releases the user data created in SetObject; it is rebuilt only by another SetObject
			// call.
			AppDataUtil.DisposeData(m_user_data);
			m_user_data = null;
		}
	}
	
	// =====================================
	// 公開関数群.

	/**
	 *  ユーザー情報の表示物を設定.
	 */
	public void SetObject()
	{
		// ユーザー情報を元に設定.
		m_user_data = new AppUserData();
		// The resume data's level, exp and coin give the starting point; ReflectFromMasterData
		// follows, as it does after every level change in AddExp.
		m_user_data.SetLevel(AppBattleData.GetBattleResultResumeData().player_data.level);
		m_user_data.SetExp(AppBattleData.GetBattleResultResumeData().player_data.exp);
		m_user_data.SetGold(AppBattleData.GetBattleResultResumeData().player_data.coin);
		
		// プレイヤーランクを設定.
		m_user_data.ReflectFromMasterData();
		aeGameObject.SetActive(GOLD_TITLE.gameObject,true);
		aeGameObject.SetActive(GOLD_VALUE.gameObject,true);

		// PvP swaps the background to a PvP atlas sprite, hides ITEM_MARK, turns the titles white,
		// gives the coin value an outline, and moves the coin group's parent.
		if(AppBattleData.IsPVP())
		{
			aeGameObject.SetActive(ITEM_MARK,false);
			aeGameObject.GetComponent<aeNGUISpriteExtend>(BG).atlas = aeResource.Load<UIAtlas>("NGUI/UI/PvP/PvP");
			aeGameObject.GetComponent<aeNGUISpriteExtend>(BG).spriteName = "ufr_orde";
			aeGameObject.GetComponent<aeNGUISpriteExtend>(BG).height = 400;
			aeGameObject.SetLocalPosition(BG, new Vector3(0,-40,0));

			RANK_TITLE.color = Color.white;
			NEXT_EXP_TITLE.color = Color.white;
			GOLD_TITLE.color = Color.white;
			GOLD_VALUE.color = new Color(1,0.8235294f,0,1);
			GOLD_VALUE.effectColor = Color.black;
			GOLD_VALUE.effectStyle = UILabel.Effect.Outline;

			aeGameObject.SetLocalPosition(aeGameObject.GetParentObject(GOLD_TITLE.gameObject), new Vector3(-580,-120,0));
		}

		// コインを表示する.
		SetCoin();

		// 初期表示.
		SetUserParam();

		// 持ち物表示.
		SetItemObject();

		// ステータス設定.
		m_state = eState.Exp;
	}
	
	/**
	 *  コイン情報を設定.
	 */
	private void SetCoin()
	{
		// PvP takes the coin amount from the PvP detail data, other battles from the acquired-coin
		// total; the label starts at 0 and the Coin phase counts up to m_add_coin.
		if (AppBattleData.IsPVP()) {
			m_add_coin = AppBattleObject.GetResultComponent().GetPvPDetailData().coin;
		}
		else 
		{
			m_add_coin = AppBattleData.GetResultAcquiredCoin();
		}
		// 表示.
		GOLD_VALUE.text = "0";
		GOLD_VALUE.SetDimensions();
	}
	
	/**
	 *  ユーザーの各値を初期化.
	 */
	private void SetUserParam()
	{
		// すでに加えたexpを初期化.
		m_add_exp = 0;

		// The exp to animate comes from the PvP detail data or the resume add_exp. The animation
		// time is that amount divided by DEFAULT_EXP, so 300 exp takes 2 s, and 0 exp ends the
		// phase on the first Update without dividing by the zero time.
		if (AppBattleData.IsPVP()) {
			m_exp = AppBattleObject.GetResultComponent().GetPvPDetailData().player_exp;
		}
		else 
		{
			m_exp = AppBattleData.GetBattleResultResumeData().player_data.add_exp;
		}


		// ランクアニメーション表示時間を算出.
		m_rank_animation_time = m_exp/DEFAULT_EXP;
		
		// コインのアニメーション表示時間を設定.
		m_coin_animation_time = 1.5f;

		// ユーザーの各UI表示を初期化.
		UpdateUserParam();
	}
	
	/**
	 *  ユーザーの各UI表示を初期化.
	 */
	private void UpdateUserParam()
	{
		// 現在のランクを設定.
		RANK_VALUE.text = m_user_data.GetLevel().ToString();
		
		// プレイヤーランクを設定.
		if(m_user_data.GetLevel() >= m_user_data.GetLevelMax())
		{
			// At or above the max level the gauge is shown empty and the remaining exp as 0, and
			// AddExp adds nothing more.
			AppModuleSpriteHelper.SetGauge(NEXT_EXP_SPRITE, 0, 0, 832f);
			
			NEXT_EXP_VALUE.text = "0";
		}
		else
		{
			// 現在のランクまで必要な経験値を1として、現在の経験値/必要な経験値の値をgauge表示.
			AppModuleSpriteHelper.SetGauge(
				NEXT_EXP_SPRITE, 
				m_user_data.GetExp(),
				m_user_data.GetUserselfExpNext(),
				832f);

			// fillAmount is set to the plain ratio after SetGauge; e.g. 30 exp of 120 needed gives
			// 0.25, and the remaining value shown is 90.
			NEXT_EXP_SPRITE.fillAmount = ((float)m_user_data.GetExp()/(float)m_user_data.GetUserselfExpNext());

			
			// 次のランクに必要な残りの経験値を設定.
			NEXT_EXP_VALUE.text = (m_user_data.GetUserselfExpNext() - m_user_data.GetExp()).ToString();
		}
	}
	
	/**
	 *  経験値を加える.
	 */
	private void AddExp(int add_exp, bool skip)
	{
		// Each pass either fills the current level or spends the rest. E.g. at 80/100 with 50 to
		// add, the first pass adds 20 and ranks up to exp 0, then the second pass adds the
		// remaining 30 if the next level needs more. Several rank-ups in one call each spawn their
		// own effect.
		while (add_exp > 0)
		{
			if (m_user_data.GetLevel() >= m_user_data.GetLevelMax())
			{
				// Reaching the max level marks all of m_exp as added, so Update's Exp phase counts
				// as finished even though exp is left over.
				m_add_exp = m_exp;
				break;
			}

			// ランクアップするかどうか.
			bool rank_up = (m_user_data.GetUserselfExpNext() - (m_user_data.GetExp() + add_exp) <= 0);
			
			// ランクアップするならランクアップするに必要な経験値文だけ、しないなら最大値.
			int add = (rank_up)? m_user_data.GetUserselfExpNext() - m_user_data.GetExp() : add_exp;
			
			// 経験値を加算.
			m_user_data.SetExp(m_user_data.GetExp() + add);
			
			// ランクアップなら.
			if (rank_up)
			{
				// ランクを増やす.
				m_user_data.SetLevel(m_user_data.GetLevel() + 1);
				
				// 経験値を初期化.
				m_user_data.SetExp(0);
				
				// プレイヤーランクを設定.
				m_user_data.ReflectFromMasterData();

				// アニメーションの実行.
				PlayRankUp();
			}
			
			// 残りの経験値を初期化.
			add_exp -= add;
		}
		
		// ランクアニメーションのSEを鳴らす.
		if(!skip)
		{
			// The point-up SE plays on every non-skipped call, including Update frames where the
			// computed add is 0.
			aeSoundManager.GetSE().Play(aeSoundFileName.eList.SePntUp);
		}
		
		// 更新.
		UpdateUserParam();
	}

	/**
	 *  持っているアイテムのチェックを実施.
	 */
	private void SetItemObject()
	{
		// Get情報が無ければ生成.
		if(m_itemlist_interface == null)
		{
			m_itemlist_interface = new AppBattleResultItemListInterface();
		}
		
		// 獲得アイテム情報を取得.
		List<stBattleResultData.stItem> item_stock = AppBattleData.GetBattleResultResumeData().item_data;

		aeList<stBattleResultData.stItem> item_data = new aeList<stBattleResultData.stItem>(32);

		bool is_tutorial = AppBattleData.IsTutorial();

		if (item_stock != null) {
			for(int i = 0; i < item_stock.Count; i++)
			{
				// In the tutorial only Piece items are kept; the rest are neither copied nor
				// shown.
				if(is_tutorial){
					stBattleResultData.stItem tmp_item_data = item_stock[i];
					if(tmp_item_data.type != stWaveDropItem.eItemType.Piece){
						// チュートリアルではPiece以外はリストから削る.(画面に表示しない)
						continue;
					}
				}
				item_data.Add(item_stock[i]);
			}
		}

		// One slot per kept item. With none, the array is empty and the Coin phase moves straight
		// to Skip.
		m_item_object = new GameObject[(item_data == null)? 0 : item_data.GetCount()];


		aeList<GameObject> tmp_item_list = new aeList<GameObject>(32);

		if(m_item_object.Length > 0)
		{
			for(int i = 0; i < m_item_object.Length; i++)
			{
				// Each copy of the ITEM template becomes one table cell. The copies are registered
				// with the item list interface, and the table is then initialised with that
				// interface.
				m_item_object[i] = aeGameObject.Copy<GameObject>(ITEM);
				tmp_item_list.Add(m_item_object[i]);
			}

			m_itemlist_interface.SetItemsInfo(tmp_item_list);

			aeUITableViewComponent.stSetting param = new aeUITableViewComponent.stSetting();
			param.target = m_itemlist_interface;
			param.on_tween_end = null;

			aeUITableViewComponent table = aeGameObject.GetComponent<aeUITableViewComponent>(ITEM_PARENT);
			if(table != null)
			{
				
				for(int i=0;i<m_item_object.Length;++i)
				{
					// With AppointSize cells, every child of a copy is resized to the table's
					// RECT_SIZE, which needs an aeNGUISpriteExtend on each child.
					if(table.ITEM_RECT_TYPE==aeUITableViewComponent.eItemRectType.AppointSize)
					{
						GameObject [] child = aeGameObject.GetChildObejcts(m_item_object[i]);
						foreach(GameObject obj in child)
						{
							aeGameObject.GetComponent<aeNGUISpriteExtend>(obj).SetDimensions((int)table.RECT_SIZE.x,(int)table.RECT_SIZE.y);
						}
					}
					// Copies follow item_data's order, which is also the order the Item phase
					// plays them in.
					aeGameObject.GetComponent<AppBattleResultItemOpenComponent>(m_item_object[i]).SetItemImage(item_data[i],item_data[i].is_new);
				}

				// 設定登録.
				table.Initialize(param, true);
				// The scroll bar stays detached until the Item phase reaches a line beyond
				// VIEW_LINE_INDEX.
				table.verticalScrollBar = null;
			}
		}
	}
	
	/**
	 *  更新処理.
	 */
	private void Update()
	{
		// Phases run Exp, Coin, then Item or Skip; Item ends in End. SetObject has to run first,
		// because the Coin phase reads m_item_object, which only SetItemObject creates.
		switch(m_state)
		{
			// 経験値
		case eState.Exp:

			// The Exp phase finishes only once no rank-up effect is still playing, so the last
			// rank-up animation completes before the coin count starts.
			if (m_add_exp >= m_exp) 
			{
				if( m_rank_up_obj == null || m_rank_up_obj.Count <= 0)
				{
					NextPlay();
				}
			}
			else
			{
				// 更新.
				m_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.Result, true);

				// Adds only the difference between the interpolated total and what was already
				// added. E.g. m_exp 300 over 2 s gives 75 at 0.5 s, minus the amount added
				// earlier. Mathf.Lerp clamps t to 1, so the total never passes m_exp.
				int add = Mathf.FloorToInt(Mathf.Lerp(0f, (float)m_exp, m_timer/m_rank_animation_time)) - m_add_exp;			

		
				// 加算する値を計算して、足し合わせる.
				AddExp(add, false);
				m_add_exp += add;
			}				
			break;
			
			// コイン.
		case eState.Coin:
			
			// 更新.
			m_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.Result, true);
			
			// 出力.
			GOLD_VALUE.text = string.Format("{0:#,0}", Mathf.FloorToInt(Mathf.Lerp(0f, (float)m_add_coin, m_timer/m_coin_animation_time)));
			// Counts from 0 to m_add_coin over m_coin_animation_time, with thousands separators,
			// e.g. 12345 shows as "12,345"; the gain SE repeats every frame while coin is
			// positive.
			GOLD_VALUE.SetDimensions();
			
			// コインを獲得しているなら.
			if(m_add_coin > 0)
			{
				// 資金推移をしている音を出す.
				aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeGain);
			}

			// Ends after 1.5 s, or on the first frame when no coin was gained.
			if(m_timer >= m_coin_animation_time || m_add_coin <= 0)
			{
				NextPlay();
			}		
			break;
		// アイテム.
		case eState.Item:
			// インデックスの値がオーバーしていたら終了.
			if(m_play_item_index >= m_item_object.Length) 
			{
				// Returning here also skips ChkPlayEndRankUp for this frame.
				return;
			}

			// Each item starts only after the previous one's animation ends; the last one ending
			// switches to End.
			if(m_item_object[m_play_item_index].GetComponent<AppBattleResultItemOpenComponent>().IsAnimationEnd())
			{
				m_play_item_index++;
				if(m_play_item_index < m_item_object.Length)
				{
					m_item_object[m_play_item_index].GetComponent<AppBattleResultItemOpenComponent>().Play();

					// 獲得アイテムが次の行に進んだ場合.
					if(m_play_item_index / aeGameObject.GetComponent<aeUITableViewComponent>(ITEM_PARENT).COLUMN_COUNT > m_now_view_line-1)
					{
						// m_now_view_line counts the lines reached, starting at 1. E.g. with 5
						// columns, index 5 makes it 2, and index 10 makes it 3, which exceeds
						// VIEW_LINE_INDEX, so the scroll bar is attached and the table scrolls to
						// that item.
						m_now_view_line++;
						if(m_now_view_line > VIEW_LINE_INDEX)
						{
							// スクロールバー設定.
							aeGameObject.GetComponent<aeUITableViewComponent>(ITEM_PARENT).verticalScrollBar = SCROLL_BAR;
							aeGameObject.GetComponent<aeUITableViewComponent>(ITEM_PARENT).MoveToIndex(m_play_item_index);
						}
					}
				}else{
					// END
					m_state = eState.End;
				}
			}

			break;
		}

		// Finished rank-up effects are removed every frame in every phase, which lets the Exp
		// phase's empty-list check pass.
		ChkPlayEndRankUp();
	}

	/**
	 *  アニメーションが終了したか.
	 */
	public bool IsAnimationEnd()
	{
		// End is reached only after every item has played normally; having no items or skipping
		// them ends in Skip, which IsAnimationSkip reports.
		return (m_state == eState.End);
	}
	public bool IsAnimationSkip()
	{
		return (m_state == eState.Skip);
	}

	/**
	 *  次の項目をめくる.
	 */
	private void NextPlay()
	{
		// Only Exp and Coin advance here; Item moves to End in Update, and Skip sets the final
		// Skip state itself.
		switch(m_state)
		{
		case eState.Exp:	// 経験値.
			m_state = eState.Coin;
			aeGameObject.SetActive(GOLD_TITLE.gameObject,true);
			aeGameObject.SetActive(GOLD_VALUE.gameObject,true);
			// The timer is shared between phases, so it restarts here for the coin count.
			m_timer = 0;
			break;
			
		case eState.Coin:	// コイン.

			// アイテムがあれば表示を開始.
			if (m_item_object.Length > 0)
			{
				m_state = eState.Item;
				
				// オブジェクトの表示状態をONにする.
				for (int i = 0; i < m_item_object.Length; ++i)
				{
					aeGameObject.SetActive(m_item_object[i], true);
				}
				
				m_play_item_index = 0;
				// Only the first item starts now; Update starts each following one.
				m_item_object[m_play_item_index].GetComponent<AppBattleResultItemOpenComponent>().Play();
			}
			else
			{
				m_state = eState.Skip;
			}

			break;
		}
	}


	/**
	 *  スキップ処理.
	 */
	public void Skip()
	{
		// Pending rank-up effects are skipped and deleted first, even when the phases are already
		// over.
		PlaySkipRankUp();

		// すでに終了してるなら何もしない.
		if(IsAnimationEnd())
		{
			return;
		}
		
		if(m_state == eState.Exp)
		{
			// Adds the rest of the exp at once with skip set, so no point-up SE plays; this call
			// then only advances to Coin.
			int add = m_exp - m_add_exp;
			if(add > 0)
			{
				// 取得経験値を被せる.
				AddExp(add, true);
			}
			m_add_exp += add;
			NextPlay();


		}
		else if(m_state == eState.Coin)
		{
			// 取得コインを被せる.
			GOLD_VALUE.text = string.Format("{0:#,0}", m_add_coin);
			// Shows the final coin amount and leaves Coin, so Update does not finish the count-up.
			GOLD_VALUE.SetDimensions();
			NextPlay();
		}
		else if(m_state == eState.Item)
		{
			// 項目がリザルトのギミック表示の最中なら処理.
			if(m_item_object[m_play_item_index].GetComponent<AppBattleResultItemOpenComponent>().IsGimmickPlayEnd())
			{
				// 表示列数を取得.
				int column_count = aeGameObject.GetComponent<aeUITableViewComponent>(ITEM_PARENT).COLUMN_COUNT;
				
				// まだ終了していないなら.
				if(!m_item_object[m_play_item_index].GetComponent<AppBattleResultItemOpenComponent>().IsAnimationEnd())
				{
					// Reached only after the current item's gimmick is over. An item still
					// animating is cut short here, then the following items are handled in order.
					m_item_object[m_play_item_index].GetComponent<AppBattleResultItemOpenComponent>().Skip();
				}
				
				// 次へ.
				m_play_item_index++;
				
				// 一通り調べる.
				while(m_play_item_index < m_item_object.Length)
				{
					// 現在の行数を設定.
					m_now_view_line = (m_play_item_index / column_count) + 1;

					// オブジェクトの表示状態をONにする.
					aeGameObject.SetActive(m_item_object[m_play_item_index], true);
					m_item_object[m_play_item_index].GetComponent<AppBattleResultItemOpenComponent>().Play();

					// スクロール処理(テーブルビュー設定なし、もしくは二行目からスクロール対象).
					if(m_item_object[m_play_item_index].GetComponent<AppBattleResultItemOpenComponent>().IsNew())
					{
						// A new item stops the skip with its animation running and the state still
						// Item, so it plays normally and a further Skip call continues from it.
						if(m_now_view_line > VIEW_LINE_INDEX)
						{
							// スクロールバー設定.
							aeGameObject.GetComponent<aeUITableViewComponent>(ITEM_PARENT).verticalScrollBar = SCROLL_BAR;
							aeGameObject.GetComponent<aeUITableViewComponent>(ITEM_PARENT).MoveToIndex(m_play_item_index);
						}
						return;
					}
					else
					{
						// Items that are not new are started and skipped at once, then the loop
						// moves on.
						m_item_object[m_play_item_index].GetComponent<AppBattleResultItemOpenComponent>().Skip();
						
						// 次へ.
						m_play_item_index++;
					}
				}

				// スクロール処理(テーブルビュー設定なし、もしくは二行目からスクロール対象).
				if(m_now_view_line > VIEW_LINE_INDEX)
				{
					// スクロールバー設定.
					aeGameObject.GetComponent<aeUITableViewComponent>(ITEM_PARENT).verticalScrollBar = SCROLL_BAR;
					// After the loop, m_play_item_index equals the item count; the table scrolls
					// there when the last line is past VIEW_LINE_INDEX.
					aeGameObject.GetComponent<aeUITableViewComponent>(ITEM_PARENT).MoveToIndex(m_play_item_index);
				}
				
				// やり終えたので、終了.
				m_state = eState.Skip;
			}
		}
	}

	private void PlayRankUp()
	{
		// Called once per level gained in AddExp. Each call copies the RankUP prefab from the
		// battle resources under this object at RANK_UP's local position, plays it with the
		// level-up SE, and tracks it for removal. Nothing is spawned when the prefab or its copy
		// is missing.
		if(m_rank_up_obj == null)
		{
			m_rank_up_obj = new List<GameObject>();
		}
		
		GameObject prefab = AppBattleObject.GetBattleResource().GetResource<GameObject>(RANK_UP_PREFAB_PATH);

		if(prefab != null)
		{
			GameObject copy_prefab = aeGameObject.Copy<GameObject>(prefab);

			if(copy_prefab != null)
			{
				aeGameObject.AddChild(GetGameObject(), copy_prefab);
				aeGameObject.SetLocalScale(copy_prefab, Vector3.one);
				aeGameObject.SetLocalPosition(copy_prefab, RANK_UP.localPosition);

				aeGameObject.GetComponent<AppBattleResultUserRankUpComponent>(copy_prefab).Play();

				aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeLvUp);

				m_rank_up_obj.Add(copy_prefab);
 			}
		}
	}

	private void ChkPlayEndRankUp()
	{
		if(m_rank_up_obj != null)
		{
			// Only effects whose play has ended are hidden and deleted; the others stay tracked.
			for(int i = m_rank_up_obj.Count-1; i >= 0 ; i--)
			{
				if(aeGameObject.GetComponent<AppBattleResultUserRankUpComponent>(m_rank_up_obj[i]).IsPlayEnd())
				{
					aeGameObject.SetActive(m_rank_up_obj[i], false);
					aeGameObject.Delete(m_rank_up_obj[i]);
					m_rank_up_obj.RemoveAt(i);
				}
			}
		}
	}

	public void PlaySkipRankUp()
	{
		if(m_rank_up_obj != null)
		{
			for(int i = m_rank_up_obj.Count-1; i >= 0 ; i--)
			{
				// Unlike ChkPlayEndRankUp, every effect is removed here, and unfinished ones get
				// PlaySkip first.
				if(!aeGameObject.GetComponent<AppBattleResultUserRankUpComponent>(m_rank_up_obj[i]).IsPlayEnd())
				{
					aeGameObject.GetComponent<AppBattleResultUserRankUpComponent>(m_rank_up_obj[i]).PlaySkip();
				}
				aeGameObject.SetActive(m_rank_up_obj[i], false);
				aeGameObject.Delete(m_rank_up_obj[i]);
				m_rank_up_obj.RemoveAt(i);
			}
		}
	}
	
	
	// 列挙型 ////////////////////////////////////////////////

	/** 呼び出し状態. */
	private enum eState
	{
		/// <summary>
		/// Exp is the enum's default value, so m_state starts in Exp even before SetObject assigns
		/// it.
		/// </summary>
		Exp,	// 経験値.
		Coin,	// コイン.
		Item,	// アイテム.
		End,	// 終了.
		Skip,	// スキップ.
	}
}
