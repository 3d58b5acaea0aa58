/*
 * Plain value structs describe a deck being edited: a deck holds an array of units, and each unit
 * holds its detail (leader flag, unit state, icon objects) plus load handles for its own asset and
 * its ability assets. Set copies fields, so arrays are shared rather than copied. Clear walks the
 * nested arrays, clears each element in place and then drops the array.
 */
using UnityEngine;

namespace AppMenuDeckEdit {
	/// <summary>
	/// アセットファイルの読み込み情報.
	/// </summary>
	public struct sAssetsLoadInfo {
		/// <summary>
		/// ロードハンドル.
		/// </summary>
		public long handle;

		public void Set(sAssetsLoadInfo info) {
			this.handle = info.handle;
		}

		public void Clear() {
			// Clear uses long.MaxValue rather than the default 0, so a cleared handle differs from
			// one in a default-constructed struct.
			this.handle = long.MaxValue;
		}
	}
	
	/// <summary>
	/// ユニットの詳細情報.
	/// </summary>
	public struct sUnitDetailInfo {
		//リーダーかどうか.
		public bool isLeader;
		//ユニット情報.
		public AppStateInfo.stUnitInfo unitInfo;
		//アイコン.
		public GameObject iconObj;
		//能力のアイコン.
		public GameObject[] abilityIconObj;

		public void Set(sUnitDetailInfo info) {
			this.isLeader = info.isLeader;
			this.unitInfo = info.unitInfo;
			this.iconObj = info.iconObj;
			// The array is shared with info, so a later Clear on either struct nulls entries that
			// both of them see.
			this.abilityIconObj = info.abilityIconObj;
		}

		public void Clear() {
			this.unitInfo.Clear();
			this.iconObj = null;
			if(this.abilityIconObj != null) {
				for(int i = 0; i < this.abilityIconObj.Length; i++) {
					this.abilityIconObj[i] = null;
				}
				this.abilityIconObj = null;
			}
		}
	}

	/// <summary>
	/// ユニット情報.
	/// </summary>
	public struct sUnitInfo {
		//ユニットの詳細情報.
		public sUnitDetailInfo detail;
		//ロード情報：ユニット.
		public sAssetsLoadInfo assetsInfo;
		//ロード情報：能力.
		public sAssetsLoadInfo[] abilityAssetsInfo;

		public void Set(sUnitInfo info) {
			this.detail.Set(info.detail);
			this.assetsInfo.Set(info.assetsInfo);
			this.abilityAssetsInfo = info.abilityAssetsInfo;
		}

		public void Clear() {
			this.detail.Clear();
			this.assetsInfo.Clear();
			if(this.abilityAssetsInfo != null) {
				for(int i = 0; i < this.abilityAssetsInfo.Length; i++) {
					// Indexing the array yields the element itself, so Clear changes each stored
					// struct in place rather than a copy.
					this.abilityAssetsInfo[i].Clear();
				}
				this.abilityAssetsInfo = null;
			}
		}
	}

	/// <summary>
	/// デッキ情報.
	/// </summary>
	public struct sDeckInfo {
		//デッキに配置するユニット.
		public sUnitInfo[] deckList;

		public void Clear() {
			if(this.deckList != null) {
				for(int i = 0; i < this.deckList.Length; i++) {
					this.deckList[i].Clear();
				}
				this.deckList = null;
			}
		}
	}
}
