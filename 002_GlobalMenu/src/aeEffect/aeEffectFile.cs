/*
 * Keeps the fixed table of effect definitions and looks one up by name. Each entry's name is the
 * string form of an aeEffectFileName.eList value, so the table and the enum hold the same twelve
 * names. All twelve entries use cache type 4, an empty attach name with attach on, no billboard
 * and auto delete. When a root or panel is given, aeEffectObject.Create therefore parents the
 * effect to it and applies the offset as a local position, which puts FeverParticle and
 * ResultParticle 940 units below their parent's origin. Those two have life -1, so no timer ends
 * them. In scaled time the cooking waves last 1 second and Cut 0.4, the evaluation effects 0.2 and
 * 0.3, and the input effects 1 or 0.7; the input effects also have priority 10 and pause level 15.
 */
using System;
using UnityEngine;
using aeUnityEngine;

namespace aeEffect
{
	/// <summary>
	/// エフェクトファイルクラス
	/// </summary>
	public class aeEffectFile
	{
		/// エフェクトファイル
		private static aeEffectData[] m_files = new aeEffectData[]
		{

			new aeEffectData(//フィーバー発動時
				4,
				aeEffectFileName.eList.FeverParticle.ToString(),
				"Prefabs/Battle/FeverModeParticle",
				0,
				0,
				aeSpeedRate.eType.NonEffectSystem,
				1.0f,
				new Vector3(0, -940, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				-1,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),

			new aeEffectData(//リザルト時
				4,
				aeEffectFileName.eList.ResultParticle.ToString(),
				"Prefabs/Battle/ResultParticle",
				0,
				0,
				aeSpeedRate.eType.NonEffectSystem,
				1.0f,
				new Vector3(0, -940, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				-1,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),



			new aeEffectData(
				4,
				aeEffectFileName.eList.Boil.ToString(),
				"Prefabs/Battle/EffectWave/EffWvSteam",
				0,
				0,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				1.0f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),
			new aeEffectData(
				4,
				aeEffectFileName.eList.Fry.ToString(),
				"Prefabs/Battle/EffectWave/EffWvFlame",
				0,
				0,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				1.0f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),
			new aeEffectData(
				4,
				aeEffectFileName.eList.Beat.ToString(),
				"Prefabs/Battle/EffectWave/EffWvKnock",
				0,
				0,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				1.0f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),
			new aeEffectData(
				4,
				aeEffectFileName.eList.Sprinkle.ToString(),
				"Prefabs/Battle/EffectWave/EffWvFinish",
				0,
				0,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				1.0f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),
			new aeEffectData(
				4,
				aeEffectFileName.eList.Cut.ToString(),
				"Prefabs/Battle/EffectWave/EffWvCut",
				0,
				0,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				0.4f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),

			new aeEffectData(
				4,
				aeEffectFileName.eList.InputExcellentPar.ToString(),
				"Prefabs/Battle/EffectEvaluation",
				0,
				0,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				0.2f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),
			new aeEffectData(
				4,
				aeEffectFileName.eList.InputGoodPar.ToString(),
				"Prefabs/Battle/EffectEvaluationGood",
				0,
				0,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				0.3f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),

			new aeEffectData(
				4,
				aeEffectFileName.eList.InputExcellent.ToString(),
				"Effect/eff_input_excelent",
				10,
				15,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				1.0f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),
			new aeEffectData(
				4,
				aeEffectFileName.eList.InputGood.ToString(),
				"Effect/eff_input_good",
				10,
				15,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				1.0f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),
			new aeEffectData(
				4,
				aeEffectFileName.eList.InputMiss.ToString(),
				"Effect/eff_input_miss",
				10,
				15,
				aeSpeedRate.eType.System,
				1.0f,
				new Vector3(0, 0, 0),
				new Vector3(0, 0, 0),
				new Vector3(1, 1, 1),
				0.7f,
				string.Empty, // attach name
				true, // is attach
				string.Empty,
				true
			),

		};

		/// <summary>
		/// エフェクトファイルデータ
		/// </summary>
		/// <param name='file_name'>
		/// File_name.
		/// </param>
		public static aeEffectData GetFileData( string file_name )
		{
			// Linear scan in table order; with duplicate names the first entry wins.
			for (int i = 0; i < m_files.Length; i++)
			{
				// C# string == compares contents, so the argument must spell the enum value
				// exactly, case included; a null argument matches nothing.
				if (m_files[i].GetFileName() == file_name)
				{
					// Returns the shared table record itself, so every effect created from the
					// same name reads the same object.
					return m_files[i];
				}
			}

			// An unknown name logs a warning and returns null, and aeEffectObject.Create calls
			// data.GetPath() at once, so a caller must check the result before passing it on.
			aeDebug.Warning(String.Format("Not found file：{0}", file_name));
			return null;
		}
	}
}
