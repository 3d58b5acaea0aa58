// Stand-in for NGUI's NGUIText: the settings a label hands on for measuring, the colour/style
// symbols of NGUI's markup ([rrggbb], [-], [b], [/b] ...), and a simple measure of printed text:
// each character is fontSize wide (half that for ASCII) plus spacingX, each line fontSize high
// plus spacingY. Nothing is drawn.
using UnityEngine;

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}

	public static int fontSize = 16;
	public static int spacingX = 0;
	public static int spacingY = 0;
	public static bool encoding = true;
	public static Alignment alignment = Alignment.Left;

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) {
			return Vector2.zero;
		}
		float maxX = 0f;
		float x = 0f;
		int lines = 1;
		for (int i = 0; i < text.Length; ++i) {
			char c = text[i];
			if (c == '\n') {
				if (x > maxX) {
					maxX = x;
				}
				x = 0f;
				++lines;
				continue;
			}
			if (c < ' ') {
				continue;
			}
			if (encoding && ParseSymbol(text, ref i)) {
				--i;
				continue;
			}
			x += (c < 128 ? fontSize * 0.5f : fontSize) + spacingX;
		}
		if (x > maxX) {
			maxX = x;
		}
		return new Vector2(maxX, lines * fontSize + (lines - 1) * spacingY);
	}

	/// <summary>
	/// When a markup symbol starts at index, moves index past it and returns true.
	/// </summary>
	public static bool ParseSymbol(string text, ref int index)
	{
		int length = text.Length;
		if (index + 2 >= length || text[index] != '[') {
			return false;
		}
		int close = text.IndexOf(']', index + 1);
		if (close < 0) {
			return false;
		}
		string inner = text.Substring(index + 1, close - index - 1);
		if (IsSymbol(inner)) {
			index = close + 1;
			return true;
		}
		return false;
	}

	private static bool IsSymbol(string s)
	{
		switch (s) {
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u":
			case "s": case "/s": case "sub": case "/sub": case "sup": case "/sup":
			case "c": case "/c": case "/url":
				return true;
		}
		if (s.StartsWith("url=")) {
			return true;
		}
		if (s.Length == 2 || s.Length == 6 || s.Length == 8) {
			for (int i = 0; i < s.Length; ++i) {
				if (!System.Uri.IsHexDigit(s[i])) {
					return false;
				}
			}
			return true;
		}
		return false;
	}
}
