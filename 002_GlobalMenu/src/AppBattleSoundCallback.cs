/*
 * Resolves a sound name and plays it as a sound effect. A name is either plain or begins with a
 * command. "@b" picks a sound by side, set through SetEnemy, and "@i" picks one by the last input
 * result, set through SetInputResult. After the choice, any "@i" inside the chosen name is
 * replaced with the input result text before it plays.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// バトル画面音声コールバック
/// </summary>
public class AppBattleSoundCallback : aeMonoBehaviourBase {

	private bool m_bEnemy = false;
	private AppBattleRule.InputResult m_input_resut;
	
	/// <summary>
	/// 敵オブジェクト設定
	/// </summary>
	/// <param name="bEnemy"></param>
	public void SetEnemy(bool bEnemy){
		m_bEnemy = bEnemy;
	}
	
	/// <summary>
	/// 入力結果を設定
	/// </summary>
	/// <param name="result"></param>
	public void SetInputResult(AppBattleRule.InputResult result){
		m_input_resut = result;
	}

	/// <summary>
	/// Maps Excellent to "ex", Good to "good", and both Miss and None to "miss"; any other value
	/// returns null.
	/// </summary>
	string GetInputResultString(){
		string input_result_string = null;
        switch (m_input_resut)
        {
            case AppBattleRule.InputResult.Excellent:
                input_result_string = "ex";
                break;
            case AppBattleRule.InputResult.Good:
                input_result_string = "good";
                break;
            case AppBattleRule.InputResult.Miss:
                input_result_string = "miss";
                break;
            case AppBattleRule.InputResult.None:
                input_result_string = "miss";
                break;
        }
		return input_result_string;
	}

	public void SePlayCallback(string sound_name){
		// Words are split on single spaces; a single word is played as it stands.
		string[] ary = sound_name.Split(new char[]{' '});
		string result = null;
		if(ary.Length < 2){
			result = ary[0];
		}else{
			// With two or more words, only a recognised command with the right word count sets
			// result; otherwise nothing plays.
			string command = ary[0];
			// コマンド判定
			if(command.Length >= 2 && command[0] == '@'){
				// コマンド
				// "@b sound1 sound2" -> (敵、味方両方のパラメータを用意)
				//     敵:sound1 , 味方:sound2 のように選択される
				// "@i sound_ex sound_good sound_miss" -> (3パターンのパラメータを用意)
				//     成功レベル別の再生音を用意するコマンド。
				switch(command[1]){
				// For example, "@b enemyHit playerHit" plays enemyHit when m_bEnemy is true.
				case 'b':
					// 敵味方バッドコマンド
					if(ary.Length == 3){
						// The first name is for the enemy's side and the second for the player's.
						result = m_bEnemy ? ary[1] : ary[2];
					}
					break;
				case 'i':
					{
						// 入力で音を切り替える
						if(ary.Length == 4){
							int success_level_offset = 0;
							// Offset 0, 1 or 2 picks a word after the command. For example, "@i a
							// b c" with Good gives ary[2], which is "b"; Miss and None share the
							// last word.
							switch (m_input_resut) {
							case AppBattleRule.InputResult.Excellent:
								success_level_offset = 0;
								break;
							case AppBattleRule.InputResult.Good:
								success_level_offset = 1;
								break;
							case AppBattleRule.InputResult.Miss:
								success_level_offset = 2;
								break;
							case AppBattleRule.InputResult.None:
								success_level_offset = 2;
								break;
							}
							result = ary[success_level_offset + 1];
						}
					}
					break;
				}
			}else{
				// 普通の再生
			}
		}
		if(string.IsNullOrEmpty(result) == false){
			// The match is case-insensitive, so "hit_@I" with Excellent becomes "hit_ex".
			if(Regex.IsMatch(result, "@i", RegexOptions.IgnoreCase)){
				result = Regex.Replace(result, "@i", GetInputResultString(), RegexOptions.IgnoreCase);
			}
			aeSoundManager.GetSE().Play(result);
		}
	}
}
