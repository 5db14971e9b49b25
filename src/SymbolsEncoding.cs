/*
 * Maps each decimal digit to one of three interchangeable symbols and back, draws random filler
 * symbols, and reduces a number to one check character. Awake builds the digit table and its
 * inverse, so encodeSymbol and decodeSymbol work only after Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolsEncoding : MonoBehaviour {

	Dictionary<string,int> revertTable;
	const string alphabet = "akublvcmwdnxeoyfpzgq0hr1is2jt3456789";

	/// <summary>
	/// Row n holds the three symbols for digit n; revertTable must hold exactly the same pairs in
	/// reverse.
	/// </summary>
	string[] table = new string[10];

	void Awake() {
		table[0] = "aku";
		table[1] = "blv";
		table[2] = "cmw";
		table[3] = "dnx";
		table[4] = "eoy";
		table[5] = "fpz";
		table[6] = "gq0";
		table[7] = "hr1";
		table[8] = "is2";
		table[9] = "jt3";

		revertTable = new Dictionary<string, int> ();

		revertTable.Add ("a", 0);
		revertTable.Add ("k", 0);
		revertTable.Add ("u", 0);

		revertTable.Add ("b", 1);
		revertTable.Add ("l", 1);
		revertTable.Add ("v", 1);

		revertTable.Add ("c", 2);
		revertTable.Add ("m", 2);
		revertTable.Add ("w", 2);


		revertTable.Add ("d", 3);
		revertTable.Add ("n", 3);
		revertTable.Add ("x", 3);


		revertTable.Add ("e", 4);
		revertTable.Add ("o", 4);
		revertTable.Add ("y", 4);

		revertTable.Add ("f", 5);
		revertTable.Add ("p", 5);
		revertTable.Add ("z", 5);


		revertTable.Add ("g", 6);
		revertTable.Add ("q", 6);
		revertTable.Add ("0", 6);


		revertTable.Add ("h", 7);
		revertTable.Add ("r", 7);
		revertTable.Add ("1", 7);


		revertTable.Add ("i", 8);
		revertTable.Add ("s", 8);
		revertTable.Add ("2", 8);


		revertTable.Add ("j", 9);
		revertTable.Add ("t", 9);
		revertTable.Add ("3", 9);

	}
	
	public string encodeSymbol(int n) {
		// Picks one of the digit's three symbols at random, so the same score encodes differently
		// each time; n outside 0–9 throws.
		return table [n] [UnityEngine.Random.Range (0, table [n].Length)].ToString ();
	}

	public int decodeSymbol(string s) {
		// Throws KeyNotFoundException for any symbol not in revertTable, such as the alphabet
		// characters used only as fillers.
		return revertTable [s];
	}


	public string randomSymbol() {
		// Random.Range with integers excludes 36, so any of the 36 alphabet characters can come
		// back.
		return alphabet [UnityEngine.Random.Range (0, 36)].ToString ();
	}

	public string controlSum(int n) {
		string s = n.ToString();
		int sum = 0;
		for(int i=0;i<s.Length;i++) {
			sum+=int.Parse(s[i].ToString());
		}
		// Digit sum modulo 36 picks the character; for 1764 the sum is 1 + 7 + 6 + 4 = 18, giving
		// alphabet[18].
		return alphabet [sum%36].ToString ();
    }
}
