using UnityEngine;
using System.Collections;

/// <summary>
/// GUI 좌표의 크기. 화면 높이를 640으로 맞추고, 폭은 화면 비율을 따른다.
/// </summary>
public class ScreenSize
{
	/// <summary>
	/// GUI 기준 높이
	/// </summary>
	public const int Height = 640;

	/// <summary>
	/// GUI 폭 (한 페이지의 폭)
	/// </summary>
	public static int Width = 960;

	/// <summary>
	/// 현재 화면 비율로 GUI 폭을 계산한다.
	/// </summary>
	public static void ConvertGUISize()
	{
		Width = Screen.width * Height / Screen.height;
	}
}
