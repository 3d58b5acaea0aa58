/*
 * Returns a short message for a localize id from a built-in table. It prefers AppLocalize's text
 * and falls back to the table's hardcoded string when the localizer returns nothing or a "No
 * message" placeholder. Ids not in the table give string.Empty.
 */
using UnityEngine;

//簡易メッセージ取得
public class AppSubtleMessage
{
	private struct sMesInfo
	{
		public int localizeId;
		public string mes;
		
		public sMesInfo(int id, string str)
		{
			localizeId = id;
			mes = str;
		}
	};
	//メッセージリスト
	private static sMesInfo[] list =
		{
			new sMesInfo(27, "新しいバージョンが\n見つかりました\nバージョンアップをしてください"),
		};

	public static string Get(int id)
	{
		//検索
		int i=0;
		for(; i<list.Length; i++){
			if( list[i].localizeId != id){
				continue;
			}
			break;
		}
		//見つからない
		if( i >= list.Length)
		{	
			return string.Empty;
		}
		
		//ローカライズ
		string msg = AppLocalize.GetInstance().GetMsg(list[i].localizeId);
		if(string.IsNullOrEmpty(msg) == false )
		{
			//対応してない場合はローカライザが代替案返してくるのでハードコード処理
			if(msg.IndexOf("No message") >= 0){
				return list[i].mes;
			}
			return msg;
		}

		return list[i].mes;
	}
}
