/*
 * Turns phrase layouts stored as Base64 strings in phrase master data into arrays of
 * stPhraseWorkData, caching each result by its id string. The unit-based and dish-based
 * GetPhraseData overloads build an id and pass it to the string overload. That overload returns
 * the cached entry if there is one; otherwise it parses the id as an int, fetches the master data,
 * decodes it and runs Generator. Generator walks the byte buffer with one cursor, handing it in
 * turn to the spline's GenerateFromBinary, GenerateMarkerData and GenerateInputData. Each of these
 * returns the position after what it read, so fields must be read in exactly this order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AppBattleRackPhraseGenerator : aeBase
{
	/// <summary>
	/// One timed gesture on a line; long_tap_time is read only for LongTap markers and otherwise
	/// stays 0.
	/// </summary>
	public struct stMarkerData {
		public AppBattleRackPoint.eGesture gesture;
		public float start_time;
		public float long_tap_time;
		public int trigger_index;
		public void Dispose()
		{
		}
	};
	public class LineData 
	{
		public float speed;
		public AppBezierSpline spline;
		public stMarkerData[] markers;
		public stInputPointData[] inputs;
		public LineData()
		{
		}
		public void Dispose()
		{
			if(spline != null) spline=null;
			if(markers != null){
				for(int i=0; i<markers.Length; ++i){
					markers[i].Dispose();
				}
				markers = null;
			}
			if(inputs != null){
				inputs = null;
			}
		}
	}
	public class TutorialData
	{
		public int start_index;
		public int end_index;
		public int success_count;
		public float revert_time;
		public TutorialData()
		{
		}
	}
	/// <summary>
	/// One decoded phrase with its group ids, tutorial ranges and lines; a phrase whose length byte
	/// was 0 or less keeps all three arrays null.
	/// </summary>
	public struct stPhraseWorkData {
		public int[] groups;
		public TutorialData[] tutorials;
		public LineData[] lines;
		public void Dispose(){
			if(lines != null){
				for(int ii=0; ii<lines.Length; ++ii){
					lines[ii].Dispose();
					lines[ii] = null;
				}
				lines = null;
			}
		}
	};
	public struct stInputPointData {
		public float input_len;
		public AppBattleRackPoint.eCookingType cook_type;
	}

	/// <summary>
	/// Keyed by id string; the dish overload appends the difficulty, so one dish at different
	/// difficulties gets separate entries.
	/// </summary>
	private Dictionary<string,stPhraseWorkData[]>	m_cache;

	public AppBattleRackPhraseGenerator()
	{
		m_cache = new Dictionary<string,stPhraseWorkData[]>();
	}
	public override void Dispose()
	{
		base.Dispose();
		
		if(m_cache != null){
			foreach(string key in m_cache.Keys){
				for(int ii=0; ii<m_cache[key].Length; ++ii){
					m_cache[key][ii].Dispose();
				}
			}
			m_cache.Clear();
			// After this the cache is null, so a second Dispose skips the loop, but any later
			// GetPhraseData call would fail.
			m_cache=null;
		}
	}

	private	string GetPhraseId( AppBattleUnit unit, int cooktheme_id, int wave_index )
	{
		string phrase_id = AppBattleData.GetCurrentWaveMasterData().GetPhraseIdstr();
		bool is_tutor = AppBattleData.IsTutorial();
		if (is_tutor) {
			phrase_id = unit.IsEnemyUnit() ? "9904" : "9901";
		}
		return phrase_id;
	}
	public stPhraseWorkData[] GetPhraseData(AppBattleUnit unit, int cooktheme_id, int wave_index)
	{
		// Returns null when no unit is selected (index -1), before any id is built or looked up.
		if (AppBattleData.GetSelectUnitIndex() == -1) { return null; }
		string index = GetPhraseId( unit, cooktheme_id, wave_index );
		return GetPhraseData( index );
	}
	public stPhraseWorkData[] GetPhraseData(AppUnitDishMasterData dish, int wave_index)
	{
		// For example, a dish phrase id "120" with difficulty 3 gives the key "1203", which the
		// string overload then parses as the int 1203.
		string index = dish.GetPhraseIdstr() + (AppBattleData.GetWaveMasterData(wave_index).GetDifficultyNum()).ToString();
		return GetPhraseData( index );
	}
	public stPhraseWorkData[] GetPhraseData(string index)
	{
		if(m_cache.ContainsKey(index))
		{
			return m_cache[index];
		}

		// int.Parse throws on a non-numeric id; the entry is added only after decoding succeeds,
		// so a failure leaves the cache unchanged.
		AppPhraseDataMasterData data = AppBattleData.GetPhraseMasterData(int.Parse( index ));
		stPhraseWorkData[] result = Generator( System.Convert.FromBase64String( data.GetData() ) );
		m_cache.Add( index, result );
		return result;
	}
	private stPhraseWorkData[] Generator(byte[] buf)
	{
		stPhraseWorkData[] works;
		int[] dataLen;
		int NumData;
		int dataAddress = 0;

		int total_phrase_length=0;
		// The header is one count byte followed by one length byte per phrase; each length is that
		// phrase's number of lines.
		NumData = aeBinary.GetDecodeDataToInt(buf, dataAddress, 1);
		dataAddress++;
		dataLen = new int[NumData];
		total_phrase_length = 0;
		for(int ii=0; ii<NumData; ii++) {
			dataLen[ii] = aeBinary.GetDecodeDataToInt(buf, dataAddress, 1);
			dataAddress++;
			total_phrase_length += dataLen[ii];
		}

		works = new stPhraseWorkData[NumData];
		//  フレーズ分ループ
		for(int cp=0; cp<dataLen.Length; cp++) {
			int length = dataLen[cp];
			// A skipped phrase consumes no bytes, so the buffer must hold no body for it.
			if(length <= 0) { continue; }
			//  グループ読み込み
			works[cp].groups = new int[aeBinary.GetDecodeDataToInt(buf, dataAddress, 1)];
			dataAddress++;
			for(int jj=0; jj<works[cp].groups.Length; jj++) {
				works[cp].groups[jj] = aeBinary.GetDecodeDataToInt(buf, dataAddress, 1);
				dataAddress++;
			}

			//  チュートリアルガイドフレーズ読み込み
			works[cp].tutorials = new TutorialData[aeBinary.GetDecodeDataToInt(buf, dataAddress, 1)];
			dataAddress++;
			for(int jj=0; jj<works[cp].tutorials.Length; jj++) {
				int start_index = aeBinary.GetDecodeDataToInt(buf, dataAddress, 1);
				dataAddress++;
				int end_index = aeBinary.GetDecodeDataToInt(buf, dataAddress, 1);
				dataAddress++;
				int success = aeBinary.GetDecodeDataToInt(buf, dataAddress, 1);
				dataAddress++;
				// revert_time is a 4-byte float; BitConverter reads it in the machine's byte
				// order.
				float revert = BitConverter.ToSingle( buf, dataAddress);
				dataAddress+=4;

				TutorialData tutorial = new TutorialData();
				tutorial.start_index = start_index;
				tutorial.end_index = end_index;
				tutorial.success_count = success;
				tutorial.revert_time = revert;
				works[cp].tutorials[jj] = tutorial;
			}

			//  フレーズライン情報読み込み
			works[cp].lines = new LineData[length];
			for(int ii=0; ii<length; ii++) {
				works[cp].lines[ii] = new LineData();

				// Each line header is 7 bytes: a 4-byte speed, then one byte each for the spline
				// value, the marker count and the input count.
				float speed = BitConverter.ToSingle(buf, dataAddress);
				dataAddress+=4;
				int value = aeBinary.GetDecodeDataToInt(buf, dataAddress, 1);
				dataAddress++;
				int markers = aeBinary.GetDecodeDataToInt(buf, dataAddress, 1);
				dataAddress++;
				int inputs = aeBinary.GetDecodeDataToInt(buf, dataAddress, 1);
				dataAddress++;

				works[cp].lines[ii].speed = speed;
				works[cp].lines[ii].spline = new AppBezierSpline();
				works[cp].lines[ii].markers = new stMarkerData[markers];
				works[cp].lines[ii].inputs = new stInputPointData[inputs];
				//  パスデータ部
				dataAddress = works[cp].lines[ii].spline.GenerateFromBinary(buf, dataAddress, value);
				//  マーカーデータ部分
				dataAddress = GenerateMarkerData(buf, dataAddress, markers, ref works[cp].lines[ii].markers);
				//  インプットデータ部分
				dataAddress = GenerateInputData(buf, dataAddress, inputs, ref works[cp].lines[ii].inputs);
			}
		}
		dataLen = null;

		return works;
	}

	/// <summary>
	/// A marker is 6 bytes: a gesture byte, a 4-byte start time and a trigger byte. LongTap adds a
	/// 4-byte hold time after the start time, so a non-LongTap marker followed by a LongTap marker
	/// consumes 6 + 10 = 16 bytes.
	/// </summary>
	private int GenerateMarkerData(byte[] buf, int pos, int marker_count, ref stMarkerData[] dst)
	{
		for(int ii=0; ii<marker_count; ++ii) {
			dst[ii] = new stMarkerData();
			AppBattleRackPoint.eGesture g = (AppBattleRackPoint.eGesture)aeBinary.GetDecodeDataToInt(buf,pos,1);
			pos+=1;
			dst[ii].gesture = g;
			
			float time = BitConverter.ToSingle(buf, pos);
			pos+=4;
			dst[ii].start_time = time;
			if(g == AppBattleRackPoint.eGesture.LongTap)
			{
				float lyt = BitConverter.ToSingle(buf, pos);
				pos+=4;
				dst[ii].long_tap_time = lyt;
			}

			int trigger_index = aeBinary.GetDecodeDataToInt(buf,pos,1);
			pos+=1;
			dst[ii].trigger_index = trigger_index;
		}
		return pos;
	}
	/// <summary>
	/// Each input is 5 bytes, a 4-byte length followed by a one-byte cooking type; three inputs
	/// advance the cursor by 15.
	/// </summary>
	private int GenerateInputData(byte[] buf, int pos, int input_count, ref stInputPointData[] dst)
	{
		for(int ii=0; ii<input_count; ++ii) {
			float input_len = BitConverter.ToSingle(buf,pos);
			pos+=4;
			dst[ii].input_len = input_len;
			dst[ii].cook_type = (AppBattleRackPoint.eCookingType)aeBinary.GetDecodeDataToInt(buf,pos,1);
			pos+=1;
		}
		return pos;
	}
};
