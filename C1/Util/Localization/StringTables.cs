/*
 * Fills caller-supplied lookup tables that map English message text to translated text for the
 * given locale. Only the message table _htGetStr receives entries, and only for locales starting
 * with "ja". The description, category and form tables are accepted but left unchanged by the
 * shown code.
 */
namespace C1.Util.Localization 
{
	using System;
	using System.Collections;
	internal class StringTables
	{
		/// <summary>
		/// The caller must create the tables. A null localearg makes StartsWith throw.
		/// Hashtable.Add throws on a key that is already present, so calling this twice with the
		/// same table for "ja" fails on the first entry.
		/// </summary>
		internal static void InitTables (System.Collections.Hashtable _htDesc, 
			System.Collections.Hashtable _htCat, System.Collections.Hashtable _htGetStr,
			System.Collections.Hashtable _htForms, string localearg)
		{
			string larg = localearg;
			// For English no translations are added: "en-US" returns here with every table
			// unchanged.
			if (larg.StartsWith("en"))
				return;
			// Any locale other than en or ja, such as "de-DE", reaches the end without adding
			// anything.
			if (larg.StartsWith("ja"))
			{
				// Each key is the exact English message text, so a lookup must match it character
				// for character.
				_htGetStr.Add("Alarm zones must have unique names.","アラームゾーン名は一意でなければなりません。");
				_htGetStr.Add("An array is required","配列が必要です");
				_htGetStr.Add("Array types are not valid in this case", "配列の形式が正しくありません");
				_htGetStr.Add("Double value < Single.NegativeInfinity","倍精度値 < Single.NegativeInfinity");
				_htGetStr.Add("Double value > Single.PositiveInfinity","倍精度値 > Single.PositiveInfinity");
				_htGetStr.Add("Groups must have unique names.", "グループ名は一意でなければなりません。");
				_htGetStr.Add("Infinite value encountered", "無限値が見つかりました");
				_htGetStr.Add("Invalid data array type", "データ配列形式が無効です");
				_htGetStr.Add("Invalid data type", "データ形式が無効です");
				_htGetStr.Add("Largest DateTime value exceeded","DateTime の最大値を超えています");
				_htGetStr.Add("Largest decimal value exceeded", "Decimal の最大値を超えています");
				_htGetStr.Add("Largest Int32 value exceeded","Int32 の最大値を超えています");
				_htGetStr.Add("Largest Int64 value exceeded","Int64 の最大値を超えています");
				_htGetStr.Add("Pie slice does not exist","円のセグメントが存在しません");
				_htGetStr.Add("Point data does not return double","ポイントデータが倍精度値を返していません");
				_htGetStr.Add("PointF array required", "PointF 配列が必要です");
				_htGetStr.Add("PointF or PointF array type required", "PointF や PointF 配列形式が必要です");
				_htGetStr.Add("PointF required","PointF が必要です");
				_htGetStr.Add("Smallest DateTime value exceeded","DateTime の最小値を超えています");
				_htGetStr.Add("Smallest decimal value exceeded","Decimal の最小値を超えています");
				_htGetStr.Add("Smallest Int32 value exceeded","Int32 の最小値を超えています");
				_htGetStr.Add("Smallest Int64 value exceeded","Int64 の最小値を超えています");
				_htGetStr.Add("Undefined value encountered","未定義の値が見つかりました");
			}
		}
	}
}
