/*
 * Generates a random bonus record as six ints: rarity, park id, column 0 of that park, its rolled
 * value, then a negative park id and its rolled value. The park id comes from cumulative weights
 * in ParkGetPar, and the rarity comes from fixed cut-offs. A higher rarity widens the positive
 * roll, and the negative roll scales with 4 minus the rarity.
 */
using UnityEngine;

public class ParkDataGenerate : MonoBehaviour {

	/// <summary>
	/// This caches the sum of all ParkGetPar weights. It is computed on first use and kept for
	/// later calls.
	/// </summary>
	private static int maxPar = 0;

	public static int[] ParkGenerate(){
		int[] tmpPrakDatas = new int[6];

		int parkID = GetParkID ();

		//良いデータ
		int tmpRearty = GetRearty();
		int GetParkPar = ParkData.ParkDatas [parkID, 1];
		int negtiveMinPar;
		int negtiveMaxPar;

		// The spread scales with rarity. For a negative step of -2 at rarity 1 the range is [-4,
		// -2), and Random.Range with int bounds excludes the max. At rarity 0 the max would be 0,
		// so the min is forced to -1 and the roll is always -1. A step of 3 at rarity 2 adds 6 to
		// 8.
		if (ParkData.ParkDatas [parkID, 2] < 0) {
			negtiveMinPar = ParkData.ParkDatas [parkID, 2] * (tmpRearty+1);
			negtiveMaxPar = ParkData.ParkDatas [parkID, 2] * tmpRearty;
			if (negtiveMaxPar >= 0) {
				negtiveMinPar = -1;
			}
		} else {
			negtiveMinPar = ParkData.ParkDatas [parkID, 2] * tmpRearty;
			negtiveMaxPar = ParkData.ParkDatas [parkID, 2] * (tmpRearty+1);
		}

		GetParkPar += Random.Range (negtiveMinPar, negtiveMaxPar);

		//悪いデータ
		int negtiveParkID = GetState.GetRandNum(ParkData.NegtiveParkDatas.GetLength(0));
		// The negative entry is rerolled until its column 0 differs from the chosen park id.
		while (parkID == ParkData.NegtiveParkDatas [negtiveParkID, 0]) {
			negtiveParkID = GetState.GetRandNum(ParkData.NegtiveParkDatas.GetLength(0));
		}
			
		int tmpParkPar = ParkData.NegtiveParkDatas [negtiveParkID, 1];
		int tmpMinPar;
		int tmpMaxPar;

		if (ParkData.NegtiveParkDatas [negtiveParkID, 2] < 0) {
			tmpMaxPar = 0;
			// The negative spread uses 4 minus the rarity, so rarity 4 gives Range(0, 0), which
			// returns 0 and adds nothing.
			tmpMinPar = ParkData.NegtiveParkDatas [negtiveParkID, 2] * (4 - tmpRearty);
			if (tmpMaxPar > 0) {
				tmpMaxPar = 0;
			}
		} else {
			tmpMinPar = 0;
			tmpMaxPar = ParkData.NegtiveParkDatas [negtiveParkID, 2] * (4 - tmpRearty);
			if (tmpMinPar < 0) {
				tmpMinPar = 0;
			}
		}

		tmpParkPar += Random.Range (tmpMinPar, tmpMaxPar);
			
		tmpPrakDatas [0] = tmpRearty;
		tmpPrakDatas [1] = parkID;
		tmpPrakDatas [2] = ParkData.ParkDatas [parkID, 0];
		tmpPrakDatas [3] = GetParkPar;
		// A roll below 5 out of 100 drops the negative part and stores -1 and 0.
		if (GetState.GetRandNum (100) < 5) {
			tmpPrakDatas [4] = -1;
			tmpPrakDatas [5] = 0;
		} else {
			tmpPrakDatas [4] = ParkData.NegtiveParkDatas [negtiveParkID, 0];
			tmpPrakDatas [5] = tmpParkPar;
		}


		return tmpPrakDatas;
	}

	private static int GetParkID(){
		int tmpParkID = -1;
		int keisan = 0;
		if (maxPar == 0) {
			for (int i = 0; i < ParkData.ParkGetPar.GetLength (0); i++) {
				maxPar += ParkData.ParkGetPar [i, 1];
			}
		}
		int tmpRand = GetState.GetRandNum(maxPar);
		// This walks the running total of weights. For example, with weights 3, 5 and 2 and a roll
		// of 4, the totals are 3 and then 8, so index 1 is chosen.
		for (int i = 0; i < ParkData.ParkGetPar.GetLength (0); i++) {
			keisan += ParkData.ParkGetPar [i, 1];
			if (tmpRand < keisan) {
				tmpParkID = i;
				break;
			}
		}

		return tmpParkID;
	}

	private static int GetRearty(){
		int rearty = -1;
		int tmpRand = GetState.GetRandNum(100);
		// The cut-offs 55, 80, 92 and 98 on a roll out of 100 map to rarities 0 to 4.
		if (tmpRand < 55) {
			rearty = 0;
		} else if (tmpRand < 80) {
			rearty = 1;
		} else if (tmpRand < 92) {
			rearty = 2;
		} else if (tmpRand < 98) {
			rearty = 3;
		} else {
			rearty = 4;
		}
		return rearty;
	}
}
