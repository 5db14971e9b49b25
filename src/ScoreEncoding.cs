/*
 * Packs a score into a string through the SymbolsEncoding reference and unpacks it again. Each
 * digit becomes a symbol for that digit plus a random filler, and two check characters from the
 * digit sums of the score and its square close the string.
 */
using UnityEngine;

public class ScoreEncoding : MonoBehaviour {
	public SymbolsEncoding se;


	void Start() {

	}

	// Update is called once per frame
	void Update () {

	
	}

	public string encodeScore(int score) {
		string s_score = score.ToString ();
		string enc = string.Empty;
		for(int i=0;i<s_score.Length;i++) {
			int v = int.Parse(s_score[i].ToString());
			enc+=se.encodeSymbol(v) + se.randomSymbol();
		}
		enc += se.controlSum(score);
		enc += se.controlSum(score*score);
		return enc;
	}

	public int decodeScore(string s) {
		string decr = string.Empty;
		// Steps by two to skip fillers and stops before the two check characters; score 42 gives
		// six characters with digits at positions 0 and 2.
		for(int i = 0; i<s.Length-2; i+=2) {
			decr+=se.decodeSymbol(s[i].ToString());
		}

		int val = int.Parse(decr);

		if(se.controlSum(val) == s[s.Length-2].ToString()){
			if(se.controlSum(val*val) == s[s.Length-1].ToString()){
				return int.Parse(decr);
			}
		}

		// Either check character failing to match gives 0 rather than the decoded value.
		return 0;
	}


}
