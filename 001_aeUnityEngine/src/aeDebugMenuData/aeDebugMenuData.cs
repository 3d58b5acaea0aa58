using UnityEngine;

namespace aeDebugMenuData
{
	#region データ群
	/// <summary>
	/// デバッグメニュー基本データ
	/// </summary>
	public class aeDebugDataBase
	{
	}

	/// <summary>
	/// デバッグメニュー用ラベルデータ
	/// </summary>
	public class aeDebugLabelData : aeDebugDataBase
	{
	}

	/// <summary>
	/// デバッグメニュー用ボタンデータ
	/// </summary>
	public class aeDebugButtonData : aeDebugDataBase
	{
		/// <summary>
		/// Receives the ID that AddButton returned.
		/// </summary>
		public delegate void ButtonAction(int menu_id);
	}

	/// <summary>
	/// デバッグメニュー用スライダーデータ
	/// </summary>
	public class aeDebugSliderData : aeDebugDataBase
	{
		public delegate void SliderAction(int menu_id, float value);
	}

	/// <summary>
	/// デバッグメニュー用チェックボックスデータ
	/// </summary>
	public class aeDebugCheckBoxData : aeDebugDataBase
	{
		public delegate void CheckAction(int menu_id, bool value);
	}

	/// <summary>
	/// デバッグメニュー用ラジオボタンデータ
	/// </summary>
	public class aeDebugRadioButtonData : aeDebugDataBase
	{
		public delegate void RadioButtonAction(int menu_id, int value);
	}
	#endregion
}
