/*
 * Holds one run's distance, zombie count and total. It converts to and from a
 * "distance;zombies;total" string used for saving.
 */
using System;

public class Score {
	public int distance;
	public int zombies;
	public int total;
	
	public Score () {
		distance = 0;
		zombies = 0;
		total = 0;
	}
	
	public Score (string s) {
		string[] split = s.Split(new char[] {';'});
		// Any other field count leaves all three values at zero. Int32.Parse throws on a field
		// that is not a number.
		if(split.Length == 3) {
			distance = Int32.Parse(split[0]);
			zombies = Int32.Parse(split[1]);
			total = Int32.Parse(split[2]);
		}
		else {
			distance = 0;
			zombies = 0;
			total = 0;
		}
	}
	
	public void Reset () {
		distance = 0;
		zombies = 0;
		total = 0;
	}
	
	public void SetTotalScore (bool boostEnabled) {
		// For example, 120 distance and 15 zombies give 135, or 270 with the boost.
		total = (distance + zombies) * (boostEnabled ? 2 : 1);
	}
	
	/// <summary>
	/// Strictly greater, so an equal total does not replace the best.
	/// </summary>
	public bool IsBetterThan (Score s) {
		return total > s.total;
	}
	
	public override string ToString () {
		return distance + ";" + zombies + ";" + total;
	}
}
