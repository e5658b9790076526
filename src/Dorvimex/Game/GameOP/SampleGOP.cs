/*
 * Adds two non-negative integers as a minimal operation. check rejects a negative operand with
 * SampleRequestNeedsPositiveNumber, and execute stores the sum in plusResult only after check
 * passes.
 */
using UnityEngine;
using Dorvimex.Core.Libraries;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Data;


namespace Dorvimex.Game.GameOP {
	/**
	 * @brief <<サンプル>>ゲームオペレーションクラス
	 * @detail
	 * 2つの自然数を引数に取って、足し算の結果を保持する
	 * 自然数であるかを判定する処理（check）と
	 * 足し算の実行処理（execute）からなる
	 */
	

	public class SampleGOP : GameOPBase{
		public int unsignedValue1;
		public int unsignedValue2;
		public int plusResult;

		public SampleGOP(int v1, int v2){
			unsignedValue1 = v1;
			unsignedValue2 = v2;
		}
		public override GameOPResultCode check(PlayerData playerData) {
			// Zero passes, so (0, 5) succeeds. (-1, 5) fails and leaves plusResult unchanged.
			if (unsignedValue1 < 0 || unsignedValue2 < 0) {
				return GameOPResultCode.SampleRequestNeedsPositiveNumber;
			}

			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute(PlayerData playerData) {
			result = check(playerData);
			if (result.IsGeneralSuccsess()) {
				plusResult = unsignedValue1 + unsignedValue2;
			}
			return result;
		}
	}
}
